// Stand-in for DOTween (DG.Tweening): the DOTween/DOVirtual entry points, the enums and delegates, and the runner that
// advances every tween once per engine frame.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InQuart, OutQuart, InOutQuart, InExpo, OutExpo, InBack, OutElastic }

    public enum RotateMode { Fast, FastBeyond360 }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public interface IDOTweenInit { }

    public static class DOTween
    {
        // Every running top-level tween, in creation order; tweens nested in a sequence are driven by it and leave this list.
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static Runner s_Runner;

        // Nothing to set up: safe mode is always on and tweens are never recycled.
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return null;
        }

        public static TweenerCore<float, float, object> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, object>(null, duration, () =>
            {
                float start = getter();
                return e => setter(start + (endValue - start) * e);
            });
        }

        public static TweenerCore<int, int, object> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int, int, object>(null, duration, () =>
            {
                int start = getter();
                return e => setter((int)System.Math.Round(start + (endValue - start) * (double)e));
            });
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, () => e => setter(startValue + (endValue - startValue) * e));
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Kills the running tweens whose target or id equals targetOrId (complete: jump to the end and call OnComplete first).
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.Running) { continue; }
                if (!Equals(t.m_Target, targetOrId) && !Equals(t.m_Id, targetOrId)) { continue; }
                t.Stop(complete);
                count++;
            }
            return count;
        }

        internal static void Add(Tween tween)
        {
            if (s_Runner == null)
            {
                // First tween, or the runner was destroyed by a fresh start: the old tweens go with it.
                s_Tweens.Clear();
                s_Runner = Runner.Create("[DOTween]", Update);
            }
            s_Tweens.Add(tween);
        }

        // One frame: tweens made during it wait for the next one.
        static void Update()
        {
            int count = s_Tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = s_Tweens[i];
                if (!t.Running) { continue; }
                if (t.TargetGone) { t.m_Active = false; continue; }
                t.Advance(t.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            s_Tweens.RemoveAll(t => !t.Running);
        }
    }

    public static class DOVirtual
    {
        // Calls back once `delay` seconds have passed (real time unless ignoreTimeScale is false).
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = new Sequence();
            s.m_Unscaled = ignoreTimeScale;
            return s.AppendInterval(delay).AppendCallback(callback);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal TweenerCore(object target, float duration, System.Func<System.Action<float>> setup) : base(target, duration, setup) { }
    }
}
