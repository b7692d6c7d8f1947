// Stand-in for DOTween's shortcut and settings extension methods (DG.Tweening; the real library is not here): the
// DO... shortcuts the game calls on its components, and the chained settings that return the same tween.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenShortcuts
    {
        private static Tweener Play(Tweener t)
        {
            DOTween.Add(t);
            return t;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Play(new Tweener(target,
                () => new[] { target.anchoredPosition.x, target.anchoredPosition.y },
                v => target.anchoredPosition = new Vector2(v[0], v[1]),
                new[] { endValue.x, endValue.y }, duration, snapping, false));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Play(new Tweener(target,
                () => new[] { target.anchoredPosition.y },
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v[0]),
                new[] { endValue }, duration, snapping, false));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Play(new Tweener(target,
                () => new[] { target.sizeDelta.x, target.sizeDelta.y },
                v => target.sizeDelta = new Vector2(v[0], v[1]),
                new[] { endValue.x, endValue.y }, duration, snapping, false));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Play(new Tweener(target,
                () => new[] { target.localScale.x, target.localScale.y, target.localScale.z },
                v => target.localScale = new Vector3(v[0], v[1], v[2]),
                new[] { endValue.x, endValue.y, endValue.z }, duration, false, false));
        }

        // Tweens the world euler angles; Fast takes the shortest way on each axis, the other modes go the literal way.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // Unlike DOTween, where WorldAxisAdd and LocalAxisAdd add endValue to the current
            // rotation about world or local axes, this stub treats every mode but Fast as a tween
            // to endValue as absolute world euler angles, the same as FastBeyond360.
            return Play(new Tweener(target,
                () =>
                {
                    Vector3 e = target.rotation.eulerAngles;
                    return new[] { e.x, e.y, e.z };
                },
                v => target.rotation = Quaternion.Euler(v[0], v[1], v[2]),
                new[] { endValue.x, endValue.y, endValue.z }, duration, false, mode == RotateMode.Fast));
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Play(new Tweener(target,
                () => new[] { target.localPosition.z },
                v => target.localPosition = new Vector3(target.localPosition.x, target.localPosition.y, v[0]),
                new[] { endValue }, duration, snapping, false));
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Play(new Tweener(target,
                () => new[] { target.color.a },
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v[0]),
                new[] { endValue }, duration, false, false));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Play(new Tweener(target,
                () => new[] { target.color.a },
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v[0]),
                new[] { endValue }, duration, false, false));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Play(new Tweener(target,
                () => new[] { target.alpha },
                v => target.alpha = v[0],
                new[] { endValue }, duration, false, false));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Play(new Tweener(target,
                () => new[] { target.fillAmount },
                v => target.fillAmount = v[0],
                new[] { endValue }, duration, false, false));
        }
    }

    public static class TweenSettings
    {
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            t.ease = ease;
            return t;
        }

        public static Tweener SetRelative(this Tweener t)
        {
            return t.SetRelative(true);
        }

        public static Tweener SetRelative(this Tweener t, bool isRelative)
        {
            t.isRelative = isRelative;
            return t;
        }

        public static Tweener From(this Tweener t)
        {
            t.isFrom = true;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
