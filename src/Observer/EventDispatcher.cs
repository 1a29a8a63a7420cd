/*
 * Extension methods on MonoBehaviour keep a static list of listeners per EventID: RegisterListener
 * appends an owner and callback, and PostEvent prunes destroyed owners, then calls each callback
 * with the sender and param.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Observer
{
    /// <summary>
    /// Events between MonoBehaviours; a listener whose MonoBehaviour was destroyed is dropped.
    /// </summary>
    public static class EventDispatcher
    {
        class Listener
        {
            public MonoBehaviour Owner;
            public Action<Component, object> Callback;
        }

        static Dictionary<EventID, List<Listener>> m_Listeners = new Dictionary<EventID, List<Listener>>();

        public static void RegisterListener(this MonoBehaviour owner, EventID id, Action<Component, object> callback)
        {
            List<Listener> list;
            if (!m_Listeners.TryGetValue(id, out list))
            {
                list = new List<Listener>();
                m_Listeners[id] = list;
            }
            // Duplicates are not checked, so registering the same callback twice makes it run
            // twice per post.
            list.Add(new Listener { Owner = owner, Callback = callback });
        }

        public static void PostEvent(this MonoBehaviour sender, EventID id, object param = null)
        {
            List<Listener> list;
            if (!m_Listeners.TryGetValue(id, out list))
                return;
            // Unity's == reports a destroyed MonoBehaviour as equal to null, so this drops
            // listeners whose owner is gone.
            list.RemoveAll(x => x.Owner == null);
            // A copy, so a callback may register listeners.
            foreach (var listener in list.ToArray())
                listener.Callback(sender, param);
        }
    }
}
