// Stand-in for Unity's Instantiate (not the engine): deep clone of a GameObject hierarchy or an asset, with references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> s_engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject)
        };

        // Without a parent the clone keeps the original's world position; under a parent, its local values.
        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            switch (original)
            {
                case GameObject go:
                    return CloneHierarchy(go, parent, map);
                case Component c:
                    CloneHierarchy(c.m_GameObject, parent, map);
                    return (Object)map[c];
                default:
                    var clone = (Object)NewInstance(original.GetType(), out bool _);
                    if (clone.GetInstanceID() == 0) clone.InitIdentity();
                    map[original] = clone;
                    CopyFields(original, clone, map);
                    clone.name = original.name + "(Clone)";
                    if (clone is ScriptableObject so) PlayerLoopStandIn.RegisterScriptable(so);
                    return clone;
            }
        }

        #region GameObjects
        static GameObject CloneHierarchy(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject root = Shell(original, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            root.m_Name = original.m_Name + "(Clone)";
            Transform t = root.m_Transform;
            if ((object)parent != null)
            {
                parent = parent.Main;
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            else t.localPosition = original.m_Transform.position;
            root.m_ActiveSelf = original.m_ActiveSelf;
            if (root.activeInHierarchy) PlayerLoopStandIn.HierarchyActivityChanged(root);
            return root;
        }

        // An inactive copy of the object and its children; components are built by their constructors, not yet filled.
        static GameObject Shell(GameObject original, Dictionary<object, object> map)
        {
            var go = new GameObject(original.m_Name) { m_ActiveSelf = false };
            Transform transform = go.m_Transform, from = original.m_Transform;
            transform.localPosition = from.localPosition;
            transform.localScale = from.localScale;
            transform.localRotation = from.localRotation;
            map[original] = go;
            map[from] = transform;
            foreach (Component c in original.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)clone).m_Enabled = b.m_Enabled;
                go.m_Components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject copy = Shell(child.m_GameObject, map);
                copy.m_ActiveSelf = child.m_GameObject.m_ActiveSelf;
                copy.m_Transform.m_Parent = transform;
                transform.m_Children.Add(copy.m_Transform);
            }
            return go;
        }
        #endregion

        #region Fields
        // Every instance field declared below the engine's base classes, base class fields first.
        static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !s_engineBases.Contains(t); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return s_fields[type] = list.ToArray();
        }

        // Data is copied deeply (Object references remapped). Runtime-only values keep what the clone's constructor gave them,
        // as in Unity: delegates and [NonSerialized] fields always, other runtime objects (non-[Serializable] classes, System
        // types other than arrays, lists and dictionaries) unless the constructor left the field null, where the source's is shared.
        static void CopyFields(object source, object target, Dictionary<object, object> map, bool constructed = true)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                object value = f.GetValue(source);
                if (constructed && (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
                if (IsRuntimeObject(value))
                {
                    if (!constructed || f.GetValue(target) == null) f.SetValue(target, value);
                    continue;
                }
                f.SetValue(target, Copy(value, map));
            }
        }

        static bool IsRuntimeObject(object value)
        {
            if (value == null || value is string || value is Object || value is Array || value is IDictionary) return false;
            Type type = value.GetType();
            if (type.IsValueType || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return value is Delegate || IsSystem(type) || !type.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsSystem(Type type) => type.Namespace != null && type.Namespace.StartsWith("System");

        static object Copy(object value, Dictionary<object, object> map)
        {
            // Null stays null in this stub, unlike Unity's serializer, which gives a null field of
            // a [Serializable] class type a new instance in the clone unless the field is marked
            // [SerializeReference].
            if (value == null) return null;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
            if (value is Object uo) return map.TryGetValue(uo, out object mapped) ? mapped : uo;
            if (IsRuntimeObject(value)) return value;
            // Each value is copied once here, and every field that points at it gets that same
            // copy, unlike Unity's serializer, which gives each field its own copy unless the
            // field is marked [SerializeReference].
            if (!type.IsValueType && map.TryGetValue(value, out object done)) return done;
            switch (value)
            {
                case Array array:
                    Array a = Array.CreateInstance(type.GetElementType(), array.Length);
                    map[value] = a;
                    for (int i = 0; i < array.Length; i++) a.SetValue(Copy(array.GetValue(i), map), i);
                    return a;
                case IList list:
                    var l = (IList)Activator.CreateInstance(type, list.Count);
                    map[value] = l;
                    foreach (object item in list) l.Add(Copy(item, map));
                    return l;
                // Dictionaries are deep-copied in this stub, unlike Unity's serializer, which
                // skips Dictionary fields, so a Unity clone keeps whatever dictionary its
                // constructor gave it.
                case IDictionary dict:
                    if (type.GetConstructor(Type.EmptyTypes) == null) return value;
                    var d = (IDictionary)Activator.CreateInstance(type);
                    map[value] = d;
                    foreach (DictionaryEntry e in dict) d[Copy(e.Key, map)] = Copy(e.Value, map);
                    return d;
            }
            if (type.IsValueType)
            {
                if (IsSystem(type)) return value;
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, boxed, map, false);
                return boxed;
            }
            // The copy has the value's own runtime type, unlike Unity, which builds the field's
            // declared type unless the field is marked [SerializeReference], so derived-class data
            // is lost there.
            object clone = NewInstance(type, out bool constructed);
            map[value] = clone;
            CopyFields(value, clone, map, constructed);
            return clone;
        }

        static object NewInstance(Type type, out bool constructed)
        {
            constructed = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            return constructed ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }
        #endregion
    }
}
