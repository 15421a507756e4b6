// Stand-in for the rest of the Unity engine (UnityEngine) that the game's scripts call: application,
// saved preferences, console, keys, random numbers, math types, the plain components (audio clips,
// sprites, renderers, particles, animators...) and WWW. Not the engine: nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Application
    {
        public static string version => "1.0";

        /// <summary>The folder that PERSISTENT_DATA_PATH names, else one under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-player");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The system's browser is a host of its own: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL: " + url);
        }

        /// <summary>Saves the preferences, as quitting does, and ends the host's loop.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Kept in a file in the persistent data path, written by Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = Read();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Read()
        {
            var read = new Dictionary<string, object>();
            if (File.Exists(FilePath))
            {
                foreach (var parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                {
                    read[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
            }
            return read;
        }

        internal static void Load()
        {
            values = Read();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "float") + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Input
    {
        internal static readonly HashSet<string> keysDown = new HashSet<string>();

        /// <summary>The host presses a key: it is down for the next frame.</summary>
        public static void Press(string key) => keysDown.Add(key);

        public static bool GetKeyDown(string name) => keysDown.Contains(name);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float value => (float)random.NextDouble();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a);
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        double stopsAt = -1;

        public bool isPlaying => Engine.time < stopsAt;

        public void Play() => stopsAt = Engine.time + duration;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    /// <summary>Nothing is drawn here, so playing a clip has nothing to do.</summary>
    public class Animation : Behaviour
    {
        public void Play() { }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>The form's fields go by a real HTTP POST; a coroutine that yields it resumes once it is done.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task request;

        public WWW(string url, WWWForm form)
        {
            request = Post(url, form);
        }

        public string text { get; private set; } = "";

        /// <summary>Empty on success; set on a failed connection or an HTTP error.</summary>
        public string error { get; private set; } = "";

        public bool isDone => request.IsCompleted;

        async Task Post(string url, WWWForm form)
        {
            try
            {
                var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// Scenes are built by builders that the host registers by name. A load happens at the end of
    /// the frame: the last scene's objects are destroyed (but those kept by DontDestroyOnLoad),
    /// the named scene is built, and only then are its objects woken.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";
        static string pending;

        public static void RegisterBuilder(string sceneName, Action builder) => builders[sceneName] = builder;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static void LoadSceneAsync(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void Reset()
        {
            active = "";
            pending = null;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            var sceneName = pending;
            pending = null;
            if (!builders.TryGetValue(sceneName, out var builder))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it has no builder.");
                return;
            }
            foreach (var root in Engine.roots.Where(r => !Engine.kept.Contains(r)).ToList())
            {
                Engine.DestroyNow(root);
            }
            var old = Engine.roots.ToList();
            active = sceneName;
            Engine.building = true;
            try
            {
                builder();
            }
            finally
            {
                Engine.building = false;
            }
            foreach (var root in Engine.roots.Except(old).Where(r => r.activeSelf).ToList())
            {
                Engine.Wake(root);
            }
        }
    }
}
