// Stand-in for Unity's legacy Animation, AnimationClip, AnimationEvent and Animator (Unity
// engine, not available here). Nothing is drawn: a playing clip only keeps its time, and its
// events are sent with SendMessage when that time comes. Animator keeps the state it was told.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public SendMessageOptions messageOptions;
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        /// <summary>Length in seconds; settable in the stand-in, where no curves give it.</summary>
        public float length { get; set; }
        public AnimationEvent[] events { get { return m_Events.ToArray(); } }
        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    public class Animation : Behaviour
    {
        static readonly List<Animation> s_Playing = new List<Animation>();
        readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        AnimationClip m_Current;
        float m_Time;

        static Animation() { Host.Resetting += () => s_Playing.Clear(); }

        public bool playAutomatically { get; set; } = true;
        public AnimationClip clip { get; set; }
        public bool isPlaying { get { return m_Current != null; } }

        public void AddClip(AnimationClip clip, string newName) { m_Clips[newName] = clip; }

        public bool Play()
        {
            if (clip == null)
                return false;
            m_Current = clip;
            m_Time = 0;
            if (!s_Playing.Contains(this))
                s_Playing.Add(this);
            return true;
        }

        public bool Play(string animation)
        {
            AnimationClip c;
            if (!m_Clips.TryGetValue(animation, out c))
                return false;
            clip = c;
            return Play();
        }

        public void Stop() { m_Current = null; }

        internal static void Tick(float dt)
        {
            foreach (var a in s_Playing.ToArray())
            {
                var c = a.m_Current;
                if (a == null || c == null || !a.isActiveAndEnabled)
                {
                    if (a == null || c == null)
                        s_Playing.Remove(a);
                    continue;
                }
                float from = a.m_Time;
                a.m_Time += dt;
                foreach (var e in c.events.Where(e => (e.time > from || (from == 0 && e.time == 0)) && e.time <= a.m_Time))
                    a.SendMessage(e.functionName, e.messageOptions);
                if (a.m_Time >= c.length && a.m_Current == c)
                {
                    a.m_Current = null;
                    s_Playing.Remove(a);
                }
            }
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last crossfaded to (stand-in: no state machine runs).</summary>
        public string State { get; private set; }
        public void CrossFade(string stateName, float transitionDuration) { State = stateName; }
    }
}
