// Stand-in for Unity's JsonUtility (not the engine): a real JSON writer/reader following Unity's serialization field rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        #region API
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            Type type = obj.GetType();
            if (type.IsPrimitive || obj is string || type.IsEnum || IsCollection(type)) return "{}";
            var sb = new StringBuilder();
            WriteObject(sb, obj, type, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            if (typeof(Object).IsAssignableFrom(typeof(T)))
                throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{typeof(T).Name}.'");
            object target = NewInstance(typeof(T));
            Fill(target, JsonParser.ParseObject(json), 0);
            return (T)target;
        }
        #endregion

        #region Field rules
        // Public or [SerializeField] instance fields, not readonly or [NonSerialized], of a serializable type; base class fields first.
        static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !IsEngineBase(t); t = t.BaseType)
            {
                var level = new List<FieldInfo>();
                // A [SerializeReference] field is read and written here like a plain by-value
                // field, and one whose declared type is abstract or an interface is skipped,
                // whereas Unity's [SerializeReference] exists to hold null, abstract, interface
                // and polymorphic references.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.IsDefined(typeof(SerializeReference), false))
                        && IsSerializable(f.FieldType, true))
                        level.Add(f);
                list.InsertRange(0, level);
            }
            return s_fields[type] = list.ToArray();
        }

        static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            if (IsCollection(t)) return allowCollection && IsSerializable(ElementType(t), false);
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsCollection(Type t) => t.IsArray ? t.GetArrayRank() == 1 : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        static object NewInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }
        #endregion

        #region Writing
        static void WriteObject(StringBuilder sb, object obj, Type type, int depth)
        {
            FieldInfo[] fields = depth > MaxDepth ? Array.Empty<FieldInfo>() : Fields(type);
            if (fields.Length == 0) { sb.Append("{}"); return; }
            sb.Append('{');
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, fields[i].Name);
                sb.Append(':');
                WriteValue(sb, fields[i].GetValue(obj), fields[i].FieldType, depth + 1);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object value, Type type, int depth)
        {
            if (type == typeof(string)) { WriteString(sb, (string)value ?? ""); return; }
            if (type == typeof(bool)) { sb.Append((bool)value ? "true" : "false"); return; }
            if (type == typeof(float)) { WriteFloat(sb, (float)value, ((float)value).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (type == typeof(double)) { WriteFloat(sb, (double)value, ((double)value).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (type == typeof(char)) { sb.Append((int)(char)value); return; }
            if (type.IsPrimitive || type.IsEnum) { sb.Append(Convert.ToString(type.IsEnum ? Convert.ChangeType(value, Enum.GetUnderlyingType(type)) : value, CultureInfo.InvariantCulture)); return; }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = (Object)value;
                sb.Append("{\"instanceID\":").Append(o == null ? 0 : o.GetInstanceID()).Append('}');
                return;
            }
            if (IsCollection(type))
            {
                Type element = ElementType(type);
                var items = (IList)value;
                if (items == null || items.Count == 0) { sb.Append("[]"); return; }
                sb.Append('[');
                for (int i = 0; i < items.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    WriteValue(sb, items[i], element, depth + 1);
                }
                sb.Append(']');
                return;
            }
            // A null serializable class is written as a default instance, as Unity does (it has no null for them).
            WriteObject(sb, value ?? (depth > MaxDepth ? null : NewInstance(type)), type, depth);
        }

        static void WriteFloat(StringBuilder sb, double value, string text)
        {
            if (double.IsNaN(value)) sb.Append("NaN");
            else if (double.IsInfinity(value)) sb.Append(value > 0 ? "Infinity" : "-Infinity");
            else sb.Append(text);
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
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("X4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
        #endregion

        #region Reading
        // Fields missing from the JSON keep their current values.
        static void Fill(object target, Dictionary<string, object> json, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!TryGet(json, f, out object node)) continue;
                f.SetValue(target, Read(node, f.FieldType, f.GetValue(target), depth + 1));
            }
        }

        static bool TryGet(Dictionary<string, object> json, FieldInfo f, out object node)
        {
            if (json.TryGetValue(f.Name, out node)) return true;
            foreach (FormerlySerializedAsAttribute old in f.GetCustomAttributes(typeof(FormerlySerializedAsAttribute), false))
                if (json.TryGetValue(old.oldName, out node)) return true;
            return false;
        }

        static object Read(object node, Type type, object current, int depth)
        {
            if (type == typeof(string)) return node as string ?? (node is JsonParser.Number n ? n.Text : current);
            if (type == typeof(bool)) return node is bool b ? b : node is JsonParser.Number bn ? bn.Text != "0" : current;
            if (type.IsEnum)
            {
                if (node is string name) return Enum.TryParse(type, name, out object parsed) ? parsed : current;
                return node is JsonParser.Number en ? Enum.ToObject(type, (long)en.ToDouble()) : current;
            }
            if (type == typeof(char)) return node is JsonParser.Number cn ? (char)(int)cn.ToDouble() : node is string cs && cs.Length > 0 ? cs[0] : current;
            if (type.IsPrimitive) return node is JsonParser.Number num ? num.To(type) : node is bool nb ? Convert.ChangeType(nb ? 1 : 0, type) : current;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!(node is Dictionary<string, object> pptr) || !pptr.TryGetValue("instanceID", out object id) || !(id is JsonParser.Number idn)) return current;
                Object found = Object.FromInstanceID((int)idn.ToDouble());
                return type.IsInstanceOfType(found) ? found : null;
            }
            if (IsCollection(type))
            {
                if (!(node is List<object> items)) return current;
                Type element = ElementType(type);
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in items) list.Add(Read(item, element, element.IsValueType ? Activator.CreateInstance(element) : null, depth));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (!(node is Dictionary<string, object> obj) || depth > MaxDepth) return current;
            object target = current ?? NewInstance(type);
            Fill(target, obj, depth);
            return target;
        }
        #endregion
    }
}
