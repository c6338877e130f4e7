// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, the timing shared by all of them, and the eases.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object m_Target;
        internal object m_Id;
        internal UnityEngine.GameObject m_Link; // SetLink: the tween goes when this object is destroyed
        internal float m_Duration;
        internal int m_Loops = 1;           // -1: forever; each loop restarts from the start value
        internal bool m_Unscaled;
        internal Ease m_Ease;
        internal TweenCallback m_OnStart;
        internal TweenCallback m_OnComplete;
        internal bool m_Active = true;
        internal bool m_Started;
        internal Sequence m_Owner;          // set when nested: the sequence drives it
        float m_Elapsed;                    // time in the current loop
        int m_DoneLoops;

        internal Tween(object target, float duration, Ease ease)
        {
            m_Target = target;
            m_Duration = duration;
            m_Ease = ease;
            DOTween.Add(this);
        }

        internal bool TargetGone => (m_Target is UnityEngine.Object o && o == null) || (m_Link is UnityEngine.Object l && l == null);

        // Active and not nested: DOTween's runner drives it.
        internal bool Running => m_Active && m_Owner == null;

        internal abstract void Startup();              // takes the start values
        internal abstract void Goto(float time);       // shows the state at `time` seconds into a loop (0..duration)
        internal virtual void Rewind() { Goto(0f); }

        internal void Begin()
        {
            if (m_Started) { return; }
            m_Started = true;
            Startup();
            m_OnStart?.Invoke();
        }

        // One frame of a top-level tween; an exception from a getter, setter or callback kills it and is logged.
        internal void Advance(float delta)
        {
            try
            {
                Begin();
                m_Elapsed += delta;
                while (m_Elapsed >= m_Duration)
                {
                    Goto(m_Duration);
                    if (m_Loops >= 0 && ++m_DoneLoops >= Math.Max(m_Loops, 1)) { Finish(); return; }
                    if (m_Duration <= 0f) { m_Elapsed = 0f; return; }
                    m_Elapsed -= m_Duration;
                    Rewind();
                }
                Goto(m_Elapsed);
            }
            catch (Exception e) { Fail(e); }
        }

        internal void Stop(bool complete)
        {
            if (!m_Active) { return; }
            if (!complete || TargetGone) { m_Active = false; return; }
            try
            {
                Begin();
                Goto(m_Duration);
                Finish();
            }
            catch (Exception e) { Fail(e); }
        }

        void Finish()
        {
            m_Active = false;
            m_OnComplete?.Invoke();
        }

        void Fail(Exception e)
        {
            m_Active = false;
            UnityEngine.Debug.LogError("Exception in a tween, which is killed: " + e);
        }
    }

    public class Tweener : Tween
    {
        // Called when the tween starts: reads the start value and returns what applies an eased fraction (0..1, may overshoot).
        readonly Func<Action<float>> m_Setup;
        Action<float> m_Apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup) : base(target, duration, Ease.OutQuad)
        {
            m_Setup = setup;
        }

        internal override void Startup() { m_Apply = m_Setup(); }

        internal override void Goto(float time)
        {
            m_Apply(time >= m_Duration ? 1f : Eases.Evaluate(m_Ease, time / m_Duration));
        }
    }

    public sealed class Sequence : Tween
    {
        // A nested tween, or a callback when Tween is null, placed at `At` seconds.
        sealed class Entry
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Done;
        }

        readonly List<Entry> m_Entries = new List<Entry>();
        float m_LastAppendAt;

        internal Sequence() : base(null, 0f, Ease.Linear) { }

        internal void Insert(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.m_Owner = this;
                m_Duration = Math.Max(m_Duration, at + tween.m_Duration);
            }
            m_Entries.Add(new Entry { At = at, Tween = tween, Callback = callback });
        }

        internal void AddAppend(Tween tween)
        {
            m_LastAppendAt = m_Duration;
            Insert(m_Duration, tween, null);
        }

        internal void AddJoin(Tween tween) { Insert(m_LastAppendAt, tween, null); }

        internal void AddInterval(float interval) { m_Duration += interval; }

        internal override void Startup() { }

        internal override void Goto(float time)
        {
            float pos = time >= m_Duration ? m_Duration : Eases.Evaluate(m_Ease, time / m_Duration) * m_Duration;
            foreach (Entry e in m_Entries)
            {
                if (pos < e.At || e.Done) { continue; }
                if (e.Tween == null)
                {
                    e.Done = true;
                    e.Callback?.Invoke();
                    continue;
                }
                Tween t = e.Tween;
                if (t.TargetGone) { continue; }
                t.Begin();
                if (pos >= e.At + t.m_Duration)
                {
                    e.Done = true;
                    t.Goto(t.m_Duration);
                    t.m_OnComplete?.Invoke();
                }
                else
                {
                    t.Goto(pos - e.At);
                }
            }
        }

        // Back to the start for the next loop: nested tweens are put back at their start values, latest first.
        internal override void Rewind()
        {
            for (int i = m_Entries.Count - 1; i >= 0; i--)
            {
                Entry e = m_Entries[i];
                e.Done = false;
                if (e.Tween != null && e.Tween.m_Started && !e.Tween.TargetGone) { e.Tween.Rewind(); }
            }
        }
    }

    static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - MathF.Pow(1f - t, 4f);
                case Ease.InOutQuart: return t < 0.5f ? 8f * MathF.Pow(t, 4f) : 1f - 8f * MathF.Pow(1f - t, 4f);
                case Ease.InExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) { return t; }
                    return MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * 2f * MathF.PI / 0.3f) + 1f;
                default: return t;
            }
        }
    }
}
