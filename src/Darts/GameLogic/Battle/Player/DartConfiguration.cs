using UnityEngine;
using System.Collections.Generic;

namespace RALTADEX.Darts.GameLogic.Battle.Player
{
    [System.Serializable]
    public class DartType
    {
        public int id;
        public Texture dartTexture;
        public Sprite dartIcon;
    }

    /// <summary>
    /// The default dart, always owned, and the darts the shop sells.
    /// </summary>
    [CreateAssetMenu(menuName = "Configuration/DartConfiguration")]
    public class DartConfiguration : ScriptableObject
    {
        public DartType defaultDart;
        public List<DartType> allDartList = new List<DartType>();
    }
}
