// Stand-in for the Unity engine's player loop, driven by the host program: one Frame call advances
// the time and runs Start, Update, coroutines, LateUpdate, the timed built-in components, the end
// of the frame and the deferred destroys. The host also registers the prefabs that Resources.Load
// gives and feeds the touches that Input reports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Touch> PendingTouches = new List<Touch>();
        internal static bool BuildingAssets;

        internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Objects.Add(go); }
        internal static void Unregister(GameObject go) { s_Objects.Remove(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToList(); }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>Builds a prefab: objects created inside build are assets (no messages, not in the scene).</summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> build)
        {
            bool wasBuilding = BuildingAssets;
            BuildingAssets = true;
            try
            {
                GameObject prefab = build();
                s_Prefabs[path] = prefab;
                return prefab;
            }
            finally { BuildingAssets = wasBuilding; }
        }

        internal static GameObject FindPrefab(string path)
        {
            GameObject prefab;
            return s_Prefabs.TryGetValue(path.Replace('\\', '/'), out prefab) ? prefab : null;
        }

        /// <summary>A touch that Input reports during the next frame; a point off the screen is refused, as no device gives one.</summary>
        public static void Touch(int fingerId, TouchPhase phase, Vector2 position)
        {
            if (position.x < 0f || position.y < 0f || position.x > Screen.width || position.y > Screen.height)
                throw new ArgumentOutOfRangeException(nameof(position), position, "a touch off the " + Screen.width + "x" + Screen.height + " screen");
            PendingTouches.Add(new Touch { fingerId = fingerId, phase = phase, position = position });
        }

        /// <summary>Destroys every object and forgets prefabs, time and input: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToList()) Object.DestroyImmediate(go);
            s_Objects.Clear();
            s_PendingDestroys.Clear();
            s_Prefabs.Clear();
            PendingTouches.Clear();
            Exceptions.Clear();
            Input.s_Touches = new Touch[0];
            Time.Reset();
            PlayerPrefs.DeleteAll();
        }

        public static void Frame(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            Input.s_Touches = PendingTouches.ToArray();
            PendingTouches.Clear();

            foreach (MonoBehaviour b in Behaviours().Where(b => !b.m_Started).ToList())
            {
                if (b.m_Started || !b.isActiveAndEnabled || b.m_Destroyed) continue;
                b.m_Started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours().ToList())
                if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) Send(b, "Update");
            foreach (Coroutine c in Routines()) c.Step(Coroutine.Moment.Frame);
            foreach (MonoBehaviour b in Behaviours().ToList())
                if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) Send(b, "LateUpdate");
            foreach (ITimed timed in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<ITimed>().ToList())
                timed.Advance(deltaTime);
            foreach (Coroutine c in Routines()) c.Step(Coroutine.Moment.EndOfFrame);

            List<KeyValuePair<Object, float>> due = s_PendingDestroys.Where(p => p.Value <= Time.time).ToList();
            s_PendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var pair in due) Object.DestroyImmediate(pair.Key);
        }

        /// <summary>Runs frames until the condition holds; false if it never did within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 1000, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame(deltaTime);
            }
            return condition();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(g => g.Components).OfType<MonoBehaviour>();
        }

        static List<Coroutine> Routines()
        {
            return Behaviours().SelectMany(b => b.m_Coroutines).ToList();
        }

        /// <summary>Calls a message method (private or public, declared anywhere up the hierarchy).</summary>
        internal static void Send(Component target, string message)
        {
            MethodInfo method = FindMessage(target.GetType(), message, null);
            if (method == null) return;
            object result = Guard(() => method.Invoke(target, null));
            if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        /// <summary>The exceptions that scripts threw inside the loop; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static object Guard(Func<object> call)
        {
            try { return call(); }
            catch (Exception e) { Report(e); return null; }
        }

        internal static void Report(Exception e)
        {
            Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            Exceptions.Add(inner);
            Debug.LogException(inner);
        }

        internal static MethodInfo FindMessage(Type type, string name, object argument)
        {
            var key = (type, name + (argument == null ? "" : "/1"));
            MethodInfo found;
            if (s_Messages.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= (argument == null ? 0 : 1))
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            s_Messages[key] = found;
            return found;
        }
    }

    /// <summary>A built-in component whose state moves on with the frame (animation, audio, particles).</summary>
    internal interface ITimed
    {
        void Advance(float deltaTime);
    }
}
