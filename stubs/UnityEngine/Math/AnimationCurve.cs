// Stand-in for Unity's UnityEngine.AnimationCurve and UnityEngine.Keyframe (no engine here): cubic Hermite on the keys' tangents, held at the end values outside the keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        // A field (a property in Unity) so that data loading by reflection fills it; keys are in time order.
        public Keyframe[] keys;

        public AnimationCurve()
        {
            keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            int last = keys.Length - 1;
            if (time >= keys[last].time)
            {
                return keys[last].value;
            }
            int i = 0;
            while (time > keys[i + 1].time)
            {
                i++;
            }
            Keyframe k0 = keys[i];
            Keyframe k1 = keys[i + 1];
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value
                + (s3 - 2f * s2 + s) * dt * k0.outTangent
                + (-2f * s3 + 3f * s2) * k1.value
                + (s3 - s2) * dt * k1.inTangent;
        }
    }
}
