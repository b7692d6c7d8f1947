// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (no engine here): a component knows its
// GameObject; a Behaviour's enabled flag calls OnEnable/OnDisable; a MonoBehaviour runs coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        internal override string GetName()
        {
            return owner != null ? owner.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (owner != null)
            {
                owner.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        // Itself, then its parents; inactive objects are skipped.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken;           // Awake was called
        internal bool onEnabled;        // OnEnable was called and OnDisable not since
        internal bool started;          // Start was called

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (awoken && owner.IsLive && owner.activeInHierarchy)
                {
                    if (value)
                    {
                        Lifecycle.Enable(this);
                    }
                    else
                    {
                        Lifecycle.Disable(this);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield now; null (and an error) when the object is inactive, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (!owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }
    }
}
