// Stand-in for Unity's UnityEngine.Camera (no engine here): nothing is rendered; it keeps its settings and maps screen points to the world.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;

        public float aspect => Screen.width / (float)Screen.height;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.FindAll<Camera>())
                {
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // position.z is the distance in front of the camera; the view is orthographicSize high (half) when
        // orthographic, else the frustum's half height at that distance.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Transform t = transform;
            return t.position
                + t.right * ((position.x / Screen.width - 0.5f) * 2f * halfHeight * aspect)
                + t.up * ((position.y / Screen.height - 0.5f) * 2f * halfHeight)
                + t.forward * position.z;
        }
    }
}
