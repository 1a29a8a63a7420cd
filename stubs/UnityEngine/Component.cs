// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour, Transform and the coroutine types
// (Unity engine, not available here). The host loop (Host.cs) runs their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null)
                    Host.SyncBehaviour(mb);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy && gameObject.InScene; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_On;
        internal bool m_Started;

        public void Invoke(string methodName, float time) { Host.s_Invokes.Add(new Host.Pending(this, methodName, Time.time + time)); }
        public void CancelInvoke() { Host.s_Invokes.RemoveAll(p => p.owner == this); }
        public void CancelInvoke(string methodName) { Host.s_Invokes.RemoveAll(p => p.owner == this && p.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            Host.s_Coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopAllCoroutines() { Host.StopCoroutines(this); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool done;
        float m_WaitUntil;
        Coroutine m_Inner;
        internal int m_Frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; m_Stack.Push(routine); }

        internal bool Ready { get { return !done && Time.time >= m_WaitUntil && (m_Inner == null || m_Inner.done) && m_Frame != Time.frameCount; } }

        /// <summary>Runs the routine to its next yield.</summary>
        internal void Step()
        {
            m_Frame = Time.frameCount;
            m_Inner = null;
            while (!done && m_Stack.Count > 0)
            {
                var top = m_Stack.Peek();
                if (!top.MoveNext())
                {
                    m_Stack.Pop();
                    continue;
                }
                var current = top.Current;
                var wait = current as WaitForSeconds;
                if (wait != null)
                    m_WaitUntil = Time.time + wait.m_Seconds;
                else if (current is Coroutine)
                    m_Inner = (Coroutine)current;
                else if (current is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)current);
                    if (current is CustomYieldInstruction)
                        return;
                    continue;
                }
                return;
            }
            done = true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalScale = Vector3.one;
        Vector3 m_Euler;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        /// <summary>
        /// Angles read back exactly as set in this stub, unlike Unity, which stores a rotation and
        /// returns angles in 0 to 360, so a value set as -90 reads back as 270.
        /// </summary>
        public Vector3 eulerAngles { get { return m_Euler; } set { m_Euler = value; } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 position
        {
            // Position ignores rotation here: a child's offset is only scaled by the parent's
            // lossyScale, and eulerAngles never turns it, unlike Unity, where parent rotation also
            // turns the child's offset and affects lossyScale.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale); }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position;
            var scale = lossyScale;
            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null)
                p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                m_LocalScale = p == null ? scale : Divide(scale, p.lossyScale);
            }
            Host.Sync(gameObject);
        }

        public void Translate(Vector3 translation) { position = position + translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here anchoredPosition is simply the x and y of localPosition, unlike Unity, where it is
        /// the pivot's offset from the anchor reference point and generally differs from
        /// localPosition.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    }
}
