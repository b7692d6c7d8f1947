// Jobs 14 and 15: the dart shop, the coin shop and the remove-ads button.
using System.Linq;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.GameLogic.UI;
using UnityEngine;
using Xunit;

namespace Darts.Tests
{
    public class ShopTests
    {
        [Fact]
        public void DartBoughtWithGoldAndUsedIsTheOneThrownInTheNextBattle()
        {
            Game.Boot();
            // Selecting item 1 shows that dart's texture in the preview, and for an unbought dart
            // the button shows its price.
            Game.Run("click MainUIScene.Shop", "wait 1", "click ShopItem.OnClick 1");
            Assert.Equal("Textures/Dart_1", Game.Frame.ShopShowControl.dartGo.GetComponentInChildren<MeshRenderer>().material.mainTexture.name);
            Assert.Equal("$0.99", Game.Text("buttonText"));

            // Paying with gold spends all 1000 starting gold, leaving 0, and the button switches
            // to Use.
            Game.Run("click ShopUIScene.OnGoldButtonClick");
            Assert.Equal(0, Game.Frame.playerProfile.Gold);
            Assert.Equal("Use", Game.Text("buttonText"));
            // Use makes this the current dart, and the button then reads Using.
            Game.Run("click ShopUIScene.OnButtonClick");
            Assert.Equal("Using", Game.Text("buttonText"));

            Game.Run("click ShopUIScene.Back", "wait 1");
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            Game.ThrowAt(20, ETimesZone.Tripple);
            // Only the player's dart that is active after the throw is checked, so other darts in
            // the scene do not count.
            Dart thrown = Engine.FindAll<Dart>().Single(d => d.name.StartsWith("PlayerDart") && d.gameObject.activeInHierarchy);
            Assert.Equal("Textures/Dart_1", thrown.GetComponentInChildren<MeshRenderer>().material.mainTexture.name);
        }

        [Fact]
        public void CoinPackAnsweredUnpaidChangesNothing()
        {
            Game.Boot();
            // The payment request goes out with the pack's product id; unanswered by a success
            // report, it leaves the failure message showing.
            Game.Run("click MainUIScene.OnClickCoin", "wait 1", "click CoinShopUIScene.OnBuy199");
            Assert.True(Game.Printed("activity: pay(darts.king.master.shooting.free.199)"));
            Assert.Equal("purchase failed", Game.Text("messageText"));
            // Gold stays at the starting 1000 and ads stay on.
            Assert.Equal(1000, Game.Frame.playerProfile.Gold);
            Assert.False(SDKManager.AdRemoved());
        }

        /// <summary>
        /// Each row gives the coin shop button, the product id sent to payment and the coins that a
        /// paid pack adds.
        /// </summary>
        [Theory]
        [InlineData("OnBuy199", "darts.king.master.shooting.free.199", 11000)]
        [InlineData("OnBuy499", "darts.king.master.shooting.free.499", 27500)]
        [InlineData("OnBuy999", "darts.king.master.shooting.free.999", 60000)]
        [InlineData("OnBuy1999", "darts.king.master.shooting.free.1999", 125000)]
        [InlineData("OnBuy4999", "darts.king.master.shooting.free.4999", 375000)]
        [InlineData("OnBuy9999", "darts.king.master.shooting.free.9999", 850000)]
        public void CoinPackPaidGivesItsCoinsAndRemovesAds(string button, string product, int coins)
        {
            Game.Boot();
            Game.Run("click MainUIScene.OnClickCoin", "wait 1", "click CoinShopUIScene." + button);
            // Reports the purchase as paid, as the store's answer would.
            SDKManager.GetInstance().OnPaySuccess(product);
            Assert.Equal(1000 + coins, Game.Frame.playerProfile.Gold);
            // The coin text is formatted with N0, so the 199 pack shows 12,000 (1000 + 11000).
            Assert.Contains("coinText: " + (1000 + coins).ToString("N0"), Game.Screen());
            // Every paid coin pack also removes ads.
            Assert.True(SDKManager.AdRemoved());
        }

        [Fact]
        public void RemoveAdsAnsweredUnpaidKeepsAdsAndPaidRemovesThem()
        {
            Game.Boot();
            // The main window is kept so that its remove-ads button can be checked before and
            // after payment.
            MainUIScene main = (MainUIScene)UIManager.Instance.CurFullWindow;
            Game.Run("click MainUIScene.RemoveAds");
            Assert.True(Game.Printed("activity: pay(darts.king.master.removeads.free.099)"));
            Assert.False(SDKManager.AdRemoved());
            // An unpaid request leaves the button enabled so the player can try again.
            Assert.True(main.removeAdsBtn.interactable);

            SDKManager.GetInstance().OnPaySuccess("darts.king.master.removeads.free.099");
            Assert.True(SDKManager.AdRemoved());
            // Once paid, the button is disabled and no gold is added.
            Assert.False(main.removeAdsBtn.interactable);
            Assert.Equal(1000, Game.Frame.playerProfile.Gold);
        }
    }
}
