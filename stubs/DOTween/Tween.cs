// Stand-in for DOTween's Tween, Tweener and TweenCallback (DG.Tweening; the real library is not here): a tween that
// really moves a value over the engine's frames, with delay, loops, ease, relative/from ends and a completion callback.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object id;
        internal float delay;
        internal int loops = 1;                 // -1: for ever
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        internal Sequence owner;                // set when nested: only that sequence drives it
        internal bool killed;
        internal bool completed;
        internal float elapsed;                 // when playing alone: time since play began, delay included
        internal float position = -1f;          // last position shown, delay excluded; -1 while never shown

        // Length of one loop, delay excluded.
        internal abstract float Duration { get; }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : Duration * loops; }
        }

        internal virtual bool TargetGone()
        {
            return false;
        }

        // Shows the state at the given position (0 .. FullDuration) as loop index and time inside that loop.
        internal void Goto(float pos)
        {
            float d = Duration;
            int loop;
            float local;
            if (d <= 0f)
            {
                loop = loops < 0 ? 0 : loops - 1;
                local = 0f;
            }
            else
            {
                loop = (int)(pos / d);
                local = pos - loop * d;
                if (loops >= 0 && loop >= loops)
                {
                    loop = loops - 1;
                    local = d;
                }
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                local = d - local;
            }
            Render(loop, local);
            position = pos;
        }

        internal abstract void Render(int loop, float local);

        // Back to the start values (only what has already been shown).
        internal abstract void Rewind();

        // Driven by the updater when the tween plays on its own.
        internal void Advance(float deltaTime)
        {
            if (TargetGone())
            {
                Kill();
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return;
            }
            float pos = elapsed - delay;
            if (loops >= 0 && pos >= FullDuration)
            {
                Complete();
                return;
            }
            Goto(pos);
        }

        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                Complete();
            }
            killed = true;
            OnKill();
        }

        internal virtual void OnKill()
        {
        }

        public void Complete()
        {
            if (!IsActive())
            {
                return;
            }
            if (TargetGone())
            {
                Kill();
                return;
            }
            // A tween looping for ever has no last loop: it stops at the end of its first loop.
            if (loops < 0)
            {
                loops = 1;
            }
            Goto(FullDuration);
            completed = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public void Restart(bool includeDelay = true)
        {
            if (!IsActive())
            {
                return;
            }
            Rewind();
            elapsed = includeDelay ? 0f : delay;
        }

        public bool IsActive()
        {
            return !killed && !completed;
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new TweenWait(this);
        }

        private sealed class TweenWait : CustomYieldInstruction
        {
            private readonly Tween tween;

            public TweenWait(Tween tween)
            {
                this.tween = tween;
            }

            public override bool keepWaiting
            {
                get { return tween.IsActive(); }
            }
        }
    }

    // One tweened value, kept as its float components (1 for alpha or fill, 2 for a Vector2, 3 for a Vector3).
    public sealed class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly Func<float[]> getter;
        private readonly Action<float[]> setter;
        private readonly float[] given;
        private readonly float duration;
        private readonly bool snapping;
        private readonly bool shortestAngles;
        internal Ease ease = Ease.Unset;
        internal bool isRelative;
        internal bool isFrom;
        private float[] start;                  // null until the tween starts playing
        private float[] end;

        internal Tweener(UnityEngine.Object target, Func<float[]> getter, Action<float[]> setter, float[] given,
            float duration, bool snapping, bool shortestAngles)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.given = given;
            this.duration = duration;
            this.snapping = snapping;
            this.shortestAngles = shortestAngles;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override bool TargetGone()
        {
            return target == null;
        }

        private void Capture()
        {
            float[] current = getter();
            float[] other = (float[])given.Clone();
            for (int i = 0; i < other.Length; i++)
            {
                if (isRelative)
                {
                    other[i] += current[i];
                }
                if (shortestAngles)
                {
                    float turn = ((other[i] - current[i]) % 360f + 540f) % 360f - 180f;
                    other[i] = current[i] + turn;
                }
            }
            if (isFrom)
            {
                start = other;
                end = current;
                setter((float[])start.Clone());
            }
            else
            {
                start = current;
                end = other;
            }
        }

        internal override void Render(int loop, float local)
        {
            if (start == null)
            {
                Capture();
            }
            float ratio = duration > 0f ? Easing.Evaluate(ease, local / duration) : 1f;
            float offset = loopType == LoopType.Incremental ? loop : 0f;
            float[] value = new float[start.Length];
            for (int i = 0; i < value.Length; i++)
            {
                float span = end[i] - start[i];
                value[i] = start[i] + span * (ratio + offset);
                if (snapping)
                {
                    value[i] = MathF.Round(value[i]);
                }
            }
            setter(value);
        }

        internal override void Rewind()
        {
            if (start != null)
            {
                Render(0, 0f);
                position = 0f;
            }
        }
    }
}
