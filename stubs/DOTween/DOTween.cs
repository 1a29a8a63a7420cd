// Replacement for DOTween (DG.Tweening), not available here: tweens and sequences that really run
// on the host clock (UnityEngine.Host.Frame), with only the members the game's scripts call.
// Eases with OutQuad (DOTween's default). A tween starts on creation and takes its start value at
// its first update; tweens inside a Sequence are driven by it; a destroyed target stops silently.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart }

    /// <summary>Runs every live root tween (not those inside a Sequence) once per host frame.</summary>
    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            Host.Frame += Update;
            Host.Resetting += s_Tweens.Clear;
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween { s_Tweens.Add(t); return t; }

        internal static void Remove(Tween t) { s_Tweens.Remove(t); }

        /// <summary>Live root tweens whose target is the given object.</summary>
        internal static List<Tween> Of(object target)
        {
            return s_Tweens.FindAll(t => !t.m_Killed && ReferenceEquals(t.m_Target, target));
        }

        static void Update(float dt, float unscaledDt)
        {
            foreach (var t in s_Tweens.ToArray())
                if (!t.m_Killed && t.m_Owner == null)
                    t.Goto(t.m_Position += t.m_Unscaled ? unscaledDt : dt);
            s_Tweens.RemoveAll(t => t.m_Killed);
        }
    }

    public abstract class Tween
    {
        internal object m_Target;
        internal Sequence m_Owner;
        internal float m_Duration, m_Position;
        internal int m_Loops = 1, m_DoneLoops;
        internal bool m_Unscaled, m_Started, m_Complete, m_Killed;
        internal TweenCallback m_OnComplete, m_OnStepComplete;

        /// <summary>Loops to play: infinite (0 or less) is 1 inside a Sequence or with no duration.</summary>
        internal int LoopCount
        {
            get { return m_Loops > 0 ? m_Loops : m_Owner != null || m_Duration <= 0 ? 1 : int.MaxValue; }
        }

        internal float FullDuration { get { return m_Duration * LoopCount; } }

        internal abstract void Startup();
        internal abstract void Apply(float fraction);
        internal virtual void OnLoopRestart() { }

        internal virtual void Rewind()
        {
            m_Position = 0;
            m_DoneLoops = 0;
            m_Complete = false;
        }

        /// <summary>Moves to a (never decreasing) time from the start, raising the callbacks.</summary>
        internal void Goto(float position)
        {
            if (m_Killed || m_Complete)
                return;
            var target = m_Target as UnityEngine.Object;
            if (!ReferenceEquals(target, null) && target == null)
            {
                m_Killed = true;
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            int loops = LoopCount;
            // A small tolerance so that frames summing to the duration end it despite float rounding.
            while (m_DoneLoops < loops && position + 1e-4f >= (m_DoneLoops + 1) * m_Duration)
            {
                Apply(1f);
                if (m_Killed)
                    return;
                if (++m_DoneLoops < loops)
                    OnLoopRestart();
                if (m_OnStepComplete != null)
                    m_OnStepComplete();
                if (m_Killed || m_DoneLoops == 0)
                    return;
            }
            if (m_DoneLoops >= loops)
            {
                m_Complete = true;
                m_Killed |= m_Owner == null;
                if (m_OnComplete != null)
                    m_OnComplete();
                return;
            }
            Apply((position - m_DoneLoops * m_Duration) / m_Duration);
        }
    }

    /// <summary>A tween of one value of a target (kept as a Vector3; single values use x).</summary>
    public class Tweener : Tween
    {
        readonly Func<Vector3> m_Get;
        readonly Action<Vector3> m_Set;
        Vector3 m_From, m_To;

        internal Tweener(object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
        {
            m_Target = target;
            m_Get = get;
            m_Set = set;
            m_To = to;
            m_Duration = duration;
            DOTween.Add(this);
        }

        internal override void Startup() { m_From = m_Get(); }

        internal override void Apply(float f) { m_Set(m_From + (m_To - m_From) * (f * (2f - f))); }

        internal override void Rewind()
        {
            base.Rewind();
            if (m_Started)
                Apply(0f);
        }

        /// <summary>From(): the target jumps to the end value now and tweens back to its value.</summary>
        internal void SetFrom()
        {
            var current = m_Get();
            m_From = m_To;
            m_To = current;
            m_Started = true;
            m_Set(m_From);
        }
    }

    /// <summary>Tweens placed on a timeline; it drives them, they do not run on their own.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();
        float m_LastInsert;

        internal Sequence() { }

        internal Sequence Insert(float at, Tween t)
        {
            if (t == null || t.m_Owner != null || t.m_Killed || t == this)
                return this;
            DOTween.Remove(t);
            t.m_Owner = this;
            m_Items.Add(new KeyValuePair<float, Tween>(at, t));
            m_LastInsert = at;
            m_Duration = Math.Max(m_Duration, at + t.FullDuration);
            return this;
        }

        internal Sequence Append(Tween t) { return Insert(m_Duration, t); }
        internal Sequence Join(Tween t) { return Insert(m_LastInsert, t); }

        internal Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < m_Items.Count; i++)
                m_Items[i] = new KeyValuePair<float, Tween>(m_Items[i].Key + interval, m_Items[i].Value);
            m_Duration += interval;
            m_LastInsert = 0;
            return this;
        }

        internal override void Startup() { }

        internal override void Apply(float f)
        {
            float time = f * m_Duration;
            foreach (var item in m_Items.ToArray())
            {
                if (time < item.Key)
                    continue;
                item.Value.Goto(Math.Min(time - item.Key, item.Value.FullDuration));
                if (item.Value.m_Killed)
                {
                    m_Killed = true; // a nested target was destroyed: the whole Sequence stops
                    return;
                }
            }
        }

        internal override void OnLoopRestart()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
                m_Items[i].Value.Rewind();
        }

        internal override void Rewind()
        {
            base.Rewind();
            OnLoopRestart();
        }
    }

    /// <summary>Stored settings only (the game never applies them to a tween).</summary>
    public class TweenParams
    {
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal bool m_IsIndependentUpdate;

        public TweenParams SetLoops(int loops, LoopType loopType)
        {
            m_Loops = loops;
            m_LoopType = loopType;
            return this;
        }

        public TweenParams SetUpdate(bool isIndependentUpdate)
        {
            m_IsIndependentUpdate = isIndependentUpdate;
            return this;
        }
    }
}
