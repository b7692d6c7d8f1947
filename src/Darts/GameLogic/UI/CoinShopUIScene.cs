/*
 * Coin shop window: shows the player's gold, starts a purchase for one of six product ids or a
 * rewarded video, and credits gold when the SDK calls back. Each buy handler plays a tap sound,
 * points the shared SDK manager's success and failure delegates at this window and then calls Buy,
 * so the callbacks are in place before Buy runs. OnPaySuccess maps the returned id to a gold
 * amount and refreshes the coin label. OnWatchVideo does the same through the video delegate, with
 * the reward taken from the game configuration.
 */
using RALTADEX.Common;
using RALTADEX.Common.UI;
using RALTADEX.Common.Utility;
using RALTADEX.Darts.GameLogic.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class CoinShopUIScene : UIWindow
    {
        public Text coinText;

        /// <summary>
        /// Refreshes the coin label each time the window is entered, so gold earned elsewhere shows
        /// up.
        /// </summary>
        protected override void BeforeEnterWindow()
        {
            coinText.text = GameFrame.Instance.playerProfile.Gold.FormatGold();
        }

        /// <summary>
        /// The message and the remove-ad and interstitial calls run for any successful purchase,
        /// before the id is checked. Gold is then granted by exact id match; for example, the id
        /// ending ".999" adds 60000. An id that matches none of the six grants nothing and only
        /// logs an error. The label is refreshed in every case.
        /// </summary>
        private void OnPaySuccess(string s)
        {
            GameFrame.Instance.ShowMessage("purchase success");
            SDKManager.OnRemoveAD();
            SDKManager.HomeShowInterstitial(0);
            if (s == "darts.king.master.shooting.free.199")
            {
                GameFrame.Instance.playerProfile.GainGold(11000);
            }
            else if (s == "darts.king.master.shooting.free.499")
            {
                GameFrame.Instance.playerProfile.GainGold(27500);
            }
            else if (s == "darts.king.master.shooting.free.999")
            {
                GameFrame.Instance.playerProfile.GainGold(60000);
            }
            else if (s == "darts.king.master.shooting.free.1999")
            {
                GameFrame.Instance.playerProfile.GainGold(125000);
            }
            else if (s == "darts.king.master.shooting.free.4999")
            {
                GameFrame.Instance.playerProfile.GainGold(375000);
            }
            else if (s == "darts.king.master.shooting.free.9999")
            {
                GameFrame.Instance.playerProfile.GainGold(850000);
            }
            else
            {
                UnityLog.LogError("Pay success but id is not match: " + s);
            }
            coinText.text = GameFrame.Instance.playerProfile.Gold.FormatGold();
        }

        private void OnPayFailed(string s)
        {
            GameFrame.Instance.ShowMessage("purchase failed");
        }

        /// <summary>
        /// The delegates are fields on the single SDK instance, so they are reassigned on every
        /// buy, and whichever window set them last receives the result. The other five buy handlers
        /// repeat this with their own id.
        /// </summary>
        public void OnBuy199()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap", 1f);

            SDKManager.GetInstance().onPaySuccessDelegate = OnPaySuccess;
            SDKManager.GetInstance().onPayFailedDelegate = OnPayFailed;
            SDKManager.Buy("darts.king.master.shooting.free.199");
        }

        public void OnBuy499()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap", 1f);

            SDKManager.GetInstance().onPaySuccessDelegate = OnPaySuccess;
            SDKManager.GetInstance().onPayFailedDelegate = OnPayFailed;
            SDKManager.Buy("darts.king.master.shooting.free.499");
        }

        public void OnBuy999()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap", 1f);

            SDKManager.GetInstance().onPaySuccessDelegate = OnPaySuccess;
            SDKManager.GetInstance().onPayFailedDelegate = OnPayFailed;
            SDKManager.Buy("darts.king.master.shooting.free.999");
        }

        public void OnBuy1999()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap", 1f);

            SDKManager.GetInstance().onPaySuccessDelegate = OnPaySuccess;
            SDKManager.GetInstance().onPayFailedDelegate = OnPayFailed;
            SDKManager.Buy("darts.king.master.shooting.free.1999");
        }

        public void OnBuy4999()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap", 1f);

            SDKManager.GetInstance().onPaySuccessDelegate = OnPaySuccess;
            SDKManager.GetInstance().onPayFailedDelegate = OnPayFailed;
            SDKManager.Buy("darts.king.master.shooting.free.4999");
        }

        public void OnBuy9999()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap", 1f);

            SDKManager.GetInstance().onPaySuccessDelegate = OnPaySuccess;
            SDKManager.GetInstance().onPayFailedDelegate = OnPayFailed;
            SDKManager.Buy("darts.king.master.shooting.free.9999");
        }

        public void OnBack()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap", 1f);
            CloseWindow();
        }

        /// <summary>
        /// Reads watchVideoGold twice, once for the message and once for the grant, then redraws
        /// the label.
        /// </summary>
        private void OnVideoSuccess()
        {
            GameFrame.Instance.ShowMessage("reward " + GameFrame.Instance.gameConfiguration.watchVideoGold + " coins!");
            GameFrame.Instance.playerProfile.GainGold(GameFrame.Instance.gameConfiguration.watchVideoGold);
            coinText.text = GameFrame.Instance.playerProfile.Gold.FormatGold();
        }

        /// <summary>
        /// The success delegate is set only when a video can play. When none is available, the
        /// player just sees a message and no delegate changes.
        /// </summary>
        public void OnWatchVideo()
        {
            GameFrame.Instance.audioManager.PlaySound2D("Tap", 1f);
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
    }
}
