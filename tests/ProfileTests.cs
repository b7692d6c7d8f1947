// Job 17: the player's profile lasts from one run to the next.
using RALTADEX.Darts.GameLogic.Core;
using Xunit;

namespace Darts.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void GoldDartsRoundsAndRatingAreKeptAcrossARestart()
        {
            Game.Boot();
            // Buys dart 2 with gold and puts it in use, leaving dart 1 unbought so the restart can
            // show that ownership is kept per dart.
            Game.Run("click MainUIScene.Shop", "wait 1", "click ShopItem.OnClick 2", "click ShopUIScene.OnGoldButtonClick",
                "click ShopUIScene.OnButtonClick", "click ShopUIScene.Back", "wait 1");
            Game.Run("click MainUIScene.Rate", "wait 1", "click CommentUIScene.Rate", "wait 1");
            // The rating button reaches the activity's comment call, and the profile's Rated flag
            // must survive the restart.
            Assert.True(Game.Printed("activity: commentApp()"));
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            Game.PlayCountUp(Game.ThrowMiss);
            Game.Run("click ResultUIScene.GotoHome", "wait 1");

            Game.Boot(keepPrefs: true);
            // 20 is the gold after buying dart 2 from the starting 1000 plus the 20 that a lost
            // count-up game pays at the default difficulty (see ResultTests), so the dart cost all
            // 1000.
            Assert.Equal("20", Game.Text("coinText"));
            var profile = Game.Frame.playerProfile;
            Assert.Equal(20, profile.Gold);
            Assert.True(profile.IsDartOwned(2));
            Assert.False(profile.IsDartOwned(1));
            Assert.Equal(2, profile.curUseDartID);
            // One round: the single count-up game played before the restart.
            Assert.Equal(1, profile.PlayRound);
            Assert.True(profile.Rated);
        }
    }
}
