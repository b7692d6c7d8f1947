/*
 * Shows the pause screen in one of two forms: a native-ad panel when a native ad is available, or
 * the plain panel otherwise. The choice made in BeforeEnterWindow is kept in readyToShowNative.
 * AfterEnterWindow uses it to place the native ad, and BeforeLeaveWindow uses it to remove the ad
 * and bring the banner back. The buttons resume, restart or leave the battle.
 */
using DG.Tweening;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class PauseUIScene : UIWindow
    {
        public GameObject pausePanel;
        public GameObject pauseNativePanel;
        public UnityEngine.UI.Image nativeImg;

        bool readyToShowNative;

        protected override void BeforeEnterWindow()
        {
            base.BeforeEnterWindow();
            readyToShowNative = false;
            if (SDKManager.IsNativeAble())
            {
                readyToShowNative = true;
                SDKManager.HideBanner();
                pausePanel.SetActive(false);
                pauseNativePanel.SetActive(true);
            }
            else
            {
                pausePanel.SetActive(true);
                pauseNativePanel.SetActive(false);
            }
            // Requested on every entry, whichever panel is shown.
            SDKManager.ShowInterstitial(2);
        }
        protected override void AfterEnterWindow()
        {
            base.AfterEnterWindow();
            if (readyToShowNative == true)
            {
                // Converts the image's size and position by dividing by 1080 or 1920, multiplying
                // by the screen width or height, and flooring each result; a width of 540 on a
                // 720-pixel-wide screen gives 360.
                SDKManager.PlayNative(Mathf.FloorToInt(nativeImg.rectTransform.sizeDelta.x / 1080f * Screen.width),
                    Mathf.FloorToInt(nativeImg.rectTransform.sizeDelta.y / 1920f * Screen.height),
                    Mathf.FloorToInt(nativeImg.rectTransform.anchoredPosition.x / 1080f * Screen.width),
                    Mathf.FloorToInt(nativeImg.rectTransform.anchoredPosition.y / 1920f * Screen.height));
            }
        }
        protected override void BeforeLeaveWindow()
        {
            base.BeforeLeaveWindow();
            if (readyToShowNative == true)
            {
                SDKManager.HideNative();
                SDKManager.ShowBanner();
            }
        }

        public void Resume()
        {
            // The battle resumes before the window closes.
            GameFrame.Instance.CurrentBattle.ResumeGame();
            CloseWindow();
        }

        public void NewGame()
        {
            CloseWindow();
            GameFrame.Instance.RetryBattle();
        }
        public void Exit()
        {
            // Native cleanup runs here whether or not a native ad was shown.
            SDKManager.HideNative();
            SDKManager.ShowBanner();
            CloseWindow();
            GameFrame.Instance.ExitBattle();
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.MainUIScene);
        }
    }
}
