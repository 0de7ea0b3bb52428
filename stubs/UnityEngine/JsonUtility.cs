// Stand-in for UnityEngine's JsonUtility, on System.Text.Json with Unity's rules (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's rules: public fields and [SerializeField] private fields (base class first), no properties;
    /// nested values only of [Serializable] classes/structs, primitives, strings, enums (as numbers),
    /// arrays and List&lt;T&gt; of those; null class/array/list fields are written and read back as empty ones;
    /// missing keys keep the field initializers; unknown keys are ignored; ISerializationCallbackReceiver is called.
    /// </summary>
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            // Engine objects get no check here: a Material or Transform comes out as "{}", where
            // Unity throws an ArgumentException for engine types other than MonoBehaviour and
            // ScriptableObject.
            if (obj == null)
            {
                return "";
            }
            var options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            };
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, options))
            {
                WriteObject(writer, obj, 0);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            using JsonDocument doc = Parse(json);
            object obj = Create(type);
            return ReadObject(obj, doc.RootElement, 0);
        }

        static JsonDocument Parse(string json)
        {
            try
            {
                JsonDocument doc = JsonDocument.Parse(json);
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    doc.Dispose();
                    throw new ArgumentException("JSON must represent an object type.");
                }
                return doc;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        // ---- which fields and types Unity serializes ----

        static FieldInfo[] Fields(Type type)
        {
            return s_Fields.GetOrAdd(type, t =>
            {
                // Base classes first, down from (not including) the engine's own classes.
                var chain = new List<Type>();
                for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType) && !IsEngineClass(c); c = c.BaseType)
                {
                    chain.Insert(0, c);
                }
                return chain
                    .SelectMany(c => c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSupported(f.FieldType, true))
                    .ToArray();
            });
        }

        static bool IsEngineClass(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(JsonUtility).Assembly;
        }

        static bool IsSupported(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum)
            {
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            if (allowCollection && ElementType(t) is Type e)
            {
                return IsSupported(e, false);
            }
            return IsSerializableClass(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return !t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition && !typeof(Object).IsAssignableFrom(t)
                && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t);
        }

        // The element type of T[] or List<T>, or null.
        static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                return t.GetElementType();
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        static object Create(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static object EmptyValue(Type type)
        {
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            return Create(type);
        }

        // ---- writing ----

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            if (obj is ISerializationCallbackReceiver receiver)
            {
                receiver.OnBeforeSerialize();
            }
            w.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in Fields(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.FieldType, f.GetValue(obj), depth);
                }
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type type, object value, int depth)
        {
            if (type == typeof(string))
            {
                w.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                w.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(float) || type == typeof(double))
            {
                w.WriteRawValue(FormatReal(Convert.ToDouble(value), type == typeof(float)));
            }
            else if (type.IsEnum || type.IsPrimitive)
            {
                if (type == typeof(ulong) || (type.IsEnum && Enum.GetUnderlyingType(type) == typeof(ulong)))
                {
                    w.WriteNumberValue(Convert.ToUInt64(value));
                }
                else
                {
                    w.WriteNumberValue(Convert.ToInt64(value));
                }
            }
            else if (ElementType(type) is Type element)
            {
                w.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(w, element, item, depth);
                    }
                }
                w.WriteEndArray();
            }
            else
            {
                WriteObject(w, value ?? Create(type), depth + 1);
            }
        }

        // Unity writes whole floats as "1.0".
        static string FormatReal(double d, bool single)
        {
            if (double.IsNaN(d) || double.IsInfinity(d))
            {
                return "0.0";
            }
            string s = single ? ((float)d).ToString("R", CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture);
            return s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? s + ".0" : s;
        }

        // ---- reading ----

        static object ReadObject(object obj, JsonElement element, int depth)
        {
            if (element.ValueKind == JsonValueKind.Object && depth <= MaxDepth)
            {
                foreach (FieldInfo f in Fields(obj.GetType()))
                {
                    if (element.TryGetProperty(f.Name, out JsonElement v))
                    {
                        f.SetValue(obj, ReadValue(f.FieldType, v, f.GetValue(obj), depth));
                    }
                    if (f.GetValue(obj) == null && f.FieldType != typeof(string))
                    {
                        // Unity never leaves a class, array or list field null.
                        f.SetValue(obj, EmptyValue(f.FieldType));
                    }
                }
            }
            if (obj is ISerializationCallbackReceiver receiver)
            {
                receiver.OnAfterDeserialize();
            }
            return obj;
        }

        // A value of that type from the element; a value of the wrong kind keeps the current one.
        static object ReadValue(Type type, JsonElement v, object current, int depth)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.String when type == typeof(string):
                    return v.GetString();
                case JsonValueKind.Null when type == typeof(string):
                    return null;
                case JsonValueKind.Number when type == typeof(string):
                    return v.GetRawText();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return type == typeof(bool) ? v.GetBoolean() : current;
                case JsonValueKind.Number when type == typeof(bool):
                    return v.GetDouble() != 0;
                case JsonValueKind.Number when type.IsEnum:
                    return Enum.ToObject(type, v.TryGetInt64(out long l) ? l : (long)v.GetDouble());
                case JsonValueKind.Number when type.IsPrimitive:
                    return ReadNumber(type, v);
                case JsonValueKind.String when type.IsPrimitive && type != typeof(bool):
                    return double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? Convert.ChangeType(d, type) : current;
                case JsonValueKind.Array when ElementType(type) != null:
                    return ReadList(type, v, depth);
                case JsonValueKind.Object when !type.IsPrimitive && type != typeof(string) && ElementType(type) == null:
                    return ReadObject(current ?? Create(type), v, depth + 1);
                default:
                    return current;
            }
        }

        static object ReadNumber(Type type, JsonElement v)
        {
            if (type == typeof(float))
            {
                return (float)v.GetDouble();
            }
            if (type == typeof(double))
            {
                return v.GetDouble();
            }
            if (type == typeof(ulong))
            {
                return v.TryGetUInt64(out ulong u) ? u : (ulong)v.GetDouble();
            }
            if (type == typeof(char))
            {
                return (char)v.GetInt32();
            }
            long l = v.TryGetInt64(out long x) ? x : (long)v.GetDouble();
            return Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
        }

        static object ReadList(Type type, JsonElement v, int depth)
        {
            Type element = ElementType(type);
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (JsonElement item in v.EnumerateArray())
            {
                object start = element.IsValueType ? Activator.CreateInstance(element) : null;
                object value = ReadValue(element, item, start, depth);
                if (value == null && element != typeof(string))
                {
                    value = EmptyValue(element);
                }
                list.Add(value);
            }
            if (!type.IsArray)
            {
                return list;
            }
            Array array = Array.CreateInstance(element, list.Count);
            list.CopyTo(array, 0);
            return array;
        }
    }
}
