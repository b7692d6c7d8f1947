using UnityEngine;

namespace RALTADEX.Common.UI
{
    /// <summary>
    /// A UI object that takes taps only while interactable is true. Subclasses initialise in
    /// OnAwake, which runs from Awake.
    /// </summary>
    public class Interactable : MonoBehaviour
    {
        public bool interactable;

        void Awake()
        {
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
}
