using UnityEngine;
using UnityEngine.Events;

namespace RALTADEX.Darts.GameLogic.UI
{
    /// <summary>
    /// An on/off switch. A tap calls Toggle, which flips isOn and then invokes onValueChanged.
    /// Setting isOn from code raises nothing.
    /// </summary>
    public class ToggleSwitcher : MonoBehaviour
    {
        public bool isOn { get; set; }

        public UnityEvent onValueChanged = new UnityEvent();

        public void Toggle()
        {
            isOn = !isOn;
            onValueChanged.Invoke();
        }
    }
}
