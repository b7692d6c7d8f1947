// Stand-in for DOTween's enums Ease, LoopType and RotateMode (DG.Tweening; the real library is not here), with the
// easing curves the stand-in tweens use.
using System;

namespace DG.Tweening
{
    // Unset comes first, so a field left blank in a scene or data asset means the default ease (OutQuad).
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuint,
        OutQuint,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    internal static class Easing
    {
        private const float Overshoot = 1.70158f;

        // t is the elapsed fraction of one loop, 0..1; the result is the fraction of the way to the end value.
        public static float Evaluate(Ease ease, float t)
        {
            float u = 1f - t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.InOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * u * u * u;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: return 1f - u * u * u * u * u;
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: return 1f - u * u * ((Overshoot + 1f) * u - Overshoot);
                default: return 1f - u * u; // OutQuad, also for Unset
            }
        }
    }
}
