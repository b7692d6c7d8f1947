// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer, TrailRenderer, Material, Texture and Sprite (no engine here): nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // As in Unity, the first access makes a copy of the shared material for this renderer alone and uses it from then on.
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.instancedFor != this)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    sharedMaterial.instancedFor = this;
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class Material : Object
    {
        internal Renderer instancedFor;

        public Texture mainTexture { get; set; }

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }
}
