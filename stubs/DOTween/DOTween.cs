// Stand-in for DOTween's static DOTween class and its hidden updater object (DG.Tweening; the real library is not
// here): keeps the tweens that play on their own and advances them once a frame by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> playing = new List<Tween>();
        private static TweenUpdater updater;

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        public static List<Tween> TweensById(object id)
        {
            DropIfUpdaterGone();
            List<Tween> found = null;
            foreach (Tween t in playing)
            {
                if (t.IsActive() && Equals(t.id, id))
                {
                    if (found == null)
                    {
                        found = new List<Tween>();
                    }
                    found.Add(t);
                }
            }
            return found;
        }

        // A destroyed updater takes its tweens with it: its OnDestroy clears them, and this covers an updater that
        // went without one (Engine.Reset).
        private static void DropIfUpdaterGone()
        {
            if (updater == null)
            {
                Clear();
            }
        }

        internal static void Add(Tween t)
        {
            DropIfUpdaterGone();
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                updater = go.AddComponent<TweenUpdater>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            playing.Add(t);
        }

        internal static void Remove(Tween t)
        {
            playing.Remove(t);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in playing.ToArray())
            {
                if (t.IsActive() && t.owner == null)
                {
                    t.Advance(deltaTime);
                }
            }
            playing.RemoveAll(t => !t.IsActive() || t.owner != null);
        }

        internal static void Clear(TweenUpdater from = null)
        {
            if (from != null && !ReferenceEquals(from, updater))
            {
                return;
            }
            foreach (Tween t in playing)
            {
                t.Kill();
            }
            playing.Clear();
        }
    }

    internal sealed class TweenUpdater : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            DOTween.Clear(this);
        }
    }
}
