// Stand-in for Unity's static services: Application, Screen, Time, Input, Resources, Debug and WWW.
// The host (EngineHost) feeds input and is told what would reach the platform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath => Folder("PERSISTENT_DATA_PATH", "persistent");
        public static string dataPath => Folder("DATA_PATH", "data");

        static string Folder(string variable, string fallback)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".strip-puzzle", fallback);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The scene is replaced at the end of the frame.</summary>
        public static void LoadLevel(string name) => EngineHost.pendingScene = name;

        /// <summary>The run ends after the frame.</summary>
        public static void Quit() => EngineHost.QuitRequested = true;

        public static void OpenURL(string url) => EngineHost.Output("url " + url);

        public static void CaptureScreenshot(string filename) =>
            File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields in this stub. Unity's Screen.width and Screen.height are
        /// read-only and report the real window size.
        /// </summary>
        public static int width = 1100;
        public static int height = 700;
    }

    public static class Time
    {
        /// <summary>
        /// This stub always reports 1/60 of a second. Unity measures the real time since the last
        /// frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Input
    {
        internal static Vector2 pointer;
        internal static bool held, wasHeld;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>Pixels with the origin at the bottom left.</summary>
        public static Vector3 mousePosition => new Vector3(pointer.x, Screen.height - pointer.y, 0f);

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(string name) => KeyFromName(name) is KeyCode key && keys.Contains(key);

        /// <summary>Unity's key names ("1", "z", "escape") and KeyCode names; null when unknown.</summary>
        public static KeyCode? KeyFromName(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0]))
                name = "Alpha" + name;
            return Enum.TryParse(name, true, out KeyCode key) && !int.TryParse(name, out _) ? key : null;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>An asset the host registered, else Resources/path.xml or .txt as a TextAsset.</summary>
        public static Object Load(string path, Type type)
        {
            if (EngineHost.assets.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset))
                return asset;
            foreach (string extension in new[] { ".xml", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file) && type.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Output(message?.ToString());
    }

    public class WWW
    {
        readonly Task<string> download;

        public WWW(string url) { download = new HttpClient().GetStringAsync(url); }

        public bool isDone => download.IsCompleted;
        public string data => download.Result;
    }
}
