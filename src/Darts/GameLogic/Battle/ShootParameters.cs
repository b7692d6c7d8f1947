using UnityEngine;

namespace RALTADEX.Darts.GameLogic.Battle
{
    /// <summary>
    /// The swipe a throw is made from, in screen pixels and seconds.
    /// </summary>
    public struct ShootParameters
    {
        /// <summary>
        /// Time spent in the upward swipe.
        /// </summary>
        public float accumulateTime;
        public float startTouchPosX;
        public float startTouchPosY;
        public float endTouchPosX;
        public float endTouchPosY;
        public Vector2 lastDeltaPos;
        public float lastDeltaTime;
    }
}
