using RALTADEX.Darts.Common;
using UnityEngine;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Common;


namespace RALTADEX.Darts.Utility
{
    public static class GameUtil
    {
        /// <summary>
        /// Get which section of the dartboard dart scored
        /// </summary>
        /// <returns>The dart target zone.</returns>
        public static int GetDartTargetZone(bool right, float angle)
        {
            // The angle is measured from the board's top in degrees, so clamping to 0..180 keeps
            // the index within 0..10 on either side.
            angle = Mathf.Clamp(angle, 0f, 180f);
            int index;
            if (right)
            {
                // Each sector spans 18 degrees centred on its angle, so the +9 offset makes
                // 0..8.99 map to index 0 (20) and 9..26.99 to index 1 (1).
                index = Mathf.FloorToInt((angle + 9f) / 18f);// Use this when Unity's right is same as darts target's right axis
                UnityLog.Log("DartTargetZoneIndex right: " + index + " angle: " + angle);
            }
            else
            {
                // The left side walks the ring backwards from the end; 8.99 rather than 9 keeps an
                // exact 9 degrees in sector 0, so a hit on the seam counts as 20 from the left
                // too.
                index = Mathf.FloorToInt((angle + 8.99f) / 18f);
                // Index 0 stays 20; otherwise it counts back from the end, e.g. 30 degrees gives
                // index 2, which becomes 18, which is 12.
                index = index == 0 ? index : GameConstDefine.DARTS_TARGET.Length - index;
                UnityLog.Log("DartTargetZoneIndex left: " + index + " angle: " + angle);
            }
            return GameConstDefine.DARTS_TARGET[index];
        }

        /// <summary>
        /// Returns the position of a scoring number in the clockwise ring, or -1 if the number is
        /// not on the board.
        /// </summary>
        public static int GetTargetScoreZoneIndex(int scoreZone)
        {
            for (int i = 0; i < GameConstDefine.DARTS_TARGET.Length; ++i)
            {
                if (scoreZone == GameConstDefine.DARTS_TARGET[i])
                {
                    return i;
                }
            }
            UnityLog.LogError("ScoreZone invalid: " + scoreZone);

            return -1;
        }

        /// <summary>
        /// Finds one single dart that scores exactly the given value and writes its zone into the
        /// refs. The refs are left unchanged when it returns false.
        /// </summary>
        public static bool CanScoreBeReached(int score, ref ETimesZone timesZone, ref EScoreZone scoreZone)
        {
            if (score == 25)
            {
                timesZone = ETimesZone.Single;
                scoreZone = EScoreZone.Score_Bullseye;
                return true;
            }
            if (score == 50)
            {
                timesZone = ETimesZone.Double;
                scoreZone = EScoreZone.Score_Bullseye;
                return true;
            }
            // Singles of every number are tried before any double or treble, so 6 resolves to a
            // single 6 rather than a double 3 or a treble 2.
            for (int k = 1; k <= 3; ++k)
            {
                for (int i = 1; i <= 20; ++i)
                {
                    if (i * k == score)
                    {
                        scoreZone = (EScoreZone)i;
                        // This cast relies on the ETimesZone values 1, 2 and 3 meaning single,
                        // double and treble.
                        timesZone = (ETimesZone)k;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
