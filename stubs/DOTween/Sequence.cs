// Stand-in for DOTween's Sequence (DG.Tweening; the real library is not here): tweens placed on one timeline
// (Append after the current end, Insert at a time, AppendInterval for empty time), driven by the sequence alone.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Entry
        {
            public float at;
            public Tween tween;
        }

        private readonly List<Entry> entries = new List<Entry>();   // kept ordered by start time
        private float length;
        private int shownLoop;
        private float shownTime;

        internal Sequence()
        {
        }

        internal override float Duration
        {
            get { return length; }
        }

        public Sequence Append(Tween t)
        {
            return Insert(length, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            t.owner = this;
            if (t.loops < 0)
            {
                t.loops = 1;    // a nested tween cannot loop for ever
            }
            int index = entries.Count;
            while (index > 0 && entries[index - 1].at > atPosition)
            {
                index--;
            }
            entries.Insert(index, new Entry { at = atPosition, tween = t });
            length = Math.Max(length, atPosition + t.delay + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            length += interval;
            return this;
        }

        internal override void Render(int loop, float local)
        {
            if (loop != shownLoop)
            {
                // Finish the loop shown so far, then go to the new loop's first moment (a Restart loop rewinds).
                float loopEnd = Mirrored(shownLoop) ? 0f : length;
                float loopStart = Mirrored(loop) ? length : 0f;
                Sweep(shownTime, loopEnd);
                Sweep(loopEnd, loopStart);
                shownLoop = loop;
                shownTime = loopStart;
            }
            Sweep(shownTime, local);
            shownTime = local;
        }

        private bool Mirrored(int loop)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1;
        }

        // Moves the timeline from one time to another inside a loop: forwards, the tweens reached are shown in start
        // order (each takes its start value when first reached); backwards, those already shown go back in reverse order.
        private void Sweep(float from, float to)
        {
            bool forward = to >= from;
            int count = entries.Count;
            for (int n = 0; n < count; n++)
            {
                Entry e = entries[forward ? n : count - 1 - n];
                Tween t = e.tween;
                if (t.killed)
                {
                    continue;
                }
                if (t.TargetGone())
                {
                    t.Kill();
                    continue;
                }
                float childTime = to - e.at - t.delay;
                if (forward ? childTime < 0f : t.position < 0f)
                {
                    continue;
                }
                float full = t.FullDuration;
                float target = Math.Clamp(childTime, 0f, full);
                if (target == t.position)
                {
                    continue;
                }
                bool wasDone = t.position >= full;
                t.Goto(target);
                if (target >= full && !wasDone && t.onComplete != null)
                {
                    t.onComplete();
                }
            }
        }

        internal override void Rewind()
        {
            Sweep(shownTime, 0f);
            shownLoop = 0;
            shownTime = 0f;
            position = 0f;
        }

        internal override void OnKill()
        {
            foreach (Entry e in entries)
            {
                e.tween.Kill();
            }
        }
    }
}
