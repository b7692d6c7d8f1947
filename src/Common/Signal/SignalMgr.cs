using System;
using System.Collections.Generic;

namespace RALTADEX.Common.Signal
{
    public enum GAME_EVT
    {
        ON_DART_SHOOT_TARGET,
        ON_GIFT_SUCCESS,
    }

    public delegate void funsig<T>(T arg);

    /// <summary>
    /// Game-wide events. Handlers are matched by Delegate equality (same target and method), so a
    /// new delegate built from the same method unsubscribes the one that was subscribed.
    /// </summary>
    public class SignalMgr
    {
        public static readonly SignalMgr instance = new SignalMgr();

        private Dictionary<GAME_EVT, List<Delegate>> handlers = new Dictionary<GAME_EVT, List<Delegate>>();

        public void Subscribe(GAME_EVT evt, Delegate handler)
        {
            List<Delegate> list;
            if (!handlers.TryGetValue(evt, out list))
            {
                list = new List<Delegate>();
                handlers.Add(evt, list);
            }
            list.Add(handler);
        }

        public void Unsubscribe(GAME_EVT evt, Delegate handler)
        {
            List<Delegate> list;
            if (handlers.TryGetValue(evt, out list))
            {
                list.Remove(handler);
            }
        }

        /// <summary>
        /// Calls every parameterless handler of evt.
        /// </summary>
        public void Raise(GAME_EVT evt)
        {
            foreach (Delegate handler in Handlers(evt))
            {
                handler.DynamicInvoke();
            }
        }

        /// <summary>
        /// Calls every funsig&lt;T&gt; handler of evt with arg.
        /// </summary>
        public void Raise<T>(GAME_EVT evt, T arg)
        {
            foreach (Delegate handler in Handlers(evt))
            {
                ((funsig<T>)handler)(arg);
            }
        }

        /// <summary>
        /// A copy of the list, so a handler may unsubscribe while it is being called.
        /// </summary>
        private List<Delegate> Handlers(GAME_EVT evt)
        {
            List<Delegate> list;
            if (handlers.TryGetValue(evt, out list))
            {
                return new List<Delegate>(list);
            }
            return new List<Delegate>();
        }
    }
}
