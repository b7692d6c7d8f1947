using System;
using UnityEngine;

namespace RALTADEX.Common.Input
{
    /// <summary>
    /// One finger's touch. Update reads it and raises onTouchStart when it goes down, onTouchHold
    /// each frame it stays down, and onTouchEnd when it lifts, with Position, DeltaPosition and
    /// Phase already updated for that frame.
    /// </summary>
    public class TouchHandler
    {
        public event Action<TouchHandler> onTouchStart;
        public event Action<TouchHandler> onTouchHold;
        public event Action<TouchHandler> onTouchEnd;

        public Vector2 Position { get; private set; }
        public Vector2 DeltaPosition { get; private set; }
        public TouchPhase Phase { get; private set; }
        /// <summary>
        /// True once the finger has moved since it went down.
        /// </summary>
        public bool Moved { get; private set; }

        public virtual void Update()
        {
        }

        /// <summary>
        /// Takes this frame's state of the touch and raises the event for its phase.
        /// </summary>
        protected void HandleTouch(Vector2 position, Vector2 deltaPosition, TouchPhase phase)
        {
            Position = position;
            DeltaPosition = deltaPosition;
            Phase = phase;
            if (phase == TouchPhase.Began)
            {
                Moved = false;
            }
            else if (phase == TouchPhase.Moved)
            {
                Moved = true;
            }

            switch (phase)
            {
                case TouchPhase.Began:
                    if (onTouchStart != null)
                    {
                        onTouchStart(this);
                    }
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (onTouchHold != null)
                    {
                        onTouchHold(this);
                    }
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    if (onTouchEnd != null)
                    {
                        onTouchEnd(this);
                    }
                    break;
            }
        }
    }
}
