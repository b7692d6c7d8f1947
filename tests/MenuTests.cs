// Jobs 1-3: the main menu at start, the way through the menus, and what each difficulty costs.
using System.Linq;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.UI;
using Xunit;

namespace Darts.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// After boot the main menu is the current full window, and it shows the starting gold with
        /// a thousands separator.
        /// </summary>
        [Fact]
        public void MainMenuOpensWithTheStartingGold()
        {
            Game.Boot();
            Assert.IsType<MainUIScene>(UIManager.Instance.CurFullWindow);
            Assert.Contains("MainUIScene (interactable)", Game.Screen());
            Assert.Equal("1,000", Game.Text("coinText"));
        }

        /// <summary>
        /// Goes forward through the mode and difficulty choices and back again; each step leaves
        /// exactly one window taking taps.
        /// </summary>
        [Fact]
        public void ModeChoiceAndDifficultyOpenAndCloseThroughTheWindowStack()
        {
            Game.Boot();
            Game.Run("click MainUIScene.StartGame", "wait 1");
            AssertOnlyWindow<LevelChooseUIScene>();
            Game.Run("click LevelChooseUIScene.ChooseCriket", "wait 1");
            AssertOnlyWindow<DifficultyChooseUIScene>();
            Game.Run("click DifficultyChooseUIScene.Back", "wait 1");
            AssertOnlyWindow<LevelChooseUIScene>();
            Game.Run("click LevelChooseUIScene.Back", "wait 1");
            AssertOnlyWindow<MainUIScene>();
            // After going back, LastFullWindow still holds the level-choice window that was left,
            // while the main menu is the current one.
            Assert.IsType<LevelChooseUIScene>(UIManager.Instance.LastFullWindow);
        }

        /// <summary>
        /// The gold left out of the starting 1,000 gives each price: easy costs nothing, normal
        /// costs 200 and hard costs 500.
        /// </summary>
        [Theory]
        [InlineData("ChooseEasy", BattleBase.EDifficulty.Easy, 1000)]
        [InlineData("ChooseNormal", BattleBase.EDifficulty.Normal, 800)]
        [InlineData("ChooseHard", BattleBase.EDifficulty.Hard, 500)]
        public void DifficultyTakesItsGoldAndStartsTheBattle(string button, BattleBase.EDifficulty difficulty, int goldLeft)
        {
            OpenDifficulty();
            Game.Run("click DifficultyChooseUIScene." + button, "wait 1");
            Assert.Equal(difficulty, Game.Battle.Difficulty);
            Assert.Equal(goldLeft, Game.Frame.playerProfile.Gold);
        }

        [Theory]
        [InlineData("ChooseNormal")]
        [InlineData("ChooseHard")]
        public void DifficultyRefusesWhenTheGoldIsShort(string button)
        {
            OpenDifficulty();
            // Spending 900 leaves 100 gold, which is less than the 200 for normal or the 500 for
            // hard.
            Game.Frame.playerProfile.ConsumeGold(900);
            Game.Run("click DifficultyChooseUIScene." + button, "wait 1");
            Assert.Equal("You don't have enough coins.", Game.Text("messageText"));
            // The refusal spends nothing and starts no battle, and the difficulty window stays the
            // only one taking taps.
            Assert.Equal(100, Game.Frame.playerProfile.Gold);
            Assert.Null(Game.Battle);
            AssertOnlyWindow<DifficultyChooseUIScene>();
        }

        static void OpenDifficulty()
        {
            Game.Boot();
            Game.Run("click MainUIScene.StartGame", "wait 1", "click LevelChooseUIScene.ChooseBattle301", "wait 1");
        }

        /// <summary>That window is the current full-cover one and the only window on screen, taking taps.</summary>
        static void AssertOnlyWindow<T>() where T : UIWindow
        {
            Assert.IsType<T>(UIManager.Instance.CurFullWindow);
            // Screen lines that end in "interactable)" are the windows taking taps; the list must
            // hold only this window's line.
            Assert.Equal(new[] { typeof(T).Name + " (interactable)" }, Game.Screen().Where(l => l.EndsWith("interactable)")));
        }
    }
}
