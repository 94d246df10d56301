// Stand-in for the engine's JsonUtility: the engine serializer's rules over JSON (public and [SerializeField] fields,
// enums as numbers, nested [Serializable] types, arrays and lists; engine objects, dictionaries and properties skipped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Uses reflection over the fields that Fields picks. ToJson writes them recursively into a
    /// StringBuilder, and FromJson fills a new instance from a System.Text.Json document. A null
    /// field value is written as an empty default: an empty string, an empty array or list, or a
    /// new instance. Objects nested more than ten levels deep come out as {}. On reading, a nested
    /// object fills the instance its field already holds, while arrays and lists are rebuilt and
    /// any unreadable item becomes a default.
    /// </summary>
    public static class JsonUtility
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            if (!IsObjectType(obj.GetType())) return "{}";
            var sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (!IsObjectType(type) || typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            if (string.IsNullOrWhiteSpace(json)) return null;
            object result = New(type);
            using (JsonDocument doc = Parse(json)) Read(doc.RootElement, ref result);
            return result;
        }

        static JsonDocument Parse(string json)
        {
            try { return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        static bool IsObjectType(Type t) { return !t.IsPrimitive && !t.IsEnum && !t.IsArray && t != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(t); }

        static bool IsComposite(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
            return (t.IsValueType && t.Assembly == engine) || t.IsDefined(typeof(SerializableAttribute), false) && IsObjectType(t);
        }

        static bool IsSupported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            Type element = ElementType(t);
            if (element != null) return ElementType(element) == null && IsSupported(element);
            return IsComposite(t);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        // Serialized fields, base class first; engine base classes (Component, MonoBehaviour...) contribute none.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                if (t.Assembly != engine || t.IsValueType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSupported(f.FieldType))
                        yield return f;
        }

        static object New(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- writing ----

        static void Line(StringBuilder sb, bool pretty, int depth)
        {
            if (pretty) sb.Append('\n').Append(' ', depth * 4);
        }

        static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            sb.Append('{');
            if (depth > 10) { sb.Append('}'); return; }  // the engine's nesting limit
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                Line(sb, pretty, depth + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, depth + 1);
            }
            if (!first) Line(sb, pretty, depth);
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object value, Type type, bool pretty, int depth)
        {
            if (value == null) value = New(type);
            if (type == typeof(string)) WriteString(sb, (string)value);
            else if (type == typeof(bool)) sb.Append((bool)value ? "true" : "false");
            else if (type == typeof(char)) sb.Append((int)(char)value);
            else if (type.IsEnum) sb.Append(System.Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            else if (type == typeof(float)) sb.Append(Number(((float)value).ToString("R", CultureInfo.InvariantCulture)));
            else if (type == typeof(double)) sb.Append(Number(((double)value).ToString("R", CultureInfo.InvariantCulture)));
            else if (type.IsPrimitive) sb.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (ElementType(type) is Type element)
            {
                var list = (IList)value;
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    Line(sb, pretty, depth + 1);
                    WriteValue(sb, list[i], element, pretty, depth + 1);
                }
                if (list.Count > 0) Line(sb, pretty, depth);
                sb.Append(']');
            }
            else WriteObject(sb, value, pretty, depth);
        }

        static string Number(string text)
        {
            if (text.IndexOfAny(new[] { 'N', 'I' }) >= 0) return "\"" + text + "\"";  // NaN, Infinity
            return text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? text + ".0" : text;
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading: fields missing from the JSON keep their values; unknown names and mismatched kinds are ignored ----

        static void Read(JsonElement json, ref object target)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!json.TryGetProperty(f.Name, out JsonElement value)) continue;
                if (ReadValue(value, f.FieldType, f.GetValue(target), out object result)) f.SetValue(target, result);
            }
        }

        static bool ReadValue(JsonElement json, Type type, object current, out object result)
        {
            result = null;
            try
            {
                switch (json.ValueKind)
                {
                    case JsonValueKind.Null: case JsonValueKind.Undefined: return false;
                    case JsonValueKind.String:
                        if (type == typeof(string)) result = json.GetString();
                        else if (type.IsEnum) result = Enum.Parse(type, json.GetString());
                        else if (type == typeof(float) || type == typeof(double)) result = System.Convert.ChangeType(double.Parse(json.GetString(), CultureInfo.InvariantCulture), type);
                        else if (type == typeof(char) && json.GetString().Length == 1) result = json.GetString()[0];
                        return result != null;
                    case JsonValueKind.True: case JsonValueKind.False:
                        if (type != typeof(bool)) return false;
                        result = json.GetBoolean();
                        return true;
                    case JsonValueKind.Number:
                        if (type.IsEnum) result = Enum.ToObject(type, json.TryGetInt64(out long n) ? n : (long)json.GetDouble());
                        else if (type == typeof(char)) result = (char)json.GetInt32();
                        else if (type == typeof(decimal)) result = json.GetDecimal();
                        else if (type.IsPrimitive && type != typeof(bool)) result = json.TryGetInt64(out long i) && type != typeof(float) && type != typeof(double)
                            ? System.Convert.ChangeType(i, type) : System.Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
                        return result != null;
                    case JsonValueKind.Array:
                        Type element = ElementType(type);
                        if (element == null) return false;
                        var items = new List<object>();
                        foreach (JsonElement item in json.EnumerateArray())
                            items.Add(ReadValue(item, element, null, out object v) ? v : New(element));
                        IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                        for (int k = 0; k < items.Count; k++) { if (type.IsArray) list[k] = items[k]; else list.Add(items[k]); }
                        result = list;
                        return true;
                    case JsonValueKind.Object:
                        if (!IsComposite(type)) return false;
                        result = current ?? New(type);
                        Read(json, ref result);
                        return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException || e is ArgumentException) { }
            return false;
        }
    }
}
