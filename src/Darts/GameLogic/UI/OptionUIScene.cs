/*
 * Runs the options window: a panel slides in from the left and back out, music and sound toggles
 * are bound to the audio manager, and a restore-purchases button appears only on iPhone. The help
 * area is three panels swapped with SetActive: options, a how-to-play list, and a description
 * panel that each rule button fills with a title and text. Each back button undoes one step.
 * Restore results come back through the shared SDKManager handler fields, which OnRestoreIAP
 * points at this window's callbacks.
 */
using System.Collections;
using DG.Tweening;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic.Core;
using UnityEngine;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class OptionUIScene : UIWindow
    {
        public GameObject restoreIAPGo;

        public ToggleSwitcher musicToggle;

        public ToggleSwitcher sfxToggle;

        public RectTransform panelRectTrans;

        public Ease enterType;

        public Ease leaveType;

        Vector2 showPos;
        /// <summary>
        /// Off-screen position to the left; with offset 1300 and a resting position of (0, 40), it
        /// is (-1300, 40). Enter and exit both use it, so the panel leaves the way it came.
        /// </summary>
        Vector2 hidePos;

        public GameObject optionPanel;
        public GameObject howToPlayPanel;
        public GameObject descriptionPanel;
        public UnityEngine.UI.Text descriptionTxt;
        public UnityEngine.UI.Text descTitleTxt;

        public float offset = 1300f;
        public float enterDuration = 0.5f;
        protected override void OnAwake()
        {
            showPos = panelRectTrans.anchoredPosition;
            hidePos = new Vector2(-offset, showPos.y);
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                restoreIAPGo.SetActive(true);
            }
            else
            {
                restoreIAPGo.SetActive(false);
            }

            // Toggles are seeded only once, at awake; afterwards OnMusicToggle and OnSFXToggle
            // keep them and the audio manager in step.
            musicToggle.isOn = GameFrame.Instance.audioManager.MusicOn;
            sfxToggle.isOn = GameFrame.Instance.audioManager.SfxOn;
        }

        protected override void BeforeEnterWindow()
        {
            // Each opening starts on the main options panel, even if the window was closed from a
            // sub-panel.
            optionPanel.SetActive(true);
            howToPlayPanel.SetActive(false);
            descriptionPanel.SetActive(false);
        }

        protected override IEnumerator EnterAnimation()
        {
            panelRectTrans.anchoredPosition = hidePos;
            var enterAnim = panelRectTrans.DOAnchorPos(showPos, enterDuration).SetEase(enterType);
            yield return enterAnim.WaitForCompletion();
        }
        protected override IEnumerator ExitAnimation()
        {
            panelRectTrans.anchoredPosition = showPos;
            var leaveAnim = panelRectTrans.DOAnchorPos(hidePos, enterDuration).SetEase(leaveType);
            yield return leaveAnim.WaitForCompletion();
        }

        public void OnBack()
        {
            CloseWindow();
        }

        public void OnMusicToggle()
        {
            // Reads the toggle after its state has changed and writes it straight to the audio
            // manager.
            GameFrame.Instance.audioManager.MusicOn = musicToggle.isOn;
        }
        public void OnSFXToggle()
        {
            GameFrame.Instance.audioManager.SfxOn = sfxToggle.isOn;
        }

        public void OnRestoreIAP()
        {
            // Replaces whichever handlers were last set on the shared SDK instance, such as those
            // from MainUIScene.RemoveAds.
            SDKManager.GetInstance().onPaySuccessDelegate = OnRestoreSuccess;
            SDKManager.GetInstance().onPayFailedDelegate = OnRestoreFailed;
            SDKManager.RestoreProduct();
        }

        public void OnHelpButton()
        {
            // Moves from options to how-to-play. OnHowToPlayBack undoes this, while
            // OnDescriptionBack returns from a description to the list rather than to options.
            optionPanel.SetActive(false);
            howToPlayPanel.SetActive(true);
        }
        public void OnHowToPlayBack()
        {
            howToPlayPanel.SetActive(false);
            optionPanel.SetActive(true);
        }

        public void OnDescriptionBack()
        {
            howToPlayPanel.SetActive(true);
            descriptionPanel.SetActive(false);
        }
        /// <summary>
        /// / how to throw
        /// </summary>
        public void OnHowToThrow()
        {
            // Every rule button follows this pattern: hide the list, show the description panel,
            // then fill its title and body.
            howToPlayPanel.SetActive(false);
            descriptionPanel.SetActive(true);
            descTitleTxt.text = "How to throw";
            descriptionTxt.text = "To throw just swipe your finger in an upward direction, taking your finger off the screen when you wish to release the dart.\n\n" +
                "Your style of throw will effect your darts trajectory.\nThe longer and faster your swipe the higher your dart will fly.\n\n" +
                "Tip: Try Practice mode. There you can perfect your throw!";
        }
        public void OnX01Rules()
        {
            howToPlayPanel.SetActive(false);
            descriptionPanel.SetActive(true);
            descTitleTxt.text = "X01 Rules";
            descriptionTxt.text =
                "The game starts with a score of X01. The objectives is to get to exactly zero by throwing rounds of three darts and subtracting the sum of those darts from your current score. \n\n" +
                "Once a player’s score reaches exactly zero, he wins the game. \n\n" +
                "The players must hit a double that makes their score exactly zero to win the game.\n\n" +
                "You bust if you end up with less than zero. You also bust if you end up with 1, or exactly zero but with a dart that not hit a double. \n\n" +
                "When you bust, all darts you threw in that round do not count and your round is over.\n\n";

        }
        public void OnCountupRules()
        {
            howToPlayPanel.SetActive(false);
            descriptionPanel.SetActive(true);
            descTitleTxt.text = "Count-up Rules";
            descriptionTxt.text =
                "Count-up has eight rounds in total and the only objective is to accumulate as many points as you can with each dart.\n\n" +
                "At the end of the game, the one with the highest points wins.\n\n" +
                "The strategy is quite simple, aiming at the triple or bullseye to get more points with each dart.\n";
        }
        public void OnCricketRules()
        {
            howToPlayPanel.SetActive(false);
            descriptionPanel.SetActive(true);
            descTitleTxt.text = "Cricket Rules";
            descriptionTxt.text =
                "Close the numbers 15 to 20 and the bullseye by hitting three darts in each number, either a single, double or treble, before your opponent dose.\n\n" +
                "Every dart that lands on an open number the counts towards your overall score if your opponent has yet to close that specific number themselves.\n\n" +
                "To win, close all the numbers and have a higher score than your opponent.\n";
        }

        public void OnAroundTheClockRules()
        {
            howToPlayPanel.SetActive(false);
            descriptionPanel.SetActive(true);
            descTitleTxt.text = "Around the Clock Rules";
            descriptionTxt.text =
                "You need to hit every number in ascending order, starting from 1 and all the way up to 20 and Bull.\r\r" +
                "You can not move to next until you hit the current number.\r";
        }
        /// <summary>
        /// The message shows for any restored product. The string is searched with Contains, and a
        /// remove-ads match takes priority. Otherwise, if the string contains the dart prefix,
        /// everything after the first prefix-length characters is parsed as a count, so the prefix
        /// followed by "50" gives BuyDart(50); a non-numeric remainder is ignored. A parsed dart
        /// pack also calls OnRemoveAD.
        /// </summary>
        void OnRestoreSuccess(string s)
        {
            GameFrame.Instance.ShowMessage("payment restored");
            if (s.Contains(SDKProductID.PRODUCT_ID_REMOVEADS))
            {
                SDKManager.OnRemoveAD();
            }
            else if (s.Contains(SDKProductID.PRODUCT_ID_DART_PREFIX))
            {
                string subCode = s.Substring(SDKProductID.PRODUCT_ID_DART_PREFIX.Length); int dartCnt;
                if (int.TryParse(subCode, out dartCnt))
                {
                    GameFrame.Instance.playerProfile.BuyDart(dartCnt);
                    SDKManager.OnRemoveAD();
                }
            }
        }
        void OnRestoreFailed(string s)
        {
            // A failed restore only shows a message; no state changes.
            GameFrame.Instance.ShowMessage("restore failed");

        }

    }
}
