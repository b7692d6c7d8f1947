using UnityEngine;
using DG.Tweening;
using RALTADEX.Darts.GameLogic.Battle.Player;

namespace RALTADEX.Darts.GameLogic.Core
{
    /// <summary>
    /// The game's settings asset: the throw, the round-end camera, the computer opponents, the
    /// prices and rewards in gold, and the darts.
    /// </summary>
    [CreateAssetMenu(menuName = "Configuration/GameConfiguration")]
    public class GameConfiguration : ScriptableObject
    {
        /// <summary>
        /// Throw: gravity is negative. The swipe's vertical speed, clamped to swipeSpeedYMin..Max
        /// and normalised to 0..1, gives the landing height above the release point through
        /// heightCurve; the swipe's length over the screen height gives the arc's height through
        /// heightOffsetCurve (heightOffsetBelowZero when the landing is below the release point);
        /// the horizontal speed, normalised between swipeSpeedXMin and Max, gives the sideways
        /// offset through horizonOffsetCurve.
        /// </summary>
        public float gravity;
        public float swipeSpeedYMin;
        public float swipeSpeedYMax;
        public float swipeSpeedXMin;
        public float swipeSpeedXMax;
        public AnimationCurve heightCurve;
        public AnimationCurve heightOffsetCurve;
        public AnimationCurve horizonOffsetCurve;
        public float heightOffsetBelowZero;
        public float errorAdjustDist;

        /// <summary>
        /// The held dart's pose and its sway while held.
        /// </summary>
        public Vector3 dartReadyRotation;
        public float dartReadyScale;
        public float dartMoveDestRotZ;
        public float dartStayDestRotZ;
        public float dartStaySinAlpha;
        public float dartMoveRotDampTime;

        /// <summary>
        /// Round-end camera fly-by.
        /// </summary>
        public Vector2 horizonDistOffsetRange;
        public Vector2 verticalDistOffsetRange;
        public Vector2 camStartDistRange;
        public Vector2 camEndDistRange;
        public Ease camRotateEaseType;
        public float camRotateDuration;

        /// <summary>
        /// Degrees past a sector's edge that a computer's missed single lands, from full to zero
        /// accuracy.
        /// </summary>
        public Vector2 missAngleRange;

        /// <summary>
        /// Computer opponents per mode and difficulty.
        /// </summary>
        public AIDetectTargetZone Battle301Easy;
        public AIDetectTargetZone Battle301Normal;
        public AIDetectTargetZone Battle301Hard;
        public AIDetectTargetZone Battle501Easy;
        public AIDetectTargetZone Battle501Normal;
        public AIDetectTargetZone Battle501Hard;
        public ArtificialIntelligence BattleAroundClockEasy;
        public ArtificialIntelligence BattleAroundClockNormal;
        public ArtificialIntelligence BattleAroundClockHard;
        public AIDetectTargetZone BattleCountupEasy;
        public AIDetectTargetZone BattleCountupNormal;
        public AIDetectTargetZone BattleCountupHard;
        public AIDetectTargetZone BattleCricketEasy;
        public AIDetectTargetZone BattleCricketNormal;
        public AIDetectTargetZone BattleCricketHard;

        /// <summary>
        /// Gold.
        /// </summary>
        public int initOwnGold;
        public int normalPayGold;
        public int hardPayGold;
        public int dartPayGold;
        public int easyWinGold;
        public int normalWinGold;
        public int hardWinGold;
        public int easyLoseGold;
        public int normalLoseGold;
        public int hardLoseGold;
        public int watchVideoGold;

        /// <summary>
        /// The rating prompt every showCommentPlayRound results, an advert every
        /// practiceRoundScreen practice rounds, a full-screen video every fullScreenCountToVideo
        /// results.
        /// </summary>
        public int showCommentPlayRound;
        public int practiceRoundScreen;
        public int fullScreenCountToVideo;

        public bool testAroundClock;
        public bool testBuildPurchase;

        public DartConfiguration dartConfiguration;
    }
}
