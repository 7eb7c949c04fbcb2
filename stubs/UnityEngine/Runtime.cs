// Stand-in for Unity's runtime statics: Time, Debug, Application, Screen, PlayerPrefs (a dictionary saved to a
// file under Application.persistentDataPath), Resources (blank placeholders), yield instructions, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// A fixed Engine.FrameTime each frame, unlike Unity, which measures the real time elapsed.
        /// </summary>
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        /// <summary>
        /// Equals time here; Unity advances fixedTime in fixedDeltaTime steps.
        /// </summary>
        public static float fixedTime => time;
        /// <summary>
        /// The simulated unscaled clock, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Reset() { time = 0; unscaledTime = 0; deltaTime = 0; timeScale = 1f; frameCount = 0; }
        internal static void Advance()
        {
            frameCount++;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += Engine.FrameTime;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        public static void Log(object message) => Engine.Write(LogType.Log, message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Write(LogType.Error, message?.ToString() ?? "Null");
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, Unknown = 42 }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Taken from GAME_DATA_DIR, else a fixed folder under the user's home, and created
                // on every read; Unity builds it from the company and product names.
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { Debug.Log("Application.Quit"); Engine.Quit(); }
        /// <summary>
        /// Only logs the address; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920x1080 and 96 dpi, whatever the display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static float dpi => 96f;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        internal static void Reload() => values = null;

        static void Set(string key, object v) => Values[key] = JsonSerializer.SerializeToElement(v);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public static class Resources
    {
        /// A registered asset at `path`, else a blank placeholder of the asked type named after the path.
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out var o) ? o : null;
        /// <summary>
        /// Unity gives null for a missing asset; here only GameObject, abstract and non-Object
        /// types do, and any other type gets a new blank instance named after the path's last
        /// segment, e.g. "ui/coin" gives "coin".
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (Engine.resources.TryGetValue(path, out var o) && type.IsInstanceOfType(o)) return o;
            if (type == typeof(GameObject) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = path.Substring(path.LastIndexOf('/') + 1);
            return blank;
        }
        public static Object[] LoadAll(string path, Type type) =>
            Engine.resources.Where(kv => kv.Key.StartsWith(path.TrimEnd('/') + "/") && type.IsInstanceOfType(kv.Value)).Select(kv => kv.Value).ToArray();
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; } = "";
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    // ----- yield instructions -----

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal Engine.Routine routine; }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; } = true;
        /// <summary>
        /// Only 0 or 1, unlike Unity, which reports progress in between.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }

    // ----- attributes -----

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    /// <summary>
    /// These attributes keep none of their arguments, unlike Unity, whose versions store them in
    /// fields.
    /// </summary>
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor exists, so m_Type1 and m_Type2 stay null; Unity also takes
        /// two or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        public int buildIndex => handle;
        public string name => Engine.TryScene(handle, out var s) ? s.name : "";
        public bool IsValid() => handle >= 0;
    }

    public static class SceneManager
    {
        internal static int activeHandle = -1;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => new Scene(activeHandle);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        public static void LoadScene(string sceneName)
        {
            int i = Engine.SceneIndex(sceneName);
            if (i < 0) Engine.Fault("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else Engine.RequestScene(i);
        }

        internal static void Reset() { activeHandle = -1; sceneLoaded = null; sceneUnloaded = null; }
        internal static void SetActive(int index) => activeHandle = index;
        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        internal static void RaiseUnloaded(Scene s) { if (s.IsValid()) sceneUnloaded?.Invoke(s); }
    }
}
