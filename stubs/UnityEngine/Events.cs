// Stand-in for Unity's UnityEngine.Events.UnityEvent and UnityAction: listeners added at run time, called in order.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}
