// Stand-in for the Unity engine's Object: names, destruction (deferred Destroy, DestroyImmediate),
// Unity's null comparison of destroyed objects, and Instantiate of prefabs and scene hierarchies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId = 1;
        readonly int m_InstanceId = s_NextId++;
        internal bool m_Destroyed;
        string m_Name = string.Empty;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return m_InstanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        /// <summary>Destroyed at the end of the frame, or once t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Host.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.Components).Where(c => type.IsInstanceOfType(c)).ToArray<Object>();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// <summary>
        /// Clones a GameObject, or the GameObject of a Component and returns the clone's matching
        /// component. Serialized fields are copied; references into the original hierarchy point
        /// at the clone. Awake and OnEnable run once the whole clone exists.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Material m) return new Material(m);
            if (original is Texture2D tex) return tex.Copy();
            GameObject source = original is GameObject go ? go : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Cloner.CloneHierarchy(source, null, map);
            clone.name = source.name + "(Clone)";
            Cloner.CopyFields(map);
            clone.ActivateHierarchy();
            return map[original];
        }
    }
}
