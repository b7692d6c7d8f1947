/*
 * Configuration asset that extends the AI settings with a serialized list of zone groups; each
 * group pairs a 0–100 detection value with the board zones it covers, and the class adds data
 * only.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALTADEX.Darts.GameLogic.Battle.Player
{
    [CreateAssetMenu(menuName = "Configuration/AIDetectTargetConfig")]
    public class AIDetectTargetZone : ArtificialIntelligence
    {
        [System.Serializable]
        public class AIAvailableDetectZone
        {
            [Range(0f, 100f)]
            public float detectInterlligence;
            public List<TargetZone> detectZoneList = new List<TargetZone>();
        }

        public List<AIAvailableDetectZone> availiableZoneList = new List<AIAvailableDetectZone>();
    }
}
