// Part of the engine stand-in: Object.Instantiate. Copies a GameObject tree (or the tree of a
// component, or a ScriptableObject) with the serialized fields of its components, as Unity's
// serializer sees them: public or [SerializeField] fields (all fields under [SerializePrivateVariables]),
// not static/readonly/[NonSerialized], of serializable types (primitives, strings, enums, structs,
// Objects, arrays and List<T> of those, [Serializable] classes, copied deep). References to Objects
// inside the copied tree point at the copies; references outside stay. The copy then wakes up
// (Awake, OnEnable) if it is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                var copy = Create(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                FillDefaults(copy);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) { CopyFields(c, pair.Value, map); FillDefaults(pair.Value); }
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            root.activeFlag = source.activeFlag;
            if (root.activeInHierarchy) Host.Activated(root);
            return map[original];
        }

        // the copy is built inactive, so nothing wakes before its fields are set
        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.activeFlag = false;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            var st = source.transform;
            copy.transform.localPosition = st.localPosition;
            copy.transform.localRotation = st.localRotation;
            copy.transform.localScale = st.localScale;
            map[st] = copy.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Create(c.GetType());
                cc.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in st.children)
            {
                if (child.destroyed) continue;
                var cg = CopyTree(child.gameObject, map);
                cg.activeFlag = child.gameObject.activeFlag;
                cg.transform.SetParentQuiet(copy.transform);
            }
            return copy;
        }

        internal static Object Create(Type type) { return (Object)New(type); }
        internal static object New(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        // as Unity's serializer leaves them: no serialized string, array, list or plain class is null
        internal static void FillDefaults(object target, int depth = 0)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(target) != null || !CanSerialize(t) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(target, Activator.CreateInstance(t));
                else if (depth < 7)
                {
                    var value = New(t);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(from.GetType()))
                if (CanSerialize(f.FieldType))
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
        }

        // the fields Unity's serializer keeps, by type, base classes included
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly || IsHolder(t); t = t.BaseType)
            {
                bool all = t.IsDefined(typeof(SerializePrivateVariables), false);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || all || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral)
                        list.Add(f);
            }
            return fieldCache[type] = list.ToArray();
        }

        // the engine's own state holders (Renderer, AudioSource, ...) keep their state in public fields
        static bool IsHolder(Type t)
        {
            return t != null && t.Assembly == typeof(Object).Assembly && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object);
        }

        internal static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays or lists whose elements are themselves arrays or lists pass this check and
            // get copied, unlike Unity, whose serializer drops such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsSerializable;
            return t.IsSerializable;
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            // The copy takes the value's runtime type, unlike Unity's serializer, which goes by
            // the field's declared type: there a derived instance held in a base-typed field comes
            // back as the base type with only the base fields, while here it stays derived with
            // all its serialized fields.
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array a)
            {
                var arr = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, depth), i);
                return arr;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var item in list) l.Add(CopyValue(item, t.GetGenericArguments()[0], map, depth));
                return l;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
            if (depth > 7) return null;   // Unity's serializer stops nesting plain classes too
            object result = t.IsValueType ? value : New(t);
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }
}
