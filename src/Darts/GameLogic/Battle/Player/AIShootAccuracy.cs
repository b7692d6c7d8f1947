/*
 * Defines an AI difficulty asset and the board zone an AI can aim at. For a given round, a base
 * 0–100 value plus an editable curve's value at that round is clamped to 0–100 and compared
 * against a uniform random roll. That roll decides whether the AI picks a target zone and whether
 * its throw hits.
 */
using UnityEngine;

namespace RALTADEX.Darts.GameLogic.Battle.Player
{
    [System.Serializable]
    public struct TargetZone
    {
        public EScoreZone scoreZone;
        public ETimesZone timesZone;

        public override string ToString()
        {
            return string.Format("[ScoreZone:{0}/TimesZone:{1}]", scoreZone.ToString(), timesZone.ToString());
        }
    }

    [CreateAssetMenu(menuName = "Configuration/AIConfiguration")]
    public class ArtificialIntelligence : ScriptableObject
    {
        public float DetectTargetChance { get { return detectTargetChance; } }
        public float ShootAccuracy { get { return shootAccuracy; } }

        [Range(0f, 100f)]
        [SerializeField]
        private float detectTargetChance;
        [Range(0f, 100f)]
        [SerializeField]
        private float shootAccuracy;

        /// <summary>
        /// Both default curves are flat at 0 between rounds 0 and 8, so by default each round uses
        /// the base value unchanged.
        /// </summary>
        public AnimationCurve interlligenceCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(8f, 0f));
        public AnimationCurve accuracyCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(8f, 0f));

        public float GetRoundDetectChance(int round)
        {
            float value = detectTargetChance + interlligenceCurve.Evaluate(round);

            return Mathf.Clamp(value, 0f, 100f);
        }

        public float GetRoundAccuracy(int round)
        {
            float value = shootAccuracy + accuracyCurve.Evaluate(round);

            return Mathf.Clamp(value, 0f, 100f);
        }

        public bool DetectTargetZone(int round)
        {
            float detectInterlligence = GetRoundDetectChance(round);

            // Example: a base of 40 and a curve value of 15 give a chance of 55, so any roll below
            // 55 returns true. A chance of 0 never returns true, while 100 fails only on a roll of
            // exactly 100.
            return (Random.Range(0.00f, 100.00f) < detectInterlligence);
        }

        public bool ShootTarget(int round)
        {
            float roundAccuracy = GetRoundAccuracy(round);

            return (Random.Range(0.00f, 100.00f) < roundAccuracy);
        }
    }

}
