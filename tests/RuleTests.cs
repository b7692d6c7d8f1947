// The rules the modes rest on: the board's zones, checkouts, cricket, count-up's tie, the window
// stack and the computer's aim.
using System.Collections.Generic;
using System.Linq;
using RALTADEX.Common.Signal;
using RALTADEX.Common.UI;
using RALTADEX.Darts.Common;
using RALTADEX.Darts.GameLogic;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.GameLogic.UI;
using RALTADEX.Darts.Utility;
using UnityEngine;
using Xunit;

namespace Darts.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Reads the board through the running battle, so it is only valid after StartBattle.
        /// </summary>
        static DartTarget Board { get { return Game.Battle.GetComponent<GenerateBattleControl>().dartTarget; } }

        /// <summary>A point on the board at that radius, turned clockwise (as the player sees it) from the top.</summary>
        static Vector3 OnBoard(float degrees, float radius)
        {
            // The board's up direction is turned about its forward axis by the angle and scaled by
            // the radius in metres; for example, 18 degrees at 0.05 lands 5 cm out in the sector
            // whose number is DARTS_TARGET[1].
            return Board.DartTrans.position + Quaternion.AngleAxis(degrees, Board.DartTrans.forward) * Board.ShootUpDirection * radius;
        }

        /// <summary>
        /// Reads the battle's private character field by name, "player" or "npc".
        /// </summary>
        static CharacterBase Side(string name) { return Game.Get<CharacterBase>(Game.Battle, name); }

        [Fact]
        public void BoardScoresEachRingOfEachSectorTheBullAndAMiss()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Practice);
            // The battle leaves the board's signal, so that only this test's handler takes the landings.
            Game.Battle.LeavelBattle();
            // last takes each landing from the signal, and land returns it straight after the
            // board call, so the test relies on the signal being raised during OnDartShootBoard
            // itself.
            ShootResult last = default(ShootResult);
            funsig<ShootResult> take = r => last = r;
            SignalMgr.instance.Subscribe(GAME_EVT.ON_DART_SHOOT_TARGET, take);
            System.Func<float, float, ShootResult> land = (degrees, radius) =>
            {
                Board.OnDartShootBoard(OnBoard(degrees, radius), null);
                return last;
            };

            // Each ring just inside its wires (the board's radii: 6.35, 15.9, 95.7, 103.7, 158.9 and 166.9 mm).
            Assert.Equal(50, land(40f, 0.0061f).FinalScore());
            Assert.Equal(ETargetZone.DoubleBull, last.zone);
            Assert.Equal(25, land(200f, 0.0066f).FinalScore());
            Assert.Equal(ETargetZone.SingleBull, last.zone);
            // 0.0157 is still just inside the 15.9 mm wire, so it is still the single bull.
            Assert.Equal(25, land(300f, 0.0157f).FinalScore());
            // 0.1671 is past the 166.9 mm outer wire of the double ring, so it scores 0 as a miss.
            Assert.Equal(0, land(0f, 0.1671f).FinalScore());
            Assert.Equal(ETargetZone.Miss, last.zone);
            // Each tuple is a radius just inside one side of a wire, the zone it must give and the
            // multiplier; for example, 0.0959 is just past 95.7 mm, so it is treble and scores 3 ×
            // the sector's number.
            var rings = new[] { (0.0161f, ETargetZone.InnerZone, 1), (0.0955f, ETargetZone.InnerZone, 1), (0.0959f, ETargetZone.TrippleZone, 3),
                (0.1035f, ETargetZone.TrippleZone, 3), (0.1039f, ETargetZone.OutterZone, 1), (0.1587f, ETargetZone.OutterZone, 1),
                (0.1591f, ETargetZone.DoubleZone, 2), (0.1667f, ETargetZone.DoubleZone, 2) };
            // Sector i is centred at 18 × i degrees, and DARTS_TARGET[i] is its number, with the
            // sectors going clockwise from the top.
            for (int i = 0; i < 20; i++)
            {
                foreach (var (radius, zone, times) in rings)
                {
                    Assert.Equal(times * GameConstDefine.DARTS_TARGET[i], land(18f * i, radius).FinalScore());
                    Assert.Equal(zone, last.zone);
                }
                // Sector edges, 9 degrees either side of the sector's middle.
                Assert.Equal(GameConstDefine.DARTS_TARGET[i], land(18f * i + 8.8f, 0.05f).score);
                Assert.Equal(GameConstDefine.DARTS_TARGET[(i + 1) % 20], land(18f * i + 9.2f, 0.05f).score);
            }
            // Removing the handler keeps it from catching landings after this test ends.
            SignalMgr.instance.Unsubscribe(GAME_EVT.ON_DART_SHOOT_TARGET, take);
        }

        [Fact]
        public void SectorSeamsGoClockwiseOnTheRightAndToTheUpperSectorOnTheLeft()
        {
            // The flag picks the side of the board; on the true side an angle on a seam belongs to
            // the clockwise sector, so 8.99 gives 20 and 9 gives 1.
            Assert.Equal(20, GameUtil.GetDartTargetZone(true, 8.99f));
            Assert.Equal(1, GameUtil.GetDartTargetZone(true, 9f));
            Assert.Equal(18, GameUtil.GetDartTargetZone(true, 27f));
            Assert.Equal(3, GameUtil.GetDartTargetZone(true, 171f));
            // On the false side a seam goes to the upper sector: 9 still gives 20, and 9.05 gives
            // 5; likewise 27 gives 5 and 27.05 gives 12.
            Assert.Equal(20, GameUtil.GetDartTargetZone(false, 9f));
            Assert.Equal(5, GameUtil.GetDartTargetZone(false, 9.05f));
            Assert.Equal(5, GameUtil.GetDartTargetZone(false, 27f));
            Assert.Equal(12, GameUtil.GetDartTargetZone(false, 27.05f));
            Assert.Equal(19, GameUtil.GetDartTargetZone(false, 171f));
            // 180 on the false side is the bottom of the board and gives 3, the same sector that
            // 171 gives on the true side.
            Assert.Equal(3, GameUtil.GetDartTargetZone(false, 180f));
        }

        [Fact]
        public void ALandingOnARingsWireIsMovedOffIt()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Practice);
            // Any dart will do, because ErrorAdjustShootPosition is called directly with the board
            // passed in.
            Dart dart = Engine.FindAll<Dart>().First();
            // errorAdjustDist is both the band around a wire that counts as touching it and the
            // distance a landing is moved to.
            float adjust = Game.Frame.gameConfiguration.errorAdjustDist;
            float[] wires = { Board.InnerCircleRadius, Board.OutterCircleRadius, Board.TrippleZoneInnerRadius,
                Board.TrippleZoneOutterRaidus, Board.DoubleZoneInnerRadius, Board.DoubleZoneOutterRadius };
            foreach (float wire in wires)
            {
                foreach (float off in new[] { -0.9f * adjust, -0.2f * adjust, 0.2f * adjust, 0.9f * adjust })
                {
                    Vector3 moved = (Vector3)Game.Call(dart, "ErrorAdjustShootPosition", OnBoard(33f, wire + off), Board);
                    // A landing inside the band ends exactly one adjust distance off the wire on
                    // its own side, so wire + 0.2 × adjust becomes wire + adjust; checking
                    // magnitude against the radius assumes the board's centre is at the origin.
                    Assert.Equal(wire + (off > 0f ? adjust : -adjust), moved.magnitude, 5);
                    // The move is along the radius only, so the landing keeps its 33-degree
                    // direction.
                    Assert.Equal(0f, Vector3.Distance(OnBoard(33f, 1f), moved.normalized), 4);
                }
            }
            Vector3 clear = OnBoard(33f, 0.05f);
            // 0.05 is far from every wire, so the position comes back unchanged.
            Assert.Equal(clear, (Vector3)Game.Call(dart, "ErrorAdjustShootPosition", clear, Board));
        }

        /// <summary>The checkout that 301 finds for this score with this many darts thrown, or null when it finds none.</summary>
        static string Checkout(int score, int thrown)
        {
            CharacterBase player = Side("player");
            // The round is reset first so that the dart count starts from zero before the darts
            // already thrown are added.
            player.ResetRoundScore();
            // Each increment counts one dart already thrown this round, which leaves fewer darts
            // for the checkout.
            for (int i = 0; i < thrown; i++) player.IncrementShootIndex();
            player.CurrentScore = score;
            // A fresh array ensures that a route from an earlier call cannot be read back as this
            // one's.
            Game.Set(Game.Battle, "playerRemainZone", new TargetZone[3]);
            // SetCharacterRemainScore returns false when no route fits the score and the darts
            // left, and that becomes null here.
            if (!(bool)Game.Call(Game.Battle, "SetCharacterRemainScore", player)) return null;
            TargetZone[] route = Game.Get<TargetZone[]>(Game.Battle, "playerRemainZone");
            // Slots still on the All ring are unused; each other slot becomes the letter that its
            // ring's enum value picks from "-SDT" plus the number, so a double 20 becomes D20.
            return string.Join(" ", route.Where(z => z.timesZone != ETimesZone.All).Select(z => "-SDT"[(int)z.timesZone] + ((int)z.scoreZone).ToString()));
        }

        [Fact]
        public void CheckoutsTakeOneTwoOrThreeDartsEndOnADoubleAndStopAbove170()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Battle_301);
            Assert.Equal("D20", Checkout(40, 0));
            // With two darts thrown only one is left, and 50 can then only be the inner bull.
            Assert.Equal("D25", Checkout(50, 2));   // the inner bull
            // 60 in one dart cannot end on a double, since the highest double is the bull's 50.
            Assert.Null(Checkout(60, 2));
            for (int n = 0; n < 10; n++)
            {
                // 100 with two darts has more than one route, so it is asked ten times and either
                // known route is accepted.
                Assert.Contains(Checkout(100, 1), new[] { "T20 D20", "D25 D25" });
            }
            // 170 is the highest checkout that is found, T20 T20 D25 (60 + 60 + 50); 169 and 171
            // give none.
            Assert.Equal("T20 T20 D25", Checkout(170, 0));
            Assert.Null(Checkout(169, 0));
            Assert.Null(Checkout(171, 0));
            // With two darts left the most a route ending on a double can reach is 60 + 50 = 110,
            // so 111 has none.
            Assert.Null(Checkout(111, 1));
        }

        [Fact]
        public void A301HintLightsTheNextDartsCheckoutAfterAThrow()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Battle_301);
            // These are the names of the ring highlight images, and lit returns the active ones,
            // which together form the hint.
            string[] rings = { "SingleZone", "DoubleZone", "TrippleZone", "SingleBullseye", "Bullseye", "All" };
            System.Func<UnityEngine.UI.Image[]> lit = () => Engine.FindAll<UnityEngine.UI.Image>()
                .Where(i => i.gameObject.activeInHierarchy && rings.Contains(i.name)).ToArray();
            // 92 less a treble 20 leaves 32, which the next dart can check out on D16.
            Side("player").CurrentScore = 92;
            Game.ThrowAt(20, ETimesZone.Tripple);
            UnityEngine.UI.Image d16 = Assert.Single(lit());
            Assert.Equal("DoubleZone", d16.name);
            // The lit double's rotation turns the board's up direction onto sector 16's centre, 18
            // degrees times its sector index.
            Assert.Equal(0f, Vector3.Distance(OnBoard(18f * GameUtil.GetTargetScoreZoneIndex(16), 1f), d16.transform.rotation * Board.ShootUpDirection), 3);
            Game.ThrowAt(5, ETimesZone.Single);   // 27 left, one dart: no checkout
            Assert.Empty(lit());
        }

        static Dictionary<int, BattleCricket.ELockSign> Marks(string side)
        {
            // Reads the battle's private mark dictionary for the given side, keyed by board number
            // with 25 for the bull.
            return Game.Get<Dictionary<int, BattleCricket.ELockSign>>(Game.Battle, side + "ScoreLockSignDict");
        }

        [Fact]
        public void CricketScoresTheMarksBeyondClosingWhileTheRivalIsOpen()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Criket);
            // Setting DoubleLock starts 18 one mark short of closed, so the treble's two extra
            // marks score 2 × 18 = 36 while the computer still has 18 open.
            Marks("player")[18] = BattleCricket.ELockSign.DoubleLock;
            Game.ThrowAt(18, ETimesZone.Tripple);   // one mark closes 18, two score
            Assert.Equal("36", Game.Text("playerScoreTxt"));
            Marks("player")[25] = BattleCricket.ELockSign.DoubleLock;
            // 36 + 25 = 61.
            Game.ThrowAt(25, ETimesZone.Double);    // one mark closes the bull, one scores 25
            Assert.Equal("61", Game.Text("playerScoreTxt"));
            // 61 + 50 = 111.
            Game.ThrowAt(25, ETimesZone.Double);    // on a closed bull the inner bull's full 50
            Assert.Equal("111", Game.Text("playerScoreTxt"));
            // Waiting through the computer's turn lets the next throw start a fresh round of
            // darts.
            Game.WaitForPlayerTurn();
            // Unlock stands for a closed number here, so setting it on both sides leaves 17 closed
            // for both.
            Marks("player")[17] = Marks("npc")[17] = BattleCricket.ELockSign.Unlock;
            Game.ThrowAt(17, ETimesZone.Tripple);   // closed by both: nothing
            Assert.Equal("111", Game.Text("playerScoreTxt"));
        }

        [Fact]
        public void CricketIsWonByClosingAllWhenLevelOrAheadAndLostToARivalWhoHas()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Criket);
            // The player has every number closed except 20, which is one mark short, while the
            // computer leads by 100 to 0.
            foreach (int n in new[] { 15, 16, 17, 18, 19, 25 }) Marks("player")[n] = BattleCricket.ELockSign.Unlock;
            Marks("player")[20] = BattleCricket.ELockSign.DoubleLock;
            Side("npc").CurrentScore = 100;
            Game.ThrowAt(20, ETimesZone.Single);    // all closed, but behind: play goes on
            Game.ThrowAt(20, ETimesZone.Tripple);
            // After the treble the score is 60 to 100, so the player, though closed out, is still
            // behind and play goes on.
            Assert.False(Game.Get<bool>(Game.Battle, "isBattleOver"));
            Game.ThrowAt(20, ETimesZone.Tripple);   // 120 to 100
            Assert.True(Game.Battle.PlayerWin);
            Assert.True(Game.Get<bool>(Game.Battle, "isBattleOver"));

            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.Criket);
            // The test sets both the computer's marks and its npcUnlockAll flag, and the scores
            // stay level at 0 to 0.
            foreach (int n in Marks("npc").Keys.ToArray()) Marks("npc")[n] = BattleCricket.ELockSign.Unlock;
            Game.Set(Game.Battle, "npcUnlockAll", true);
            Game.ThrowAt(19, ETimesZone.Single);    // the computer has closed all and is level
            Assert.True(Game.Get<bool>(Game.Battle, "isBattleOver"));
            Assert.False(Game.Battle.PlayerWin);
        }

        static TargetZone Zone(int number, ETimesZone ring)
        {
            // The number is cast straight to EScoreZone, so this relies on each enum value being
            // the board number, with 25 for the bull.
            return new TargetZone { scoreZone = (EScoreZone)number, timesZone = ring };
        }

        /// <summary>A computer that always hits what it aims at, with this detect chance and these tiers.</summary>
        static AIDetectTargetZone Computer(float detectChance, params (float, TargetZone)[] tiers)
        {
            AIDetectTargetZone ai = ScriptableObject.CreateInstance<AIDetectTargetZone>();
            Game.Set(ai, "detectTargetChance", detectChance);
            Game.Set(ai, "shootAccuracy", 100f);
            foreach (var (least, zone) in tiers)
            {
                // Each tier pairs the least detect value needed to use it with a single zone to
                // aim at.
                ai.availiableZoneList.Add(new AIDetectTargetZone.AIAvailableDetectZone { detectInterlligence = least, detectZoneList = { zone } });
            }
            return ai;
        }

        [Fact]
        public void CountUpTiedAfterTheEighthRoundIsThePlayersWin()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            // A computer with full chance and one tier aims at treble 20 on every dart.
            Game.Set(Game.Battle, "aiConfig", Computer(100f, (0f, Zone(20, ETimesZone.Tripple))));
            // Setting round 8 makes this the last round; three treble 20s give the player 180, and
            // the computer answers with 180.
            Game.Set(Game.Battle, "curRound", 8);
            for (int i = 0; i < 3; i++) Game.ThrowAt(20, ETimesZone.Tripple);
            Assert.True(Game.WaitUntil(() => Game.IsOpen(UIManager.EUISceneEnum.ResultUIScene), 20f));
            Assert.Equal(180, Side("npc").CurrentScore);
            Assert.Equal(180, Side("player").CurrentScore);
            Assert.Equal(new[] { "finalScoreTxt: 180", "finalScoreTxt: 180" }, Game.Screen().Where(l => l.StartsWith("finalScoreTxt")));
            // Level after the last round counts as the player's win.
            Assert.True(Game.Battle.PlayerWin);
        }

        [Fact]
        public void TheComputerAimsAtTheHighestDetectTierItsChanceReaches()
        {
            Game.Boot();
            Game.StartBattle(GameFrame.EGameMode.CountUp);
            // The tiers are listed out of order, so the choice cannot come from list position;
            // with chance 50 the highest threshold at or below it is 40, a double 3, which scores
            // 6 per dart.
            AIDetectTargetZone ai = Computer(50f, (80f, Zone(20, ETimesZone.Tripple)), (0f, Zone(1, ETimesZone.Single)), (40f, Zone(3, ETimesZone.Double)));
            Game.Set(Game.Battle, "aiConfig", ai);
            for (int i = 0; i < 3; i++) Game.ThrowMiss();
            Game.WaitForPlayerTurn();
            Assert.Equal(3 * 6, Side("npc").CurrentScore);   // the 40 tier
            // At 90 the chance passes the 80 tier, treble 20, so 60 per dart brings the total to
            // 18 + 180.
            Game.Set(ai, "detectTargetChance", 90f);
            for (int i = 0; i < 3; i++) Game.ThrowMiss();
            Game.WaitForPlayerTurn();
            Assert.Equal(18 + 3 * 60, Side("npc").CurrentScore);   // above every tier: the 80 tier
        }

        static string[] Windows()
        {
            // Screen lists each window as "(interactable)" or "(not interactable)", and both end
            // with this suffix.
            return Game.Screen().Where(line => line.EndsWith("interactable)")).ToArray();
        }

        [Fact]
        public void AFullCoverWindowShownAgainComesToTheTopAndTheOthersKeepTheirOrder()
        {
            Game.Boot();
            Game.Run("click MainUIScene.StartGame", "wait 1", "click LevelChooseUIScene.ChooseBattle301", "wait 1");
            Assert.Equal(new[] { "DifficultyChooseUIScene (interactable)" }, Windows());
            // Showing the main window again moves it above the difficulty window rather than
            // adding a second copy.
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.MainUIScene);
            Game.Run("wait 1");
            Assert.Equal(new[] { "MainUIScene (interactable)" }, Windows());
            // Closing it uncovers the difficulty window, with level choose still below it in the
            // same order.
            UIManager.Instance.CloseCurrentFullCoverWindow();
            Game.Run("wait 1");
            Assert.Equal(new[] { "DifficultyChooseUIScene (interactable)" }, Windows());
            Game.Run("click DifficultyChooseUIScene.Back", "wait 1");
            Assert.Equal(new[] { "LevelChooseUIScene (interactable)" }, Windows());
            Game.Run("click LevelChooseUIScene.Back", "wait 1");
            // The main window was closed above, so backing out of level choose leaves no window
            // that takes input.
            Assert.Empty(Windows());
            UIManager.Instance.CloseUIWindow(UIManager.EUISceneEnum.MainUIScene);
        }

        [Fact]
        public void APopUpStopsTheWindowUnderItUntilItCloses()
        {
            Game.Boot();
            Game.Run("click MainUIScene.OnClickCoin", "wait 1");
            Assert.Contains("MainUIScene (not interactable)", Windows());
            Assert.Contains("CoinShopUIScene (interactable)", Windows());
            // A click on the covered window is refused, so Click returns false.
            Assert.False(Example.Host.Click("MainUIScene.StartGame"));
            Game.Run("click CoinShopUIScene.OnBack", "wait 1");
            Assert.Equal(new[] { "MainUIScene (interactable)" }, Windows());
            // With the coin shop closed the same click goes through.
            Assert.True(Example.Host.Click("MainUIScene.StartGame"));
        }
    }
}
