// Job 13: the result of a count-up game played through: its gold, retry, home, and the rating window.
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.GameLogic.UI;
using Xunit;

namespace Darts.Tests
{
    public class ResultTests
    {
        /// <summary>
        /// Short names for the two windows whose open state the tests check.
        /// </summary>
        const UIManager.EUISceneEnum Result = UIManager.EUISceneEnum.ResultUIScene;
        const UIManager.EUISceneEnum Comment = UIManager.EUISceneEnum.CommentUIScene;

        /// <summary>Treble 20 with every dart: no computer total can pass it, and a tie is the player's.</summary>
        static void Treble20()
        {
            Game.ThrowAt(20, ETimesZone.Tripple);
        }

        /// <summary>
        /// Each row gives the difficulty, whether the player wins (treble 20s) or loses (misses),
        /// and the gold the result must pay.
        /// </summary>
        [Theory]
        [InlineData(BattleBase.EDifficulty.Easy, true, 100)]
        [InlineData(BattleBase.EDifficulty.Easy, false, 20)]
        [InlineData(BattleBase.EDifficulty.Normal, true, 300)]
        [InlineData(BattleBase.EDifficulty.Normal, false, 50)]
        [InlineData(BattleBase.EDifficulty.Hard, true, 800)]
        [InlineData(BattleBase.EDifficulty.Hard, false, 100)]
        public void ResultPaysTheGoldOfTheOutcomeAndDifficulty(BattleBase.EDifficulty difficulty, bool win, int gold)
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.CountUp, difficulty);
            Game.PlayCountUp(win ? Treble20 : Game.ThrowMiss);
            Assert.True(Game.IsOpen(Result));
            Assert.Equal(win, Game.Battle.PlayerWin);
            Assert.True(Game.Printed(win ? "audio: play Sounds/Win" : "audio: play Sounds/Lose"));
            // The result screen shows the gain with a plus sign, for example "+800" for a Hard
            // win.
            Assert.Equal("+" + gold, Game.Text("coinText"));
            // Boot starts the profile at 1000 gold, so a Hard win leaves 1800 and an Easy loss
            // 1020.
            Assert.Equal(1000 + gold, Game.Frame.playerProfile.Gold);
        }

        [Fact]
        public void RetryStartsTheGameOver()
        {
            Game.Boot();
            BattleBase battle = Game.StartBattle(GameFrame.EGameMode.CountUp);
            Game.PlayCountUp(Game.ThrowMiss);
            Game.Run("click ResultUIScene.Retry", "wait 1");
            Assert.False(Game.IsOpen(Result));
            // Retry keeps the same battle object but resets it: the round is back to 1 and the
            // score restarts from zero, so one treble 20 shows 60 rather than adding to the last
            // game.
            Assert.Same(battle, Game.Battle);
            Assert.Equal("1", Game.Text("roundTxt"));
            Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.Equal("60", Game.Text("finalScoreTxt"));
        }

        [Fact]
        public void HomeLeavesTheBattleForTheMainMenu()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            Game.PlayCountUp(Game.ThrowMiss);
            Game.Run("click ResultUIScene.GotoHome", "wait 1");
            // Home ends the battle itself, not only the result window, so Game.Battle is null
            // afterwards.
            Assert.Null(Game.Battle);
            Assert.IsType<MainUIScene>(UIManager.Instance.CurFullWindow);
            Assert.Contains("MainUIScene (interactable)", Game.Screen());
            // 1,020 is the starting 1000 plus the 20 of a lost default-difficulty game, shown with
            // a thousands separator.
            Assert.Equal("1,020", Game.Text("coinText"));
        }

        [Fact]
        public void RatingWindowComesInPlaceOfTheResultEveryThirdGame()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            // Retry keeps the game count going, so the first two games of one battle end on the
            // result window with no rating window.
            for (int game = 1; game <= 2; game++)
            {
                Game.PlayCountUp(Game.ThrowMiss);
                Assert.True(Game.IsOpen(Result));
                Assert.False(Game.IsOpen(Comment));
                Game.Run("click ResultUIScene.Retry", "wait 1");
            }
            Game.PlayCountUp(Game.ThrowMiss);
            // The third game opens the rating window, and the result is held back while it is up.
            Assert.Contains("CommentUIScene (interactable)", Game.Screen());
            Assert.False(Game.IsOpen(Result));
            Game.Run("click CommentUIScene.Close", "wait 1");
            Assert.False(Game.IsOpen(Comment));
            // Closing the rating window shows the result it held back.
            Assert.True(Game.IsOpen(Result));
            // Three lost games at 20 each: 1000 + 3 × 20 = 1060, so the rating window neither pays
            // gold nor stops the result from paying.
            Assert.Equal(1060, Game.Frame.playerProfile.Gold);
        }
    }
}
