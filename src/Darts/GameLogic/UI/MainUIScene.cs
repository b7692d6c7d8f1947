/*
 * Drives the home screen: its canvas slides in and out horizontally, the start label pulses, and
 * buttons open other windows, buy ad removal or play a rewarded video for coins. OnAwake captures
 * the resting and off-screen positions once. BeforeEnterWindow and BeforeLeaveWindow then set only
 * the sign of the off-screen x, choosing a side by whether the previous or next full window is the
 * level-choose scene. The enter, exit and revert coroutines read those positions. Purchase and
 * video results arrive through handler fields on the shared SDKManager instance, which RemoveAds
 * and OnWatchVideo assign just before starting each request.
 */
using System.Collections;
using DG.Tweening;
using RALTADEX.Common.UI;
using RALTADEX.Common.Utility;
using RALTADEX.Darts.GameLogic.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class MainUIScene : UIWindow
    {
        public Button removeAdsBtn;
        public Button watchVideoBtn;
        public Button rateBtn;
        public Text coinText;
        /// <summary>
        /// Rect moved by every animation here; its anchored position at awake is taken as the
        /// resting position.
        /// </summary>
        public RectTransform canvasTrans;
        public RectTransform bottomPanel;
        public Text startTxt;

        Vector2 windowShowPos;
        /// <summary>
        /// Horizontal distance of the off-screen positions; with 1000 and a resting y of 50, the
        /// start is (1000, 50) or (-1000, 50) depending on the transition.
        /// </summary>
        public float offsetPos = 1000f;

        Vector2 windowStartPos = new Vector2();
        Vector2 windowLeavePos = new Vector2();
        public float windowEnterDuration = 0.3f;
        public Ease windowEnterType = Ease.OutQuint;
        public Ease windowLeaveType = Ease.InQuint;

        public float fadeAlpha = 0.5f;
        public float fadeDuraiton = 2f;
        /// <summary>
        /// Kept across openings so InitialzeData restarts one looping fade instead of adding
        /// another infinite tween on the same text each time.
        /// </summary>
        Tweener textFadeTweener;
        Vector2 initPos;

        protected override void OnAwake()
        {
            // Positions are captured once, so canvasTrans and bottomPanel must be at their resting
            // places when the window wakes.
            windowShowPos = canvasTrans.anchoredPosition;
            windowStartPos = new Vector2(offsetPos, canvasTrans.anchoredPosition.y);
            windowLeavePos = new Vector2(-offsetPos, canvasTrans.anchoredPosition.y);
            initPos = bottomPanel.anchoredPosition;

        }
        protected override void InitialzeData()
        {
            base.InitialzeData();
            // Alpha goes back to 1 first because DOFade animates from the current value; the tween
            // then loops forever, from 1 to fadeAlpha and back, fadeDuraiton seconds each way.
            startTxt.color = Color.white;
            if (textFadeTweener == null)
            {
                textFadeTweener = startTxt.DOFade(fadeAlpha, fadeDuraiton).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                textFadeTweener.Restart();
            }
            RefreshButton();
        }

        protected override void BeforeEnterWindow()
        {
            // With no previous full window the start x keeps its last value, which is offsetPos on
            // first use.
            if (UIManager.Instance.LastFullWindow != null)
            {
                // Returning from level choose enters from the left, mirroring BeforeLeaveWindow,
                // which exits left when level choose is next; any other source enters from the
                // right.
                if (UIManager.Instance.SceneNameToEnum(UIManager.Instance.LastFullWindow.sceneName) == UIManager.EUISceneEnum.LevelChooseUIScene)
                {
                    windowStartPos.x = -offsetPos;
                }
                else
                {
                    windowStartPos.x = offsetPos;
                }
            }
            // With ads removed the bottom panel sits at y 0; otherwise it goes back to initPos, so
            // the layout follows the ad state on each entry.
            if (SDKManager.AdRemoved())
            {
                bottomPanel.anchoredPosition = new Vector2(bottomPanel.anchoredPosition.x, 0);
            }
            else
            {
                bottomPanel.anchoredPosition = initPos;
            }
            RefreshButton();
            // Gold can change in other windows, so the label is refreshed on every entry.
            coinText.text = Util.FormatGold(GameFrame.Instance.playerProfile.Gold);
        }

        protected override void BeforeLeaveWindow()
        {
            if (UIManager.Instance.SceneNameToEnum(UIManager.Instance.NextFullWindow.sceneName) == UIManager.EUISceneEnum.LevelChooseUIScene)
            {
                windowLeavePos.x = -offsetPos;
            }
            else
            {
                windowLeavePos.x = offsetPos;
            }
        }

        /// <summary>
        /// Called through onPaySuccessDelegate set in RemoveAds; the string argument is not read.
        /// It applies the ad-free layout at once and disables the remove-ads button through
        /// RefreshButton.
        /// </summary>
        void OnPaySuccess(string s)
        {
            GameFrame.Instance.ShowMessage("purchase success");

            bottomPanel.anchoredPosition = new Vector2(bottomPanel.anchoredPosition.x, 0);
            SDKManager.OnRemoveAD();
            SDKManager.HomeShowInterstitial(0);
            RefreshButton();
        }
        void OnPayFailed(string s)
        {
        }
        void OnVideoSuccess()
        {
            // Awards watchVideoGold and redraws the label immediately, because BeforeEnterWindow
            // does not run again while the window stays open.
            GameFrame.Instance.ShowMessage("reward " + GameFrame.Instance.gameConfiguration.watchVideoGold + " coins!");
            GameFrame.Instance.playerProfile.GainGold(GameFrame.Instance.gameConfiguration.watchVideoGold);
            coinText.text = Util.FormatGold(GameFrame.Instance.playerProfile.Gold);
        }

        protected override IEnumerator EnterAnimation()
        {
            // Snaps to the side chosen in BeforeEnterWindow; the coroutine ends when the slide
            // completes.
            canvasTrans.anchoredPosition = windowStartPos;
            var tweener = canvasTrans.DOAnchorPos(windowShowPos, windowEnterDuration).SetEase(windowEnterType);
            yield return tweener.WaitForCompletion();
        }
        protected override IEnumerator ExitAnimation()
        {
            canvasTrans.anchoredPosition = windowShowPos;
            // Exit reuses windowEnterDuration; only the ease differs from the entry.
            var tweener = canvasTrans.DOAnchorPos(windowLeavePos, windowEnterDuration).SetEase(windowLeaveType);
            yield return tweener.WaitForCompletion();
        }

        protected override IEnumerator RevertAnimation()
        {
            // Reverses the exit by sliding back in from the side the window last left toward.
            canvasTrans.anchoredPosition = windowLeavePos;
            var tweener = canvasTrans.DOAnchorPos(windowShowPos, windowEnterDuration).SetEase(windowEnterType);
            yield return tweener.WaitForCompletion();
        }

        protected override void ResetState()
        {
            canvasTrans.anchoredPosition = windowShowPos;
        }
        public void StartGame()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.LevelChooseUIScene);
        }

        public void Rate()
        {
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.CommentUIScene);
        }

        public void RemoveAds()
        {
            // These are single handler fields on the shared SDK instance, so assigning them
            // replaces whatever another window, such as OptionUIScene's restore, set before.
            SDKManager.GetInstance().onPaySuccessDelegate = OnPaySuccess;
            SDKManager.GetInstance().onPayFailedDelegate = OnPayFailed;
            SDKManager.Buy("darts.king.master.removeads.free.099");
        }

        public void OnWatchVideo()
        {
            // The video handler is installed only when a video can play; otherwise only a message
            // is shown.
            if (SDKManager.IsVedioAble())
            {
                SDKManager.GetInstance().onVideoSuccessDelegate = OnVideoSuccess;
                SDKManager.PlayVedio();
            }
            else
            {
                GameFrame.Instance.ShowMessage("Video is not available");
            }
        }

        public void Shop()
        {
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.ShopUIScene);
        }

        public void OptionMenu()
        {
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.OptionUIScene);
        }

        public void RefreshButton()
        {
            removeAdsBtn.interactable = !SDKManager.AdRemoved();
        }

        public void OnClickCoin()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.CoinShopUIScene);
        }
    }
}
