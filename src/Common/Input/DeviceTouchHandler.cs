/*
 * Each frame with a touch down, passes the first touch's position, delta and phase to HandleTouch,
 * which raises the matching event; frames without touches raise nothing.
 */
using UnityEngine;

namespace RALTADEX.Common.Input
{
    /// <summary>
    /// Follows the device's first touch.
    /// </summary>
    public class DeviceTouchHandler : TouchHandler
    {
        public int FingerID { get; private set; }

        public override void Update()
        {
            if (UnityEngine.Input.touchCount == 0)
            {
                return;
            }

            Touch touch = UnityEngine.Input.GetTouch(0);
            FingerID = touch.fingerId;
            HandleTouch(touch.position, touch.deltaPosition, touch.phase);
        }
    }
}
