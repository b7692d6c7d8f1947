// Stand-in for Unity's UnityEngine.LayerMask: a bit mask of layers, with this project's layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask m)
        {
            return m.mask;
        }

        public static implicit operator LayerMask(int m)
        {
            return new LayerMask { mask = m };
        }

        // Unity's built-in layers plus the project's own; -1 for an unknown name, as in Unity.
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "UI": return 5;
                case "Dart": return 8;
                case "UIScore": return 9;
                default: return -1;
            }
        }
    }
}
