// Stand-in for Unity's UnityEngine.Object (no engine here): a name, "destroyed counts as null" equality, Instantiate,
// Destroy (at the end of the frame) and DontDestroyOnLoad.
namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;
        internal bool destroyQueued;

        public string name
        {
            // Reading the name of a destroyed object still gives its last name here, unlike Unity,
            // which throws MissingReferenceException.
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        // A GameObject or a component: the whole GameObject hierarchy is copied (see Cloner).
        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Lifecycle.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            bool wasLive = go.IsLive;
            go.sceneData = SceneManagement.SceneManager.dontDestroy;
            if (!wasLive && go.activeSelf)
            {
                Lifecycle.Activate(go);
            }
        }
    }
}
