// Stand-in for DOTween (DG.Tweening): the DO* shortcut tweens on Unity objects that the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To<T>(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
            => new TweenerCore<T>(target, get, set, end, duration, lerp);
        static Tweener To(object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
            => To(target, get, set, end, duration, Mathf.LerpUnclamped);
        static Tweener To(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration)
            => To(target, get, set, end, duration, Vector3.LerpUnclamped);
        static Tweener To(object target, DOGetter<Color> get, DOSetter<Color> set, Color end, float duration)
            => To(target, get, set, end, duration, (a, b, p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p));

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
            => To(target, () => target.volume, x => target.volume = x, endValue, duration);
        public static Tweener DOFade(this Image target, float endValue, float duration)
            => To(target, () => target.color.a, x => { var c = target.color; c.a = x; target.color = c; }, endValue, duration);
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => To(target, () => target.color, x => target.color = x, endValue, duration);
        public static Tweener DOColor(this Material target, Color endValue, float duration)
            => To(target, () => target.color, x => target.color = x, endValue, duration);
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => To(target, () => target.fillAmount, x => target.fillAmount = x, endValue, duration);
        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
            => To(target, () => target.fieldOfView, x => target.fieldOfView = x, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => To(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => To(target, () => target.localPosition.y, y => { var v = target.localPosition; v.y = y; target.localPosition = v; }, endValue, duration);
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
            => To(target, () => target.anchoredPosition.x, x => { var v = target.anchoredPosition; v.x = x; target.anchoredPosition = v; }, endValue, duration);
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
            => To(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration);

        // Fast turns each axis the short way; FastBeyond360 turns through the whole difference of the euler angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => To(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration,
                (a, b, p) => mode == RotateMode.FastBeyond360 ? a + (b - a) * p
                    : a + new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z)) * p);

        // Shakes the scale by `punch` and back: vibrato*duration half swings, dying away linearly, back swings scaled by elasticity.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int swings = Math.Max(2, (int)(vibrato * duration));
            return To(target, () => target.localScale, x => target.localScale = x, punch, duration, (a, b, p) =>
            {
                float s = Mathf.Sin(p * swings * Mathf.PI);
                return a + b * ((1 - p) * (s < 0 ? s * Mathf.Clamp01(elasticity) : s));
            });
        }
    }
}
