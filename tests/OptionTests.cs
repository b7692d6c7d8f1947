// Job 16: the options screen's sound and music switches, kept across a restart, and its rule pages.
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic.UI;
using Xunit;

namespace Darts.Tests
{
    public class OptionTests
    {
        static OptionUIScene OpenOptions()
        {
            // The one-second wait lets the options window finish opening before the current full
            // window is read, so callers must already be booted to the main menu.
            Game.Run("click MainUIScene.OptionMenu", "wait 1");
            return Assert.IsType<OptionUIScene>(UIManager.Instance.CurFullWindow);
        }

        [Fact]
        public void SwitchesTurnSoundAndMusicOffAndKeepThemAfterARestart()
        {
            Game.Boot();
            Assert.True(Game.Printed("audio: loop Sounds/Music"));
            OptionUIScene options = OpenOptions();
            // Toggle 0 is the music switch: the test expects flipping it to stop the looping music
            // at once, not at the next scene.
            Game.Run("click ToggleSwitcher.Toggle 0");
            Assert.True(Game.Printed("audio: stop Sounds/Music"));
            Game.Run("click ToggleSwitcher.Toggle 1", "click OptionUIScene.OnBack", "wait 1");
            // Clearing the log makes the next check see only what the Start Game click printed,
            // not the sounds of the earlier clicks.
            Game.Log.Clear();
            Game.Run("click MainUIScene.StartGame");
            Assert.False(Game.Printed("audio: play Sounds/Tap"));

            // This second boot with keepPrefs is the restart; the music not looping afterwards
            // shows the switch was stored, not only held in memory.
            Game.Boot(keepPrefs: true);
            Assert.False(Game.Printed("audio: loop Sounds/Music"));
            // The trip to level choose and back gives clicks that would play the tap sound if
            // sound effects had come back on after the restart.
            Game.Run("click MainUIScene.StartGame", "wait 1", "click LevelChooseUIScene.Back", "wait 1");
            Assert.False(Game.Printed("audio: play Sounds/Tap"));
            options = OpenOptions();
            // Both switches read off, so the reopened screen takes its switch states from the
            // saved settings too.
            Assert.False(options.musicToggle.isOn);
            Assert.False(options.sfxToggle.isOn);
        }

        /// <summary>
        /// Each row names a button on the how-to-play panel and the title that its description page
        /// must show.
        /// </summary>
        [Theory]
        [InlineData("OnHowToThrow", "How to throw")]
        [InlineData("OnX01Rules", "X01 Rules")]
        [InlineData("OnCountupRules", "Count-up Rules")]
        [InlineData("OnCricketRules", "Cricket Rules")]
        [InlineData("OnAroundTheClockRules", "Around the Clock Rules")]
        public void RulePageShowsItsText(string button, string title)
        {
            Game.Boot();
            OptionUIScene options = OpenOptions();
            // Help swaps the options panel for the how-to-play panel, and the two asserts check
            // both sides of that swap.
            Game.Run("click OptionUIScene.OnHelpButton");
            Assert.True(options.howToPlayPanel.activeSelf);
            Assert.False(options.optionPanel.activeSelf);
            Game.Run("click OptionUIScene." + button);
            Assert.True(options.descriptionPanel.activeSelf);
            Assert.Equal(title, Game.Text("descTitleTxt"));
            // Only a non-empty body is required, so the rule wording can change without breaking
            // this test.
            Assert.NotEmpty(Game.Text("descriptionTxt"));
            // Backing out of the description and then the how-to-play panel must bring the options
            // panel back.
            Game.Run("click OptionUIScene.OnDescriptionBack", "click OptionUIScene.OnHowToPlayBack");
            Assert.True(options.optionPanel.activeSelf);
        }
    }
}
