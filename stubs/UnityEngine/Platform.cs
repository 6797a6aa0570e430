/*
 * Stand-in for the Unity engine: the services around the scripts. PlayerPrefs kept in a file
 * (its folder a setting), JsonUtility on public and [SerializeField] fields, Resources read from
 * the Resources folder beside the program, keys fed by the start or the tests, WWW over HTTP,
 * Debug.Log to standard output and scene loading through the builders the start registers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum SystemLanguage { English, Russian, Ukrainian, Unknown }

    public static class Application
    {
        /// <summary>Set by Quit; the start ends when it sees it.</summary>
        public static bool quitRequested;

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only English, Russian and Ukrainian are told apart in this stub, and every other
                // culture gives Unknown, where Unity reports the matching language from its longer
                // list.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Unity's Quit closes the running player; this stub only logs, saves the prefs and sets
        /// quitRequested.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            quitRequested = true;
        }
        /// <summary>
        /// This stub only logs the address; Unity opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    /// <summary>Kept in a file, written by Save and, as the engine does, when the program quits.</summary>
    public static class PlayerPrefs
    {
        static string folder = ".";
        static Dictionary<string, string> values;

        /// <summary>The folder that holds the prefs file (a setting of the stand-in).</summary>
        public static string Folder
        {
            get { return folder; }
            set { folder = value; values = null; }
        }

        static string FilePath => Path.Combine(folder, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : string.Empty;
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions plain = Options(false), pretty = Options(true);

        static JsonSerializerOptions Options(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != JsonTypeInfoKind.Object) return;
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                    if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
                foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    if (f.GetCustomAttribute<SerializeField>() == null) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            });
            return new JsonSerializerOptions { IncludeFields = true, WriteIndented = indented, TypeInfoResolver = resolver };
        }

        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, plain);
    }

    public static class Resources
    {
        /// <summary>
        /// This stub finds only .json or .txt files and always returns a TextAsset; Unity loads an
        /// asset of any type stored at that path.
        /// </summary>
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    public enum KeyCode { A, D, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();

        /// <summary>Stand-in only: a key goes down (press) or up at the start of the next frame.</summary>
        public static void Queue(KeyCode key, bool press) { lock (queued) queued.Add((key, press)); }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            lock (queued)
            {
                // One change a key a frame, so a press and its release are seen on two frames.
                HashSet<KeyCode> changed = new HashSet<KeyCode>();
                for (int i = 0; i < queued.Count; i++)
                {
                    var (key, press) = queued[i];
                    if (!changed.Add(key)) continue;
                    queued.RemoveAt(i--);
                    if (press && held.Add(key)) down.Add(key);
                    if (!press && held.Remove(key)) up.Add(key);
                }
            }
        }

        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); lock (queued) queued.Clear(); }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task<byte[]> request;

        public WWW(string url) { request = client.GetByteArrayAsync(url); }

        public override bool keepWaiting => !request.IsCompleted;
        public string error => request.IsFaulted ? request.Exception.InnerException.Message : request.IsCanceled ? "timeout" : null;
        public byte[] bytes => request.IsCompletedSuccessfully ? request.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// Leaves the texture unchanged in this stub; Unity replaces its contents with the
        /// downloaded image.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) { }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Only holds the namespace, which HUDGameStats imports.</summary>
    internal static class NamespaceHolder { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = string.Empty;
        static (string name, AsyncOperation op)? pending;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in only: the code that builds the scene's objects, as a scene file would.</summary>
        public static void Register(string name, Action build) { builders[name] = build; }

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string name) { Load(name); }

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = new AsyncOperation();
            pending = (name, op);
            return op;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var (name, op) = pending.Value;
            pending = null;
            Load(name);
            op.isDone = true;
        }

        static void Load(string name)
        {
            Engine.DestroyScene();
            active = name;
            Time.LevelLoaded();
            int first = Engine.NextOrder;
            Engine.building = true;
            try { builders[name](); } finally { Engine.building = false; }
            Engine.WakeScene(first);
            Engine.DestroyPending();
            if (sceneLoaded != null) Engine.Guard(() => sceneLoaded(GetActiveScene(), LoadSceneMode.Single));
        }

        internal static void Reset() { pending = null; active = string.Empty; sceneLoaded = null; }
    }
}
