// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (no engine here): current is the one enabled first; there is no
// raycaster, so no pointer is ever over a UI object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }

        private void OnEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
