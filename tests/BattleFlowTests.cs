// Jobs 4, 5, 11 and 12: a battle's start, a throw, the computer's turn, and pause.
using System.Linq;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.GameLogic.UI;
using UnityEngine;
using Xunit;
using UScene = UnityEngine.SceneManagement.SceneManager;

namespace Darts.Tests
{
    public class BattleFlowTests
    {
        const UIManager.EUISceneEnum Loading = UIManager.EUISceneEnum.LoadingUIScene;
        const UIManager.EUISceneEnum Pause = UIManager.EUISceneEnum.PauseUIScene;

        /// <summary>
        /// Walks the menus to an easy count-up battle, with the easy button clicked twice and no
        /// wait between the clicks, and checks that only one battle comes of it.
        /// </summary>
        [Fact]
        public void BattleLoadsBehindTheLoadingWindowAndTakesThrowsAfterTheOpening()
        {
            Game.Boot();
            // A double tap: one scene and one battle.
            Game.Run("click MainUIScene.StartGame", "wait 1", "click LevelChooseUIScene.ChooseCountup", "wait 1",
                "click DifficultyChooseUIScene.ChooseEasy", "click DifficultyChooseUIScene.ChooseEasy");
            // The battle has to appear within 2 seconds, which is 120 frames at the 60 a second
            // that WaitUntil runs.
            Assert.True(Game.WaitUntil(() => Game.Battle != null, 2f));
            // Exactly one BattleBase exists in the world, so the second easy click started no
            // second battle.
            Assert.Single(Engine.FindAll<BattleBase>());

            BattleCountUp battle = Assert.IsType<BattleCountUp>(Game.Battle);
            Assert.NotNull(battle.GetComponent<GenerateBattleControl>());
            Assert.True(UScene.GetSceneByName("BattleScene_new").isLoaded);
            // The loading window came over the menus and is hidden once the battle runs, staying in the stack.
            Assert.IsType<LoadingUIScene>(UIManager.Instance.CurFullWindow);
            // IsOpen looks at activeInHierarchy, so the loading window counts as closed while it
            // is still the current full window.
            Assert.False(Game.IsOpen(Loading));

            // This throw lands while the opening still runs: the hit handler never logs its entry,
            // and the later first shot of 60 shows that this throw scored nothing.
            Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.False(Game.Printed("Enter OnDartShootTarget"));
            Game.Run("wait 2");
            Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.Equal("60", Game.Text("firstShotTxt"));
            // Leaving through GameFrame has to destroy the battle's UI controller, so none is left
            // in the world.
            Game.Frame.ExitBattle();
            Assert.Empty(Engine.FindAll<GenerateBattleControl>());
        }

        /// <summary>
        /// A zero-length tap over 0.05 s and a 40-pixel swipe over 0.1 s throw nothing. The
        /// first-shot text is not shown at all after them, so Text gives null.
        /// </summary>
        [Fact]
        public void SwipeThrowsAndScoresButATapOrShortSwipeDoesNot()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            Game.Run("swipe 540 300 540 300 0.05", "swipe 540 300 540 340 0.1", "wait 1");
            Assert.Null(Game.Text("firstShotTxt"));
            // A real swipe at treble 20 then scores 60, which is both the first dart and the round
            // total so far.
            Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.Equal("60", Game.Text("firstShotTxt"));
            Assert.Equal("60", Game.Text("finalScoreTxt"));
        }

        /// <summary>
        /// Three darts that miss the board still end the player's turn: CurPlayer turns to AI
        /// within 5 seconds and back within 15.
        /// </summary>
        [Fact]
        public void ComputerThrowsThreeDartsThenTheTurnPassesBack()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            for (int i = 0; i < 3; i++) Game.ThrowMiss();
            Assert.True(Game.WaitUntil(() => Game.Battle.CurPlayer == EPlayer.AI, 5f));
            Assert.True(Game.WaitUntil(() => Game.Battle.CurPlayer == EPlayer.Player, 15f));
            // Each of the computer's three darts logs its aim once, so the count is exactly three.
            Assert.Equal(3, Game.Log.Count(l => l.Contains("NPC shoot position")));
            // The round counter moves on only after both sides have thrown, so it now reads 2.
            Assert.Equal("2", Game.Text("roundTxt"));
            Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.Equal("60", Game.Text("firstShotTxt"));
        }

        [Fact]
        public void PauseResumesTheBattle()
        {
            // Starts with one treble 20 scored and the pause window open and taking taps.
            PauseAfterOneThrow();
            // The pop-up window takes the swipe: no dart is thrown under it.
            Game.Run("swipe 540 300 540 1000 0.3", "wait 1");
            // The log shows that the host turned the swipe away because the pause window was open.
            Assert.True(Game.Printed("swipe: refused, PauseUIScene is open"));
            Game.Run("click PauseUIScene.Resume", "wait 1");
            Assert.False(Game.Battle.Paused);
            Assert.False(Game.IsOpen(Pause));
            // A treble 20 after resuming brings the total to 120: the 60 from before the pause was
            // kept, and the refused swipe added nothing.
            Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.Equal("120", Game.Text("finalScoreTxt"));
        }

        [Fact]
        public void PauseNewGameStartsOverAndTheDartInTheAirFliesNoMore()
        {
            Game.Boot();
            BattleBase battle = Game.StartBattle(GameFrame.EGameMode.CountUp);
            // Kept to check at the end that pausing and starting over leave the physics step as it
            // was.
            float physicsStep = Time.fixedDeltaTime;
            // Paused and started over while the first dart, a treble 20, is still in the air.
            Game.Run("swipe 540 300 540 1000 0.3", "click GenerateBattleControl.OnPause", "wait 0.2", "click PauseUIScene.NewGame", "wait 1");
            // New game restarts the battle in place; the battle object is not replaced.
            Assert.Same(battle, Game.Battle);
            Assert.False(battle.Paused);
            Assert.False(Game.IsOpen(Pause));
            // No first shot is shown, so the dart thrown before the pause neither scored nor
            // outlived the restart.
            Assert.Null(Game.Text("firstShotTxt"));
            for (int i = 0; i < 3; i++) Game.ThrowAt(20, ETimesZone.Single);
            Assert.Equal(new[] { "20", "20", "20", "60" },
                new[] { Game.Text("firstShotTxt"), Game.Text("secondShotTxt"), Game.Text("thirdShotTxt"), Game.Text("finalScoreTxt") });
            Assert.True(Game.WaitUntil(() => battle.CurPlayer == EPlayer.AI, 5f));
            // Only the three new darts logged a result; the dart dropped by the restart logged
            // none.
            Assert.Equal(3, Game.Log.Count(l => l.Contains("Shoot result")));
            Assert.Equal(physicsStep, Time.fixedDeltaTime);
        }

        [Fact]
        public void PauseExitLeavesTheBattleForTheMainMenu()
        {
            PauseAfterOneThrow();
            // Exit clears the current battle, unloads the battle scene and puts the main menu back
            // as the full window taking taps.
            Game.Run("click PauseUIScene.Exit", "wait 1");
            Assert.Null(Game.Battle);
            Assert.False(UScene.GetSceneByName("BattleScene_new").isLoaded);
            Assert.IsType<MainUIScene>(UIManager.Instance.CurFullWindow);
            Assert.Contains("MainUIScene (interactable)", Game.Screen());
        }

        /// <summary>
        /// Shared start for the pause tests: a count-up battle, one treble 20, then the battle UI's
        /// pause button and a one-second wait.
        /// </summary>
        static BattleBase PauseAfterOneThrow()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            Game.ThrowAt(20, ETimesZone.Tripple);
            Game.Run("click GenerateBattleControl.OnPause", "wait 1");
            Assert.True(Game.Battle.Paused);
            Assert.Contains("PauseUIScene (interactable)", Game.Screen());
            return Game.Battle;
        }
    }
}
