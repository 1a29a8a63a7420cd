// Stand-in for UnityEngine.Events (Unity engine, not available here): UnityAction delegates and
// UnityEvent with runtime listeners only (no inspector-set persistent calls).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        // A plain generic List, so Instantiate copies it and points listeners at the copies.
        List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.RemoveAll(c => c.Equals(call)); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        /// <summary>Calls the listeners present when Invoke starts.</summary>
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }

    public abstract class UnityEvent<T0>
    {
        List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.RemoveAll(c => c.Equals(call)); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var c in m_Calls.ToArray()) c(arg0); }
    }
}
