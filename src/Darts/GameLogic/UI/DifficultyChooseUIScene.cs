/*
 * Lets the player pick a difficulty for the game mode already chosen, then loads the battle. Easy
 * is free. Normal and Hard cost gold set in the game configuration, or can be unlocked by a
 * rewarded video, whose success callback loads the battle with the difficulty set beforehand. The
 * panel slides in from the right to its authored position. It slides out in a direction chosen in
 * BeforeLeaveWindow from the next full window. All positions are taken in OnAwake from where the
 * panel sits in the layout.
 */
using DG.Tweening;
using RALTADEX.Common.UI;
using RALTADEX.Common.Utility;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class DifficultyChooseUIScene : UIWindow
    {
        public RectTransform canvasTrans;
        public GameObject normalGoldSign;
        public GameObject hardGoldSign;
        public Text normalGoldText;
        public Text hardGoldText;
        public Button normalAdBtn;
        public Button hardAdBtn;
        public Image normalBtnImg;
        public Image hardBtnImg;
        public Text coinText;

        /// <summary>
        /// The panel's authored anchored position. The start and leave positions share its y and
        /// sit offsetPos to either side.
        /// </summary>
        private Vector2 windowShowPos;
        private Vector2 windowStartPos;
        private Vector2 windowLeavePos;

        public float offsetPos = 1000f;

        public float windowEnterDuration = 0.3f;
        public Ease windowEnterType = Ease.OutQuint;
        public Ease windowLeaveType = Ease.InQuint;

        public float largeWidth = 788;

        /// <summary>
        /// Set as the SDK success callback by OnWatchNormal and OnWatchHard; the difficulty is
        /// already stored by then, so only the load remains.
        /// </summary>
        private void OnVideoSuccess()
        {
            GameFrame.Instance.LoadBattle();
        }
        protected override void OnAwake()
        {
            windowShowPos = canvasTrans.anchoredPosition;
            // With offsetPos 1000 and the panel at (0, 50), the start is (1000, 50) and the leave
            // position (-1000, 50).
            windowStartPos = new Vector2(offsetPos, canvasTrans.anchoredPosition.y);
            windowLeavePos = new Vector2(-offsetPos, canvasTrans.anchoredPosition.y);
            // Prices are written once on awake, so later changes to the configuration values are
            // not shown.
            normalGoldText.text = GameFrame.Instance.gameConfiguration.normalPayGold.ToString();
            hardGoldText.text = GameFrame.Instance.gameConfiguration.hardPayGold.ToString();
        }

        protected override void BeforeEnterWindow()
        {
            // The coin label is refreshed on every entry, since the balance can change while the
            // window is hidden.
            coinText.text = GameFrame.Instance.playerProfile.Gold.FormatGold();
        }
        protected override IEnumerator EnterAnimation()
        {
            // Snapping to the start position first gives the slide the same path every time.
            canvasTrans.anchoredPosition = windowStartPos;
            Tweener tweener = canvasTrans.DOAnchorPos(windowShowPos, windowEnterDuration).SetEase(windowEnterType);
            yield return tweener.WaitForCompletion();
        }

        protected override IEnumerator ExitAnimation()
        {
            canvasTrans.anchoredPosition = windowShowPos;
            Tweener tweener = canvasTrans.DOAnchorPos(windowLeavePos, windowEnterDuration).SetEase(windowLeaveType);
            yield return tweener.WaitForCompletion();
        }
        protected override void BeforeLeaveWindow()
        {
            // If the next full window is neither of these, windowLeavePos.x keeps its last value,
            // which starts as -offsetPos (leave to the left).
            if (UIManager.Instance.SceneNameToEnum(UIManager.Instance.NextFullWindow.sceneName) == UIManager.EUISceneEnum.LevelChooseUIScene)
            {
                windowLeavePos.x = offsetPos;
            }
            else if (UIManager.Instance.SceneNameToEnum(UIManager.Instance.NextFullWindow.sceneName) == UIManager.EUISceneEnum.LoadingUIScene)
            {
                windowLeavePos.x = -offsetPos;
            }
        }
        protected override IEnumerator RevertAnimation()
        {
            // Coming back to this window replays the slide in from the right.
            yield return EnterAnimation();
        }
        public void ChooseEasy()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            GameFrame.Instance.SetDifficulty(BattleBase.EDifficulty.Easy);
            GameFrame.Instance.LoadBattle();
        }
        public void ChooseNormal()
        {
            // The check allows spending down to zero: with 100 gold and a price of 100, the
            // balance becomes 0 and the battle loads.
            if (GameFrame.Instance.playerProfile.Gold >= GameFrame.Instance.gameConfiguration.normalPayGold)
            {
                GameFrame.Instance.playerProfile.ConsumeGold(GameFrame.Instance.gameConfiguration.normalPayGold);
                // The label is updated right after spending so it shows the new balance while the
                // battle loads.
                coinText.text = GameFrame.Instance.playerProfile.Gold.FormatGold();
                GameFrame.Instance.audioManager.PlaySound2D("Tap");
                GameFrame.Instance.SetDifficulty(BattleBase.EDifficulty.Normal);
                GameFrame.Instance.LoadBattle();
            }
            else
            {
                // On a shortfall no gold is spent and the difficulty is not changed.
                GameFrame.Instance.ShowMessage("You don't have enough coins.");
            }
        }
        public void ChooseHard()
        {
            if (GameFrame.Instance.playerProfile.Gold >= GameFrame.Instance.gameConfiguration.hardPayGold)
            {
                GameFrame.Instance.playerProfile.ConsumeGold(GameFrame.Instance.gameConfiguration.hardPayGold);
                coinText.text = GameFrame.Instance.playerProfile.Gold.FormatGold();
                GameFrame.Instance.audioManager.PlaySound2D("Tap");
                GameFrame.Instance.SetDifficulty(BattleBase.EDifficulty.Hard);
                GameFrame.Instance.LoadBattle();
            }
            else
            {
                GameFrame.Instance.ShowMessage("You don't have enough coins.");
            }
        }
        public void OnWatchNormal()
        {
            if (SDKManager.IsVedioAble())
            {
                // The difficulty is stored before the video starts. If the video fails, no battle
                // loads from here, but the stored difficulty stays.
                GameFrame.Instance.SetDifficulty(BattleBase.EDifficulty.Normal);
                // Assigning with = replaces any handler already on the delegate rather than adding
                // to it.
                SDKManager.GetInstance().onVideoSuccessDelegate = OnVideoSuccess;
                SDKManager.PlayVedio();
            }
            else
            {
                GameFrame.Instance.ShowMessage("Video is not available");
            }
        }
        public void OnWatchHard()
        {
            if (SDKManager.IsVedioAble())
            {
                GameFrame.Instance.SetDifficulty(BattleBase.EDifficulty.Hard);
                // Same flow as OnWatchNormal, with Hard stored as the difficulty.
                SDKManager.GetInstance().onVideoSuccessDelegate = OnVideoSuccess;
                SDKManager.PlayVedio();
            }
            else
            {
                GameFrame.Instance.ShowMessage("Video is not available");
            }
        }
        public void Back()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            // Which window appears next is up to UIManager; BeforeLeaveWindow picks the slide
            // direction from it.
            CloseWindow();
        }
        public void OnClickCoin()
        {
            // The coin shop opens as a full window over this one.
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.CoinShopUIScene, true);

        }
    }
}
