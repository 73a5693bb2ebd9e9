// Stand-in for the Unity engine: a plain replacement with only the members this project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates engine runtime services: the host sets the clocks and input between frames, and
    /// scene loading and logging go to EngineHost. Resources are read from a folder beside the
    /// program, and player preferences live only in memory.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        internal static readonly HashSet<object> next = new HashSet<object>();
        static readonly HashSet<object> now = new HashSet<object>();

        internal static void NextFrame()
        {
            now.Clear();
            now.UnionWith(next);
            next.Clear();
        }

        internal static void Clear()
        {
            now.Clear();
            next.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return now.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return now.Contains("down" + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return now.Contains("up" + button);
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        /// <summary>
        /// Setting this only stores the value in this stub, whereas in Unity it shows or hides the
        /// system cursor.
        /// </summary>
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        LinuxPlayer
    }

    public enum SystemLanguage
    {
        English,
        Korean,
        Russian,
        Unknown
    }

    public static class Application
    {
        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer in this stub, whatever the machine, and isEditor is always false,
            // unlike Unity, which reports where it really runs.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>The language of the machine's culture, as the engine reads it from the system.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(CultureInfo.CurrentUICulture.Parent.EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
        }

        public static int loadedLevel
        {
            get { return EngineHost.current; }
        }

        public static string loadedLevelName
        {
            get { return EngineHost.SceneName(EngineHost.current); }
        }

        public static bool CanStreamedLevelBeLoaded(int index)
        {
            return EngineHost.SceneName(index) != string.Empty;
        }

        public static bool CanStreamedLevelBeLoaded(string name)
        {
            return EngineHost.SceneIndex(name) >= 0;
        }

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(EngineHost.SceneIndex(name));
        }

        public static void LoadLevel(int index)
        {
            EngineHost.RequestLoad(index);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return EngineHost.RequestLoadAsync(EngineHost.SceneIndex(name));
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return EngineHost.RequestLoadAsync(index);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Log?.Invoke(message?.ToString());
        }

        public static void LogError(object message)
        {
            EngineHost.Log?.Invoke("Error: " + message);
        }
    }

    /// <summary>Loads files under the Resources folder beside the program: .wav as AudioClip, text as TextAsset.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : LoadFile(file);
        }

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f).Select(LoadFile).ToArray() : new Object[0];
        }

        static Object LoadFile(string file)
        {
            if (!loaded.TryGetValue(file, out Object asset))
            {
                if (file.EndsWith(".wav"))
                {
                    byte[] data = File.ReadAllBytes(file);
                    asset = new AudioClip { length = BitConverter.ToInt32(data, 40) / (float)BitConverter.ToInt32(data, 28) };
                }
                else
                {
                    asset = new TextAsset { text = File.ReadAllText(file) };
                }
                asset.name = Path.GetFileNameWithoutExtension(file);
                loaded[file] = asset;
            }
            return asset;
        }
    }

    /// <summary>Keeps the saved values in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is not stored in this stub, whereas Unity's HeaderAttribute keeps it in a
        /// public header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
