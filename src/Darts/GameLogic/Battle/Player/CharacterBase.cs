/*
 * Tracks one participant's darts within a three-throw round. It loads the player or NPC dart
 * prefab, choosing the low-quality variant when GameFrame's lowScene flag is set. It keeps the
 * score of each of the three throws beside a running CurrentScore that callers set. Callers record
 * a throw at the current index, advance with IncrementShootIndex, and clear with ResetRoundScore
 * before the next round.
 */
using UnityEngine;
using RALTADEX.Common;
using RALTADEX.Darts.GameLogic.Core;

namespace RALTADEX.Darts.GameLogic.Battle.Player
{
    public class CharacterBase
    {
        public EPlayer Character { get; private set; }
        private int[] roundShots = new int[3];
        public int CurrentScore { get; set; }
        public int CurShootIndex { get; private set; }
        public GameObject dartPrefab;

        public CharacterBase(EPlayer player)
        {
            Character = player;
            Initialize();
        }

        void Initialize()
        {
            if (Character == EPlayer.Player)
            {
                if (MonoSingleton<GameFrame>.Instance.lowScene)
                    dartPrefab = Resources.Load("Prefab/PlayerDart_low") as GameObject;
                else dartPrefab = Resources.Load("Prefab/PlayerDart") as GameObject;
            }
            else
            {
                if (MonoSingleton<GameFrame>.Instance.lowScene)
                    dartPrefab = Resources.Load("Prefab/NpcDart_low") as GameObject;
                else dartPrefab = Resources.Load("Prefab/NpcDart") as GameObject;
            }
        }

        public void RecordShootResult(int result)
        {
            // Stores at the current index, which must be 0–2, so record a throw before advancing
            // the index or the result lands in the next slot.
            roundShots[CurShootIndex] = result;
        }

        /// <summary>
        /// Returns true once the index reaches 3, meaning all three darts of the round have been
        /// thrown.
        /// </summary>
        public bool IncrementShootIndex()
        {
            ++CurShootIndex;
            if (CurShootIndex >= 3)
            {
                return true;
            }
            return false;
        }

        public void ResetRoundScore()
        {
            for (int i = 0; i < 3; ++i)
                roundShots[i] = 0;
            CurShootIndex = 0;
        }

        public int GetRoundScore(int index)
        {
            if (index < 0 || index >= 3)
            {
                UnityLog.LogError("Index invalid: " + index);
                return 0;
            }
            return roundShots[index];
        }

        public int GetRoundTotalScore()
        {
            return roundShots[0] + roundShots[1] + roundShots[2];
        }

        /// <summary>
        /// True on the third dart (index 2), checked before IncrementShootIndex moves past it.
        /// </summary>
        public bool IsFinalShot()
        {
            return CurShootIndex >= 2;
        }
    }
}
