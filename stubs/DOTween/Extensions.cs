// Stand-in for DOTween (DG.Tweening): the settings and control extensions, and the shortcut tweens on Unity components
// (ShortcutExtensions, DOTweenModuleUI).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_Unscaled = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops; return t; }
        public static T SetId<T>(this T t, object objectId) where T : Tween { t.m_Id = objectId; return t; }
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { t.m_Link = gameObject; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.m_OnStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.AddAppend(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.AddJoin(t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Insert(s.m_Duration, null, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { t.Stop(complete); }
    }

    public static class ShortcutExtensions
    {
        // A float that goes from its value when the tween starts to `end`.
        internal static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return new Tweener(target, duration, () =>
            {
                float start = get();
                return e => set(start + (end - start) * e);
            });
        }

        // One axis (0 x, 1 y, 2 z) of a Vector3 property; the other axes are left as they are.
        internal static Tweener Axis(Component target, float duration, Func<Vector3> get, Action<Vector3> set, int axis, float end)
        {
            return Float(target, duration, () => Get(get(), axis), f =>
            {
                Vector3 v = get();
                if (axis == 0) { v.x = f; } else if (axis == 1) { v.y = f; } else { v.z = f; }
                set(v);
            }, end);
        }

        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        // The alpha of a Color property; the colour itself is left as it is.
        internal static Tweener Alpha(Component target, float duration, Func<Color> get, Action<Color> set, float end)
        {
            return Float(target, duration, () => get().a, f =>
            {
                Color c = get();
                c.a = f;
                set(c);
            }, end);
        }

        static Tweener Vector(Component target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = get();
                return e => set(start + (end - start) * e);
            });
        }

        // Euler angles from the start to `end`: FastBeyond360 as given (0 to 360 is one turn), Fast the shortest way.
        static Tweener Euler(Transform target, float duration, Func<Vector3> get, Action<Quaternion> set, Vector3 end, RotateMode mode)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = get();
                Vector3 to = end;
                if (mode == RotateMode.Fast)
                {
                    to = start + new Vector3(Mathf.DeltaAngle(start.x, end.x), Mathf.DeltaAngle(start.y, end.y), Mathf.DeltaAngle(start.z, end.z));
                }
                return e => set(Quaternion.Euler(start + (to - start) * e));
            });
        }

        // The snapping flags are accepted and ignored.
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, 1, endValue);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, 2, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 0, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localScale, v => target.localScale = v, 0, endValue);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localScale, v => target.localScale = v, 1, endValue);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Euler(target, duration, () => target.eulerAngles, q => target.rotation = q, endValue, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Euler(target, duration, () => target.localEulerAngles, q => target.localRotation = q, endValue, mode);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion start = target.localRotation;
                return e => target.localRotation = Quaternion.Slerp(start, endValue, e);
            });
        }

        // Adds byValue to the local rotation step by step, so it blends with whatever else turns the transform.
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 applied = Vector3.zero;
                return e =>
                {
                    Vector3 now = byValue * e;
                    target.localRotation = target.localRotation * Quaternion.Euler(now - applied);
                    applied = now;
                };
            });
        }

        // Random offsets of the local position, fading out when fadeOut is set, back at the start at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Tweener t = new Tweener(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                // randomness is ignored in this stub, so each offset points in a fully random
                // direction. In DOTween, randomness limits how far, in degrees, each shake's
                // direction can turn.
                int n = Math.Max(2, (int)(vibrato * duration));
                Vector3[] points = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float size = fadeOut ? strength * (n - i) / n : strength;
                    points[i] = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized * size;
                }
                return e =>
                {
                    if (e >= 1f) { target.localPosition = start; return; }
                    float p = Math.Max(e, 0f) * n;
                    int i = Math.Min((int)p, n - 1);
                    target.localPosition = start + points[i] + (points[i + 1] - points[i]) * (p - i);
                };
            });
            t.m_Ease = Ease.Linear;
            return t;
        }

        // A damped oscillation of the local scale around its start: out by punch, back by punch * elasticity, and so on.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Tweener t = new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return e =>
                {
                    if (e >= 1f) { target.localScale = start; return; }
                    float wave = MathF.Sin(e * MathF.PI * (2 * vibrato + 1));
                    if (wave < 0f) { wave *= elasticity; }
                    target.localScale = start + punch * (wave * (1f - e));
                };
            });
            t.m_Ease = Ease.Linear;
            return t;
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Float(target, duration, () => target.fieldOfView, f => target.fieldOfView = f, endValue);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, duration, () => target.alpha, f => target.alpha = f, endValue);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return Float(target, duration, () => target.volume, f => target.volume = f, endValue);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Alpha(target, duration, () => target.color, c => target.color = c, endValue);
        }

        // Kills the running tweens of this target (complete: they jump to the end and call OnComplete first).
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            // withCallbacks is ignored in this stub. In DOTween it decides whether a sequence's
            // own inner callbacks fire while it jumps to the end.
            return DOTween.Kill(target, true);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Alpha(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, duration, () => target.fillAmount, f => target.fillAmount = f, endValue);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            // The snapping flag is ignored here too. In DOTween, snapping rounds the tweened
            // values to whole numbers.
            return ShortcutExtensions.Axis(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, 0, endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Axis(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, 1, endValue);
        }
    }
}
