/*
 * Builds the end-of-battle screen: it plays a win or lose sound, grants gold by result and
 * difficulty, shows the matching panel in a native-ad or plain form, and runs the ad sequence. The
 * persistent FullScreenWatchCnt counter in the player profile decides between an interstitial and
 * a rewarded video. As in PauseUIScene, readyToShowNative carries the native choice from
 * BeforeEnterWindow to AfterEnterWindow, which places the ad, and to AfterLeaveWindow, which
 * removes it.
 */
using RALTADEX.Common.UI;
using RALTADEX.Common.Utility;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Core;
using UnityEngine;
using UnityEngine.UI;
namespace RALTADEX.Darts.GameLogic.UI
{
    public class ResultUIScene : UIWindow
    {
        public GameObject playerWinPanel;

        public GameObject playerLosePanel;
        public GameObject playerWinPanelNative;

        public GameObject playerLosePanelNative;

        public UnityEngine.UI.Image nativeImg;

        bool readyToShowNative;
        /// <summary>
        /// Every entry receives the same "+amount" label.
        /// </summary>
        public UnityEngine.UI.Text[] coinText = new Text[4];
        void OnVideoSuccess()
        {
        }
        protected override void BeforeEnterWindow()
        {
            string soundname = GameFrame.Instance.CurrentBattle.PlayerWin ? "Win" : "Lose";
            GameFrame.Instance.audioManager.PlaySound2D(soundname);

            // Any difficulty other than Easy or Normal takes the hard amounts; a Normal loss, for
            // example, grants normalLoseGold.
            int gainGold = 0;
            if (GameFrame.Instance.CurrentBattle.PlayerWin == true)
            {
                if (GameFrame.Instance.CurrentBattle.Difficulty == BattleBase.EDifficulty.Easy)
                {
                    gainGold = GameFrame.Instance.gameConfiguration.easyWinGold;
                }
                else if (GameFrame.Instance.CurrentBattle.Difficulty == BattleBase.EDifficulty.Normal)
                {
                    gainGold = GameFrame.Instance.gameConfiguration.normalWinGold;
                }
                else
                {
                    gainGold = GameFrame.Instance.gameConfiguration.hardWinGold;
                }
            }
            else
            {
                if (GameFrame.Instance.CurrentBattle.Difficulty == BattleBase.EDifficulty.Easy)
                {
                    gainGold = GameFrame.Instance.gameConfiguration.easyLoseGold;
                }
                else if (GameFrame.Instance.CurrentBattle.Difficulty == BattleBase.EDifficulty.Normal)
                {
                    gainGold = GameFrame.Instance.gameConfiguration.normalLoseGold;
                }
                else
                {
                    gainGold = GameFrame.Instance.gameConfiguration.hardLoseGold;
                }
            }
            // Gold is added each time this method runs, so every opening of the window pays out.
            GameFrame.Instance.playerProfile.GainGold(gainGold);
            for (int i = 0; i < coinText.Length; i++)
            {
                coinText[i].text = "+" + Util.FormatGold(gainGold);
            }


            base.BeforeEnterWindow();
            readyToShowNative = false;
            // Exactly one of the four panels ends up active: win or lose, in the native or the
            // plain form.
            if (SDKManager.IsNativeAble())
            {
                readyToShowNative = true;
                SDKManager.HideBanner();
                playerWinPanel.SetActive(false);
                playerLosePanel.SetActive(false);
                if (GameFrame.Instance.CurrentBattle.PlayerWin == true)
                {
                    playerWinPanelNative.SetActive(true);
                    playerLosePanelNative.SetActive(false);
                }
                else
                {
                    playerWinPanelNative.SetActive(false);
                    playerLosePanelNative.SetActive(true);
                }
            }
            else
            {
                playerWinPanelNative.SetActive(false);
                playerLosePanelNative.SetActive(false);

                if (GameFrame.Instance.CurrentBattle.PlayerWin == true)
                {
                    playerWinPanel.SetActive(true);
                    playerLosePanel.SetActive(false);
                }
                else
                {
                    playerWinPanel.SetActive(false);
                    playerLosePanel.SetActive(true);
                }
            }

            // Ad-free players skip this block. With fullScreenCountToVideo at 3, entries with the
            // counter at 0, 1 and 2 show an interstitial and count up. At 3 a rewarded video
            // plays, if one is available, and the counter resets to 0. While no video is
            // available, interstitials continue and the counter keeps growing.
            if(SDKManager.AdRemoved() == false)
            {
                if (SDKManager.IsVedioAble() && GameFrame.Instance.playerProfile.FullScreenWatchCnt >= GameFrame.Instance.gameConfiguration.fullScreenCountToVideo)
                {
                    GameFrame.Instance.playerProfile.FullScreenWatchCnt = 0;
                    // The handler set here has an empty body, so no reward follows this video.
                    SDKManager.GetInstance().onVideoSuccessDelegate = OnVideoSuccess;
                    SDKManager.PlayVedio();
                }
                else
                {
                    if (GameFrame.Instance.CurrentBattle.PlayerWin)
                    {
                        SDKManager.ShowInterstitial(6);
                    }
                    else
                    {
                        SDKManager.ShowInterstitial(7);
                    }
                    GameFrame.Instance.playerProfile.FullScreenWatchCnt++;
                }

            }
           
        }
        protected override void AfterEnterWindow()
        {
            base.AfterEnterWindow();
            if (readyToShowNative == true)
            {
                // Same scaling as the pause screen: size and position are divided by 1080 or 1920,
                // multiplied by the screen width or height, then floored.
                SDKManager.PlayNative(Mathf.FloorToInt(nativeImg.rectTransform.sizeDelta.x / 1080f * Screen.width),
                    Mathf.FloorToInt(nativeImg.rectTransform.sizeDelta.y / 1920f * Screen.height),
                    Mathf.FloorToInt(nativeImg.rectTransform.anchoredPosition.x / 1080f * Screen.width),
                    Mathf.FloorToInt(nativeImg.rectTransform.anchoredPosition.y / 1920f * Screen.height));
            }
        }
        protected override void AfterLeaveWindow()
        {
            base.AfterLeaveWindow();
            // Cleanup waits until the window has fully left, whereas the pause screen does it
            // before leaving.
            if (readyToShowNative == true)
            {
                SDKManager.HideNative();
                SDKManager.ShowBanner();
            }
        }
        public void GotoHome()
        {
            // Native cleanup runs even if no native ad was shown, then the battle ends and the
            // main window is requested.
            SDKManager.HideNative();
            SDKManager.ShowBanner();
            GameFrame.Instance.ExitBattle();
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.MainUIScene);
        }

        public void Retry()
        {
            SDKManager.HideNative();
            SDKManager.ShowBanner();
            // Closes this window, then hides the current full-cover window before restarting the
            // battle.
            CloseWindow();
            UIManager.Instance.HideCurrentFullCoverWindow();
            GameFrame.Instance.RetryBattle();
        }
    }
}
