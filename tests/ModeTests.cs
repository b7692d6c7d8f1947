// Jobs 6 to 10: each mode's scoring, played by real throws at the board.
using System.Linq;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.GameLogic.UI;
using UnityEngine;
using Xunit;

namespace Darts.Tests
{
    public class ModeTests
    {
        /// <summary>
        /// The battle's private player field, read by reflection; AroundTheClock sets its score
        /// directly through it.
        /// </summary>
        static CharacterBase Player { get { return Game.Get<CharacterBase>(Game.Battle, "player"); } }

        /// <summary>
        /// Practice shows the round's running total: treble 20 plus single 5 is 65, and a double 1
        /// adds 2 to make 67. After the 3-second wait a new round starts at 0, and the double bull
        /// at the board's centre scores 50.
        /// </summary>
        [Fact]
        public void PracticeShowsTheRoundsTotalAndStartsEachRoundAtZero()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Practice);
            Game.ThrowAt(20, ETimesZone.Tripple);
            Game.ThrowAt(5, ETimesZone.Single);
            Assert.Equal("65", Game.Text("finalScoreTxt"));
            Game.ThrowAt(1, ETimesZone.Double);
            Assert.Equal("67", Game.Text("finalScoreTxt"));
            Game.Run("wait 3");
            Assert.Equal("0", Game.Text("finalScoreTxt"));
            Game.ThrowAt(25, ETimesZone.Double);
            Assert.Equal("50", Game.Text("finalScoreTxt"));
        }

        [Fact]
        public void Battle501StartsAt501AndCountsDown()
        {
            Game.Boot();
            Assert.IsType<Battle501>(Game.StartBattle(GameFrame.EGameMode.Battle_501));
            Assert.Equal("501", Game.Text("finalScoreTxt"));
            // 501 minus a treble 19, which is 57, leaves 444.
            Game.ThrowAt(19, ETimesZone.Tripple);
            Assert.Equal("444", Game.Text("finalScoreTxt"));
        }

        [Fact]
        public void Battle301CountsDownBustsBackToTheRoundsStartAndWinsOnlyOnADouble()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Battle_301);
            // Score trace: 301 minus three treble 20s (180) is 121. The next round scores 60 + 21
            // + 20 = 101 and leaves 20, and a single 10 leaves 10. A second single 10 would reach
            // zero on a single, which busts and restores the 20 the round began with. A double 10
            // then reaches zero on a double and wins.
            for (int i = 0; i < 3; i++) Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.Equal("121", Game.Text("finalScoreTxt"));
            Game.WaitForPlayerTurn();
            Game.ThrowAt(20, ETimesZone.Tripple);
            Game.ThrowAt(7, ETimesZone.Tripple);
            Game.ThrowAt(20, ETimesZone.Single);
            Assert.Equal("20", Game.Text("finalScoreTxt"));
            Game.WaitForPlayerTurn();
            Game.ThrowAt(10, ETimesZone.Single);
            Assert.Equal("10", Game.Text("finalScoreTxt"));
            Game.ThrowAt(10, ETimesZone.Single);   // zero on a single: a bust
            Assert.Equal("20", Game.Text("finalScoreTxt"));
            Assert.False(Game.Battle.PlayerWin);
            Game.WaitForPlayerTurn();
            Game.ThrowAt(10, ETimesZone.Double);
            Assert.True(Game.Battle.PlayerWin);
            Assert.True(Game.WaitUntil(() => Game.IsOpen(UIManager.EUISceneEnum.ResultUIScene), 10f));
        }

        [Fact]
        public void AroundTheClockGoesFromOneToTwentyThenTheBull()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.AroundTheClock);
            Assert.Equal("1", Game.Text("finalScoreTxt"));
            Game.ThrowAt(1, ETimesZone.Single);
            Assert.Equal("2", Game.Text("finalScoreTxt"));
            // Sets the next target straight to 20 through the player's score, skipping the throws
            // at 2 to 19.
            Player.CurrentScore = 20;   // as if 2 to 19 were hit
            // A double 20 counts as a hit on 20, and the target becomes the bull, shown as BULL.
            Game.ThrowAt(20, ETimesZone.Double);
            Assert.Equal("BULL", Game.Text("finalScoreTxt"));
            Assert.False(Game.Battle.PlayerWin);
            // ThrowAt(25, Single) aims at the outer bull, 0.011 m above the centre, and that hit
            // wins.
            Game.ThrowAt(25, ETimesZone.Single);
            Assert.True(Game.Battle.PlayerWin);
            Assert.True(Game.WaitUntil(() => Game.IsOpen(UIManager.EUISceneEnum.ResultUIScene), 10f));
        }

        /// <summary>
        /// Eight rounds of three single 20s make 60 a round and 480 in all; the result window stays
        /// shut until the last round is over.
        /// </summary>
        [Fact]
        public void CountUpAddsUpEightRoundsAndTheHigherTotalWins()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            CharacterBase npc = Game.Get<CharacterBase>(Game.Battle, "npc");
            for (int round = 1; round <= 8; round++)
            {
                Assert.Equal(round.ToString(), Game.Text("roundTxt"));
                for (int i = 0; i < 3; i++) Game.ThrowAt(20, ETimesZone.Single);
                Assert.Equal((60 * round).ToString(), Game.Text("finalScoreTxt"));
                Assert.False(Game.IsOpen(UIManager.EUISceneEnum.ResultUIScene));
                Game.WaitForPlayerTurn();
            }
            Assert.True(Game.WaitUntil(() => Game.IsOpen(UIManager.EUISceneEnum.ResultUIScene), 10f));
            // The winner check below needs the totals to differ, so the computer's total, drawn
            // under the seed set at boot, must not equal 480.
            Assert.NotEqual(480, npc.CurrentScore);
            Assert.Equal(480 > npc.CurrentScore, Game.Battle.PlayerWin);
        }

        [Fact]
        public void CricketMarksCloseANumberExtraMarksScoreAndClosingAllWins()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Criket);
            // The lock control for the player's 20, found by its object name.
            CricketLockControl twenty = Engine.FindAll<CricketLockControl>().Single(c => c.name == "Player_20");
            // The three marks of one treble close the 20: every lock sign image shows and nothing
            // is scored.
            Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.All(twenty.lockSignImgs, img => Assert.True(img.gameObject.activeSelf));
            Assert.Equal("0", Game.Text("playerScoreTxt"));
            // With 20 closed, the next treble's three marks score 3 × 20 = 60.
            Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.Equal("60", Game.Text("playerScoreTxt"));

            // Reads the player's marks by number through reflection and sets 15 to 18 and the bull
            // to Unlock, leaving 19 as the last number before the win; the treble 19 then wins.
            var marks = Game.Get<System.Collections.Generic.Dictionary<int, BattleCricket.ELockSign>>(Game.Battle, "playerScoreLockSignDict");
            foreach (int number in new[] { 15, 16, 17, 18, 25 }) marks[number] = BattleCricket.ELockSign.Unlock;
            Assert.False(Game.Battle.PlayerWin);
            Game.ThrowAt(19, ETimesZone.Tripple);
            Assert.True(Game.Battle.PlayerWin);
            Assert.True(Game.WaitUntil(() => Game.IsOpen(UIManager.EUISceneEnum.ResultUIScene), 10f));
        }
    }
}
