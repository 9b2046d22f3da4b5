// Stand-in for Unity's engine: Cloner, what Object.Instantiate does (copies a hierarchy the way Unity serializes it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<(Type, bool), FieldInfo[]> plans = new Dictionary<(Type, bool), FieldInfo[]>();

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component)
                source = ((Component)original).gameObject;
            // Unity's Instantiate also copies other Objects, such as ScriptableObjects and
            // materials. This stub takes only GameObjects and components and throws for anything
            // else.
            if ((object)source == null)
                throw new ArgumentException("Only GameObjects and components can be instantiated here: " + original.name);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> originals = new List<Component>();
            GameObject clone = CloneTree(source.transform, map, originals);
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            t.localPosition = position ?? source.transform.position;
            t.localRotation = rotation ?? source.transform.rotation;
            foreach (Component from in originals)
            {
                Component to = (Component)map[from];
                bool script = from is MonoBehaviour;
                foreach (FieldInfo f in Plan(from.GetType(), script))
                    f.SetValue(to, Copy(f.GetValue(from), map, script));
                if (from is Behaviour)
                    ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
            }
            foreach (Component c in clone.GetComponentsInChildren<Component>(true))
                Engine.ComponentAdded(c);
            Engine.RefreshHierarchy(clone);
            return original is Component ? (Object)map[original] : clone;
        }

        static GameObject CloneTree(Transform source, Dictionary<object, object> map, List<Component> originals)
        {
            GameObject from = source.gameObject;
            GameObject go = new GameObject(from.name);
            go.tag = from.tag;
            go.SetActiveRaw(from.activeSelf);
            Transform t = go.transform;
            t.localPosition = source.localPosition;
            t.localRotation = source.localRotation;
            t.localScale = source.localScale;
            map[from] = go;
            map[source] = t;
            foreach (Component c in from.components)
            {
                if (c is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
                originals.Add(c);
            }
            for (int i = 0; i < source.childCount; i++)
                CloneTree(source.GetChild(i), map, originals).transform.AttachRaw(t);
            return go;
        }

        // The fields Instantiate copies: for scripts what Unity serializes, for engine components all of them.
        static FieldInfo[] Plan(Type type, bool script)
        {
            FieldInfo[] plan;
            if (plans.TryGetValue((type, script), out plan))
                return plan;
            Type stop = typeof(object);
            if (typeof(Component).IsAssignableFrom(type))
                stop = script ? typeof(MonoBehaviour) : typeof(Behaviour).IsAssignableFrom(type) ? typeof(Behaviour) : typeof(Component);
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (script && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Serializable(f.FieldType)))
                        continue;
                    fields.Add(f);
                }
            }
            plan = fields.ToArray();
            plans[(type, script)] = plan;
            return plan;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract)
                return false;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && SerializableElement(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableElement(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly)
                return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool SerializableElement(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(t);
        }

        static object Copy(object value, Dictionary<object, object> map, bool script)
        {
            // A null field of a Serializable class type stays null in the clone here. Unity's
            // serializer has no null for such classes, so in Unity the clone would get a new
            // default instance instead.
            if (value == null)
                return null;
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate)
                return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1)
                    for (int i = 0; i < array.Length; i++)
                        copy.SetValue(Copy(array.GetValue(i), map, script), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    copy.Add(Copy(item, map, script));
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry entry in (IDictionary)value)
                    copy[Copy(entry.Key, map, script)] = Copy(entry.Value, map, script);
                return copy;
            }
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType)
                return value;
            // The copy keeps the value's runtime type, so a derived object held in a base-typed
            // field stays derived. Unity serializes plain fields by their declared type and would
            // reduce it to the base class.
            if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? RuntimeHelpers.GetUninitializedObject(t)
                    : Activator.CreateInstance(t, true);
                foreach (FieldInfo f in Plan(t, script))
                    f.SetValue(copy, Copy(f.GetValue(value), map, script));
                return copy;
            }
            return value;
        }
    }
}
