// Stand-in for the Unity engine's serialization as Instantiate uses it: a hierarchy is cloned, the
// serialized fields (public or [SerializeField], not static) are copied, and references into the
// original hierarchy are pointed at the clone; other fields keep their initialisers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            clone.SetActiveSilently(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            if (parent != null)
            {
                clone.transform.DetachFromParent();
                clone.transform.AttachTo(parent);
            }
            foreach (Component component in source.Components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.AttachComponent(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
                CloneHierarchy(child.gameObject, clone.transform, map);
            return clone;
        }

        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.ToList())
                if (pair.Key is Component)
                    CopyObject(pair.Key, pair.Value, map);
        }

        static void CopyObject(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
                field.SetValue(target, CopyValue(field.GetValue(source), map));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && IsSerializable(f.FieldType))
                        yield return f;
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            // Arrays and lists of arrays or lists pass this check and are copied, and so do
            // multidimensional arrays; Unity's serializer skips nested containers and
            // multidimensional arrays.
            if (type.IsArray) return IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsGenericType) return false;
            return type.IsSerializable || (type.IsValueType && type.Namespace == "UnityEngine");
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null stays null in the clone here, whereas Unity's serializer gives the clone a
            // new, empty instance for a null field of a serializable class, list or array.
            if (value == null) return null;
            if (value is Object obj)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            object target = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyObject(value, target, map);
            return target;
        }
    }
}
