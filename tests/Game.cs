// Test helper: boots the game with the example's host and drives it with its commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.Utility;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Darts.Tests
{
    public static class Game
    {
        /// <summary>Every line the game printed since the last boot.</summary>
        public static readonly List<string> Log = new List<string>();
        public static string Prefs;

        /// <summary>Starts the game on a new PlayerPrefs file, or on the last one to test a restart.</summary>
        public static void Boot(bool keepPrefs = false)
        {
            if (!keepPrefs || Prefs == null)
            {
                Prefs = Path.Combine(Path.GetTempPath(), "darts-test-" + Guid.NewGuid().ToString("N") + ".txt");
            }
            LeaveBattle();
            Host.Boot(Prefs, Log.Add);
            UnityEngine.Random.InitState(7);
            Host.Wait(1f);
        }

        /// <summary>Starts the trajectory rig in place of the game.</summary>
        public static void BootShootTest()
        {
            LeaveBattle();
            Host.BootShootTest(Log.Add);
        }

        /// <summary>
        /// A battle left running by the last test leaves the game first: its handler of the board's
        /// signal would otherwise outlive it in the static SignalMgr.
        /// </summary>
        static void LeaveBattle()
        {
            if (GameFrame.Instance != null && GameFrame.Instance.CurrentBattle != null)
            {
                GameFrame.Instance.ExitBattle();
            }
            Log.Clear();
        }

        public static void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                Host.Run(command);
            }
        }

        public static bool Printed(string text)
        {
            return Log.Any(line => line.Contains(text));
        }

        /// <summary>What the `show` command prints: the open windows and every visible text.</summary>
        public static List<string> Screen()
        {
            return Host.Show();
        }

        public static bool Shows(string line)
        {
            return Screen().Contains(line);
        }

        /// <summary>The text of the first shown Text of that name (the player's score panel comes before the computer's), or null.</summary>
        public static string Text(string name)
        {
            string line = Screen().FirstOrDefault(l => l.StartsWith(name + ": "));
            return line == null ? null : line.Substring(name.Length + 2);
        }

        /// <summary>Whether that UI scene's window is loaded and on screen.</summary>
        public static bool IsOpen(UIManager.EUISceneEnum scene)
        {
            UIWindow window = UIManager.Instance.GetWindow(scene);
            return window != null && window.gameObject.activeInHierarchy;
        }

        /// <summary>Runs frames until the condition holds; false if it still does not after that many seconds.</summary>
        public static bool WaitUntil(Func<bool> condition, float seconds)
        {
            for (int frames = (int)(seconds * 60f); !condition(); frames--)
            {
                if (frames <= 0) return false;
                Host.Frames(1);
            }
            return true;
        }

        /// <summary>
        /// Plays a started count-up game to its end: in each of the eight rounds three throws, then
        /// the computer's turn; returns once the result (or rating) window has entered.
        /// </summary>
        public static void PlayCountUp(Action throwDart)
        {
            Func<bool> over = () => IsOpen(UIManager.EUISceneEnum.ResultUIScene) || IsOpen(UIManager.EUISceneEnum.CommentUIScene);
            for (int round = 1; round <= 8; round++)
            {
                for (int i = 0; i < 3; i++) throwDart();
                WaitUntil(() => Battle.CurPlayer == EPlayer.AI, 10f);
                WaitUntil(() => Battle.CurPlayer == EPlayer.Player || over(), 30f);
            }
            Host.Wait(1f);
        }

        public static GameFrame Frame { get { return GameFrame.Instance; } }

        public static BattleBase Battle { get { return GameFrame.Instance.CurrentBattle; } }

        /// <summary>
        /// Picks the mode and difficulty as the menus do, loads the battle and waits out the opening
        /// until the player may throw.
        /// </summary>
        public static BattleBase StartBattle(GameFrame.EGameMode mode, BattleBase.EDifficulty difficulty = BattleBase.EDifficulty.Easy)
        {
            Frame.SetGameMode(mode);
            Frame.SetDifficulty(difficulty);
            Frame.LoadBattle();
            Host.Wait(4f);
            return Battle;
        }

        /// <summary>The reference swipe (540,300 → 540,900 in 0.3 s) lands this far above the board's centre.</summary>
        const float ReferenceLandingY = 0.0021f;
        /// <summary>The player's orthographic camera shows one metre over the screen's 1920 pixels.</summary>
        const float PixelsPerMetre = 1920f;

        /// <summary>
        /// Throws by a swipe that lands at (x, y) on the board as the player sees it (metres, x to
        /// the right, y up from the centre), then waits until it has landed.
        /// </summary>
        public static void ThrowAt(float x, float y)
        {
            float dx = x * PixelsPerMetre;
            float dy = (y - ReferenceLandingY) * PixelsPerMetre;
            Host.Swipe(540f + dx, 300f + dy, 540f + dx, 900f + dy, 0.3f);
            Host.Wait(1f);
        }

        /// <summary>Throws at the middle of a number's ring: Single (inner single), Double or Tripple; 25 is the bull.</summary>
        public static void ThrowAt(int number, ETimesZone ring)
        {
            if (number == 25)
            {
                ThrowAt(0f, ring == ETimesZone.Double ? 0f : 0.011f);
                return;
            }
            float radius = ring == ETimesZone.Double ? 0.1629f : ring == ETimesZone.Tripple ? 0.0997f : 0.0558f;
            float angle = 18f * GameUtil.GetTargetScoreZoneIndex(number) * Mathf.Deg2Rad;
            ThrowAt(radius * Mathf.Sin(angle), radius * Mathf.Cos(angle));
        }

        /// <summary>A throw that lands off the board.</summary>
        public static void ThrowMiss()
        {
            ThrowAt(0f, 0.2f);
        }

        /// <summary>Waits out the end of the player's turn and the computer's turn, until the player may throw again.</summary>
        public static void WaitForPlayerTurn()
        {
            WaitUntil(() => Battle.CurPlayer == EPlayer.AI, 10f);
            WaitUntil(() => Battle.CurPlayer == EPlayer.Player, 30f);
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A field of the first commit's code that no public member reaches, looked up through the base classes.</summary>
        public static T Get<T>(object target, string name) { return (T)FieldOf(target, name).GetValue(target); }

        public static void Set(object target, string name, object value) { FieldOf(target, name).SetValue(target, value); }

        static FieldInfo FieldOf(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                if (t.GetField(name, Members) != null) return t.GetField(name, Members);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>Calls a protected or private method of the first commit's code.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                if (t.GetMethod(name, Members) != null) return t.GetMethod(name, Members).Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }
    }
}
