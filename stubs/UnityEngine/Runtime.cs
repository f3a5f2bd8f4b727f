// Stand-in for the Unity engine's runtime services: Debug (console), Time, PlayerPrefs (in memory),
// Application, LayerMask (a table of layer names), Screen (sized by the host), Input (the touches
// the host feeds), Resources (text assets from the Resources folder, registered prefabs, blank
// art), and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            time += delta;
            frameCount++;
        }

        internal static void Reset() { deltaTime = 0f; time = 0f; frameCount = 0; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { object v; return s_Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return s_Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void DeleteAll() { s_Values.Clear(); }
        /// <summary>
        /// Save does nothing, and the values live only in a static dictionary in memory, so they
        /// are gone when the process ends. Unity writes them to persistent storage.
        /// </summary>
        public static void Save() { }
    }

    public enum SystemLanguage { English, French, Spanish, German, Italian, Portuguese, Japanese, Chinese, Unknown }

    public static class Application
    {
        /// <summary>
        /// This stub always returns true, even outside play, unlike Unity.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>The folder the game owns; the host may point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-data");

        /// <summary>
        /// This stub only writes the URL to the console. Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "GUI", "Canvas", "Render", "Character", "Mask" };

        public int value;

        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
        public static int GetMask(params string[] layerNames) { return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l)); }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 768;
        public static int height { get; private set; } = 1024;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public static class Input
    {
        internal static Touch[] s_Touches = new Touch[0];

        public static Touch[] touches { get { return s_Touches; } }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;

        public TextAsset(string text) { m_Text = text; }

        public string text { get { return m_Text; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
    }

    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json" };

        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// A text file under the Resources folder gives a TextAsset; a registered prefab gives the
        /// prefab, or its component of the asked type. Art is not shipped: a texture or a sound
        /// (asked for by type, or found under Textures/ or Audio/) is a blank placeholder.
        /// Anything else is missing: null, as Unity gives.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            path = path.Replace('\\', '/').Replace("//", "/");
            bool untyped = type == typeof(Object);
            if (type == typeof(Texture2D) || type == typeof(Texture) || (untyped && path.StartsWith("Textures/"))) return new Texture2D(4, 4) { name = Path.GetFileName(path) };
            if (type == typeof(AudioClip) || (untyped && path.StartsWith("Audio/"))) return new AudioClip(Path.GetFileName(path), 1f);
            GameObject prefab = Host.FindPrefab(path);
            if (prefab != null)
                return type.IsAssignableFrom(typeof(GameObject)) ? prefab : typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string extension in s_TextExtensions)
            {
                string file = Path.Combine(Root, path + extension);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static void UnloadUnusedAssets() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws the sphere in the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
