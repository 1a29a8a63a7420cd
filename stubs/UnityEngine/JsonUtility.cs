// Stand-in for UnityEngine.JsonUtility (Unity engine, not available here): System.Text.Json reads
// and writes the syntax, reflection maps it with Unity's rules: public fields and [SerializeField]
// non-public ones, base classes first (not properties, [NonSerialized], static or readonly fields);
// string, bool, numbers, enums (as int), arrays, List<T>, nested [Serializable] classes and structs
// (Vector2/3 as {"x":..,"y":..}). UnityEngine.Object references are skipped. Keys missing from the
// JSON keep the field's default; null strings, arrays and objects are written as "", [] and {...}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return default(T);
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                // T may derive from MonoBehaviour or ScriptableObject here and is simply
                // constructed and filled, unlike Unity, which throws for such types and points to
                // FromJsonOverwrite instead.
                return (T)Read(doc.RootElement, typeof(T), New(typeof(T)));
            }
        }

        /// <summary>
        /// Only the compact form exists in this stub; Unity also offers ToJson(obj, prettyPrint).
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
                return string.Empty;
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj, obj.GetType());
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static Type Element(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        static bool Supported(Type t)
        {
            if (t == typeof(string) || t.IsEnum || (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)))
                return true;
            // Here a list or array of lists or arrays passes when its innermost element does,
            // unlike Unity, which does not serialize such nested collections.
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
                return Supported(Element(t));
            // A field typed as UnityEngine.Object fails this test and is left out, unlike Unity's
            // JsonUtility, which writes such a reference as an object holding its instance ID.
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && !t.IsGenericTypeDefinition;
        }

        static List<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            var fields = new List<FieldInfo>();
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Supported(f.FieldType))
                        fields.Add(f);
            return fields;
        }

        static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static void Write(Utf8JsonWriter w, object value, Type type)
        {
            if (type == typeof(string))
                w.WriteStringValue((string)value ?? string.Empty);
            else if (type == typeof(bool))
                w.WriteBooleanValue((bool)value);
            else if (type == typeof(float))
                w.WriteNumberValue((float)value);
            else if (type == typeof(double))
                w.WriteNumberValue((double)value);
            else if (type == typeof(ulong))
                w.WriteNumberValue((ulong)value);
            else if (type.IsEnum || type.IsPrimitive)
                w.WriteNumberValue(Convert.ToInt64(value));
            else if (type.IsArray || IsList(type))
            {
                w.WriteStartArray();
                if (value != null)
                    foreach (var item in (IList)value)
                        Write(w, item, Element(type));
                w.WriteEndArray();
            }
            else
            {
                value = value ?? New(type);
                w.WriteStartObject();
                foreach (var f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(value), f.FieldType);
                }
                w.WriteEndObject();
            }
        }

        /// <summary>The value of e as type; a null or mismatched token keeps the current value.</summary>
        static object Read(JsonElement e, Type type, object current)
        {
            var kind = e.ValueKind;
            if (type == typeof(string))
                return kind == JsonValueKind.String ? e.GetString() : current;
            if (type == typeof(bool))
                return kind == JsonValueKind.True || kind == JsonValueKind.False ? e.GetBoolean() : current;
            if (type.IsEnum || type.IsPrimitive)
            {
                if (kind != JsonValueKind.Number)
                    return current;
                long l;
                bool integral = type != typeof(float) && type != typeof(double) && e.TryGetInt64(out l);
                object n = integral ? (object)e.GetInt64() : e.GetDouble();
                return type.IsEnum ? Enum.ToObject(type, Convert.ToInt64(n)) : Convert.ChangeType(n, type);
            }
            if (type.IsArray || IsList(type))
            {
                if (kind != JsonValueKind.Array)
                    return current;
                var elem = Element(type);
                var items = new List<object>();
                foreach (var item in e.EnumerateArray())
                    items.Add(Read(item, elem, elem.IsValueType ? New(elem) : null));
                IList list = type.IsArray ? (IList)Array.CreateInstance(elem, items.Count) : (IList)New(type);
                for (int i = 0; i < items.Count; i++)
                    if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            if (kind != JsonValueKind.Object)
                return current;
            var obj = current ?? New(type);
            foreach (var f in Fields(type))
            {
                JsonElement p;
                if (e.TryGetProperty(f.Name, out p))
                    f.SetValue(obj, Read(p, f.FieldType, f.GetValue(obj)));
            }
            return obj;
        }
    }
}
