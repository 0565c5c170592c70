// Stand-in for the game engine's (UnityEngine) services: Time, Input, PlayerPrefs kept in a file,
// Resources, Debug, Application, Camera, audio, TextAsset, HeaderAttribute and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float time => (float)now;

        internal static void Reset() { now = 0; frameCount = 0; timeScale = 1; deltaTime = 0; }
        internal static void Advance()
        {
            frameCount++;
            deltaTime = 0.02f * timeScale;
            now += deltaTime;
        }
    }

    public enum KeyCode { None, A, D, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static bool mouseHeld;
        public static Vector3 mousePosition { get; set; }

        /// <summary>The host presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else if (held.Remove(key)) released.Add(key);
        }

        /// <summary>The host presses or releases the mouse button (the pointer on a button).</summary>
        public static void SetMouseButton(bool down) => mouseHeld = down;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

        internal static void EndFrame() => released.Clear();
        internal static void Reset() { held.Clear(); released.Clear(); mouseHeld = false; mousePosition = Vector3.zero; }
    }

    /// <summary>Kept in a JSON file: PLAYERPREFS_FILE names it, else PlayerPrefs.json in the working folder.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json";
        static Store store;
        static string loadedFrom;

        static Store Data()
        {
            if (store == null || loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
            }
            return store;
        }

        static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(store));

        public static int GetInt(string key) => Data().ints.TryGetValue(key, out int v) ? v : 0;
        public static string GetString(string key) => Data().strings.TryGetValue(key, out string v) ? v : "";
        public static void SetInt(string key, int value) { Data().ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Data().strings[key] = value; Save(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>The host registers a prefab it built: it leaves the scene and loads under path.</summary>
        public static void Register(string path, GameObject prefab)
        {
            void Mark(GameObject go)
            {
                go.prefab = true;
                Engine.objects.Remove(go);
                foreach (Transform child in go.transform.children) Mark(child.gameObject);
            }
            Mark(prefab);
            prefabs[path] = prefab;
        }

        /// <summary>A registered prefab, or a text file from the Resources folder beside the program; null for absent art.</summary>
        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>Orthographic, 100 pixels a unit, the screen's origin at the camera's position (bottom left).</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            new Vector3(transform.position.x + position.x / 100, transform.position.y + position.y / 100, position.z);
        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position), Vector3.forward);
    }

    public class AudioSource : Behaviour
    {
        /// <summary>What was heard (played while not muted), for the host to print.</summary>
        public static readonly List<string> Heard = new List<string>();
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; if (!mute && clip != null) Heard.Add(clip.name); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { if (clip != null && !mute) Heard.Add(clip.name); }
    }

    /// <summary>
    /// A real HTTP GET in the background. WWW_BASE_URL (scheme and host, such as http://127.0.0.1:8000)
    /// replaces the scheme and host of every address, so that a server on this machine answers.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public static string BaseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
        readonly Task task;
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;
        static int inFlight;
        /// <summary>While a download is on its way, frames take their real 0.02 s, as the engine's do.</summary>
        internal static bool InFlight => inFlight > 0;

        public WWW(string url)
        {
            if (!string.IsNullOrEmpty(BaseUrl))
            {
                var uri = new Uri(url);
                url = BaseUrl.TrimEnd('/') + uri.PathAndQuery;
            }
            Interlocked.Increment(ref inFlight);
            task = Fetch(url);
        }

        async Task Fetch(string url)
        {
            try
            {
                using HttpResponseMessage response = await client.GetAsync(url);
                if (response.IsSuccessStatusCode) bytes = await response.Content.ReadAsByteArrayAsync();
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
            finally { Interlocked.Decrement(ref inFlight); }
        }
    }
}

// The scripts name this namespace in using lines and use nothing from it.
namespace UnityEngine.UI { static class Namespace { } }
