using UnityEngine;

namespace RALTADEX
{
    /// <summary>
    /// One component of type T, reachable through Instance. Instance is set when the object wakes,
    /// and then OnAwake runs in place of Awake.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        public static T Instance { get; private set; }

        void Awake()
        {
            Instance = (T)this;
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
}
