// Stand-in for UnityEngine.Object and ScriptableObject (Unity engine, not available here): names,
// a destroyed object reads as null, Instantiate copies a hierarchy as Unity does for prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        static int s_NextId;
        internal readonly int m_Id = ++s_NextId;
        string m_Name = string.Empty;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return this == (o as Object); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// This stub gives the short type name, as in "Enemy (GameObject)"; Unity prints the full
        /// name, as in "Enemy (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            // This stub can copy only a GameObject or a Component, and anything else, such as a
            // ScriptableObject or null, throws on this line; Unity also copies other objects and
            // throws an ArgumentException for null.
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var clone = CloneObject(go, null, map, pairs);
            foreach (var p in pairs)
                CopyFields(p.Key, p.Value, p.Key.GetType(), map);
            clone.name = go.name + "(Clone)";
            clone.IsPrefab = false;
            Host.Sync(clone);
            return original is GameObject ? (Object)clone : (Object)map[original];
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.IsPrefab = true;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            var t = go.transform;
            if (parent != null)
                t.SetParent(parent, false);
            t.localPosition = src.transform.localPosition;
            t.localScale = src.transform.localScale;
            t.eulerAngles = src.transform.eulerAngles;
            map[src] = go;
            map[src.transform] = t;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, t));
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                var copy = go.Attach(c.GetType());
                var b = c as Behaviour;
                if (b != null)
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in src.transform.m_Children.ToArray())
                CloneObject(child.gameObject, t, map, pairs);
            return go;
        }

        static bool IsStub(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // Engine stand-in types keep all their state; game types only what Unity serializes.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
                && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsStub(t) && !Serialized(f))
                        continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map, 0));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                return false;
            var ft = f.FieldType;
            if (typeof(Delegate).IsAssignableFrom(ft))
                return false;
            return ft.IsValueType || ft == typeof(string) || ft.IsArray || typeof(Object).IsAssignableFrom(ft)
                || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) || ft.IsSerializable || IsStub(ft);
        }

        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            object mapped;
            if (map.TryGetValue(value, out mapped))
                return mapped;
            if (value is Object)
                return value;
            if (depth > 10)
                return null;
            var del = value as Delegate;
            if (del != null)
            {
                Delegate result = null;
                foreach (var d in del.GetInvocationList())
                {
                    object target;
                    var one = d.Target != null && map.TryGetValue(d.Target, out target)
                        ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
                    result = Delegate.Combine(result, one);
                }
                return result;
            }
            var array = value as Array;
            if (array != null)
            {
                var a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    a.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
                return a;
            }
            var type = value.GetType();
            if (value is IList && type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                    list.Add(Copy(item, map, depth + 1));
                return list;
            }
            if (!type.IsSerializable && !IsStub(type))
                return value;
            var obj = RuntimeHelpers.GetUninitializedObject(type);
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(obj, Copy(f.GetValue(value), map, depth + 1));
            return obj;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
                Host.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target == null)
            {
                Debug.LogError("The Object you want to keep on load is null.");
                return;
            }
            var go = target as GameObject ?? ((Component)target).gameObject;
            // For a child object this stub keeps its root; Unity applies DontDestroyOnLoad only to
            // root objects and only warns when given a child.
            go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var c in Host.Components())
                if (c is T && c.gameObject.activeInHierarchy && c.gameObject.InScene)
                    list.Add((T)(Object)c);
            return list.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var c in Host.Components())
            {
                var t = c as T;
                if (t != null && c.gameObject.activeInHierarchy && c.gameObject.InScene)
                    return t;
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            // This stub names the instance after its type; in Unity a new instance's name is
            // empty.
            o.name = typeof(T).Name;
            return o;
        }
    }
}
