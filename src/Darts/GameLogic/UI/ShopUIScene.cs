/*
 * Runs the dart shop window, where the player picks a dart, previews its texture, equips darts
 * they own, and buys the others with gold or a store purchase. OnAwake builds one list item for
 * the default dart and then one for each configured dart, marks the dart in use, and selects the
 * default item. All selection goes through OnItemSelected, which moves the highlight, sends the
 * texture to the preview control and calls RefreshButton. currentSelected and curUseItem track the
 * selected and the equipped items. The panel slides horizontally between showPos and hidePos on
 * enter and exit.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using RALTADEX.Common.UI;
using RALTADEX.Common.Utility;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.GameLogic.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class ShopUIScene : UIWindow
    {    
        public RawImage showImage;

        public RectTransform panelRectTrans;

        public Ease enterType;

        public Ease leaveType;

        public Transform scrollParent;

        public ShopItem scrollItem;

        public Button buyButton;

        public Text buttonText;

        public Button buyButtonGold;

        public Text goldBtnText;

        public Text ownGoldText;

        public GameObject ownGoldGo;

        private DartConfiguration dartConfig;

        private PlayerProfile playerProfile;

        /// <summary>
        /// Item whose dart the buttons act on; after OnAwake it starts as the default dart.
        /// </summary>
        private ShopItem currentSelected;

        /// <summary>
        /// Item marked as in use; stays null if the profile's dart id matches no listed item.
        /// </summary>
        private ShopItem curUseItem;

        private List<DartType> allDartList;

        private Vector2 showPos;

        private Vector2 hidePos;

        private ShopShowSceneControl shopShowControl;

        /// <summary>
        /// Dart id saved when a store purchase starts, so OnPaySuccess grants that dart even if the
        /// selection has changed since.
        /// </summary>
        private int buyDartID;

        /// <summary>
        /// hidePos.x is -offset itself, not showPos.x - offset.
        /// </summary>
        public float offset = 1300;

        public float enterDuration = 0.5f;

        protected override void OnAwake()
        {
            dartConfig = GameFrame.Instance.gameConfiguration.dartConfiguration;
            playerProfile = GameFrame.Instance.playerProfile;
            allDartList = dartConfig.allDartList;

            shopShowControl = GameFrame.Instance.ShopShowControl;

            Camera cam = shopShowControl.showCamera;

            // Width is kept and height becomes width / aspect, so the image matches the preview
            // camera; for example, width 800 and aspect 1.6 give height 500.
            float height = showImage.rectTransform.sizeDelta.x / cam.aspect;
            showImage.rectTransform.sizeDelta = new Vector2(showImage.rectTransform.sizeDelta.x, height);

            // Read from the layout before any tween moves the panel, so this is its resting
            // position.
            showPos = panelRectTrans.anchoredPosition;
            hidePos = new Vector2(-offset, showPos.y);

            var shopItem = Instantiate(scrollItem);
            shopItem.SetData(dartConfig.defaultDart, this);
            shopItem.transform.SetParent(scrollParent);
            shopItem.gameObject.SetActive(true);


            // The default dart is checked here, and the loop below checks the configured darts.
            if (playerProfile.curUseDartID == dartConfig.defaultDart.id)
            {
                shopItem.Use();
                curUseItem = shopItem;
            }

            // Selecting the default item before the others exist makes it the first selection and
            // sets the preview and button state.
            OnItemSelected(shopItem);
            for (int i = 0; i < allDartList.Count; i++)
            {
                shopItem = Instantiate(scrollItem);
                shopItem.SetData(allDartList[i], this);
                shopItem.transform.SetParent(scrollParent);
                shopItem.gameObject.SetActive(true);

                if(playerProfile.curUseDartID == allDartList[i].id)
                {
                    shopItem.Use();
                    curUseItem = shopItem;
                }
            }

            goldBtnText.text = GameFrame.Instance.gameConfiguration.dartPayGold.ToString();
        }


        protected override void BeforeEnterWindow()
        {
            shopShowControl.Show();

            // Gold can change in other windows, so the label is refreshed each time this one
            // opens.
            ownGoldText.text = Util.FormatGold(GameFrame.Instance.playerProfile.Gold);
        }

        protected override void BeforeLeaveWindow()
        {
            shopShowControl.Hide();
        }



        /// <summary>
        /// Registered as the store success callback in OnButtonClick. It grants buyDartID,
        /// refreshes the buttons for whatever is selected now, then calls the two SDKManager hooks.
        /// </summary>
        private void OnPaySuccess(string s)
        {
            GameFrame.Instance.ShowMessage("purchase success");
            playerProfile.BuyDart(buyDartID);
            RefreshButton(currentSelected);

            SDKManager.OnRemoveAD();
            SDKManager.HomeShowInterstitial(0);
        }

        private void OnPayFailed(string s)
        {
            GameFrame.Instance.ShowMessage("purchase failed");
        }


        /// <summary>
        /// Adds the configured watchVideoGold to the profile, then updates the gold label and shows
        /// a message.
        /// </summary>
        private void OnVideoSuccess()
        {
            playerProfile.GainGold(GameFrame.Instance.gameConfiguration.watchVideoGold);
            ownGoldText.text = Util.FormatGold(GameFrame.Instance.playerProfile.Gold);
            GameFrame.Instance.ShowMessage("reward " + GameFrame.Instance.gameConfiguration.watchVideoGold + " coins");
        }

        /// <summary>
        /// A click on the item that is already selected does nothing; currentSelected is null only
        /// before the first call.
        /// </summary>
        public void OnItemSelected(ShopItem item)
        {
            if(item != currentSelected)
            {
                if(currentSelected != null)
                {
                    currentSelected.UnSeleceted();
                }

                item.Selected();
                currentSelected = item;

                shopShowControl.ApplyTexture(currentSelected.data.dartTexture);

                RefreshButton(item);
            }
        }

        protected override IEnumerator EnterAnimation()
        {
            // The panel snaps to hidePos so every slide starts from off-screen left.
            panelRectTrans.anchoredPosition = hidePos;

            Tweener enterAnim = panelRectTrans.DOAnchorPos(showPos, enterDuration)
                                                                            .SetEase(enterType);
            yield return enterAnim.WaitForCompletion();
        }

        protected override IEnumerator RevertAnimation()
        {
            // Reverting plays the enter slide again.
            yield return EnterAnimation();
        }

        protected override IEnumerator ExitAnimation()
        {
            panelRectTrans.anchoredPosition = showPos;

            // Exit reuses enterDuration but with its own ease.
            Tweener leaveAnim = panelRectTrans.DOAnchorPos(hidePos, enterDuration)
                                                                        .SetEase(leaveType);
            yield return leaveAnim.WaitForCompletion();
        }

        /// <summary>
        /// There are three states: owned and in use shows "Using" and is disabled; owned but not in
        /// use shows "Use"; not owned shows the price and also shows the gold button.
        /// </summary>
        private void RefreshButton(ShopItem item)
        {
            if(playerProfile.IsDartOwned(item.data.id))
            {
                if (playerProfile.curUseDartID == item.data.id)
                {
                    buttonText.text = "Using";
                    buyButton.interactable = false;
                }
                else
                {
                    buttonText.text = "Use";
                    buyButton.interactable = true;
                }
                buyButtonGold.gameObject.SetActive(false);
            }
            else
            {
                buttonText.text = "$0.99";
                buyButton.interactable = true;
                buyButtonGold.gameObject.SetActive(true);
            }

            ownGoldText.text = Util.FormatGold(GameFrame.Instance.playerProfile.Gold);
        }

        public void Back()
        {
            CloseWindow();
        }

        public void OnGoldButtonClick()
        {
            // Equal gold is enough; for example, 100 gold buys a 100-gold dart and leaves 0.
            if (playerProfile.Gold >= GameFrame.Instance.gameConfiguration.dartPayGold)
            {
                playerProfile.ConsumeGold(GameFrame.Instance.gameConfiguration.dartPayGold);
                GameFrame.Instance.ShowMessage("purchase success");
                // Buying does not equip the dart; the main button switches to "Use".
                playerProfile.BuyDart(currentSelected.data.id);
                RefreshButton(currentSelected);
            }
            else
            {
                GameFrame.Instance.ShowMessage("You don't have enough coins");
            }
        }

        public void OnClickCoin()
        {
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.CoinShopUIScene, true);
        }

        public void OnButtonClick()
        {
            if (playerProfile.IsDartOwned(currentSelected.data.id))
            {
                // The profile is updated before RefreshButton so that the button reads "Using".
                playerProfile.curUseDartID = currentSelected.data.id;
                RefreshButton(currentSelected);
                // The previously equipped item is unmarked first so that only one item shows as in
                // use.
                if (curUseItem != null)
                {
                    curUseItem.Unuse();
                }

                curUseItem = currentSelected;
                curUseItem.Use();

            }
            else
            {
                // With the test flag set, the store is skipped and the dart is granted at once.
                if (GameFrame.Instance.gameConfiguration.testBuildPurchase)
                {
                    playerProfile.BuyDart(currentSelected.data.id);
                    RefreshButton(currentSelected);
                }
                else
                {
                    // These assignments replace any earlier callbacks, so the result of this
                    // purchase reaches this window.
                    SDKManager.GetInstance().onPaySuccessDelegate = OnPaySuccess;
                    SDKManager.GetInstance().onPayFailedDelegate = OnPayFailed;

                    string productId = "darts.king.master.shooting.free.099";
                    // Saved before Buy because the result arrives later, through OnPaySuccess.
                    buyDartID = currentSelected.data.id;
                    SDKManager.Buy(productId);   
                }
            }
        }
    }
}
