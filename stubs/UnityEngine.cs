// Stand-in for the Unity engine, which can't run here and isn't rebuilt: only the parts that the
// scripts of src/ call, plus the player loop (Engine) that the example drives in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class Object
    {
        public string name;

        // As in Unity, an object reference tests true when it is set.
        public static implicit operator bool(Object o) => o is not null;
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) => this.name = name;

        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
    }

    public class Transform : Object
    {
        public Transform parent;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public record struct Vector3(float x, float y, float z);

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Canvas : Behaviour { }

    public class Renderer : Component
    {
        // This renderer's own material, so changing it leaves other renderers as they are.
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Material
    {
        public Color32 color = new Color32(255, 255, 255, 255);
        public Texture mainTexture;
    }

    public class Texture : Object { }

    public record struct Color32(byte r, byte g, byte b, byte a);

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>
    /// Keeps ints and strings apart, as Unity does, in PlayerPrefs.json in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static Store store;

        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static PlayerPrefs() => Load();

        internal static void Load() => store = System.IO.File.Exists(FileName)
            ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(FileName), options)
            : new Store();

        static void Save() => System.IO.File.WriteAllText(FileName, JsonSerializer.Serialize(store, options));

        public static int GetInt(string key) => store.ints.GetValueOrDefault(key);

        public static string GetString(string key) => store.strings.GetValueOrDefault(key, "");

        public static void SetInt(string key, int value)
        {
            store.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            store.strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }

    /// <summary>
    /// A GET of the url; HttpClient takes the proxy from the http_proxy setting.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> body;

        public WWW(string url) => body = Get(url);

        // The body, or "" when nothing answers.
        public string text => body.Result;

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        static async Task<string> Get(string url)
        {
            try
            {
                return await (await client.GetAsync(url)).Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }

    /// <summary>
    /// The player loop: a game clock, simulated rather than slept, that runs the frames and coroutines.
    /// </summary>
    public static class Engine
    {
        const double FrameTime = 0.125;
        static double time;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(IEnumerator routine, double resumeAt)> coroutines = new List<(IEnumerator, double)>();

        /// <summary>Starts the player afresh, as a new launch does: no objects yet, saved PlayerPrefs read back.</summary>
        public static void Reset()
        {
            behaviours.Clear();
            coroutines.Clear();
            time = 0;
            Button.selected = null;
            SceneManager.loadedScene = null;
            PlayerPrefs.Load();
        }

        /// <summary>Each active behaviour's Start once before its first Update, then the coroutines that are due.</summary>
        public static void Frame()
        {
            time += FrameTime;
            var due = coroutines.FindAll(c => c.resumeAt <= time);
            coroutines.RemoveAll(c => c.resumeAt <= time);
            foreach (var behaviour in behaviours.ToList().Where(b => b.gameObject.activeSelf))
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Call(behaviour, "Update");
            }
            foreach (var coroutine in due) Step(coroutine.routine);
        }

        public static void Wait(double seconds)
        {
            for (double end = time + seconds; time < end;) Frame();
        }

        // Runs a coroutine to its next yield: after WaitForSeconds it is due once that much game time
        // has passed, after anything else on the next frame. An exception ends this coroutine only.
        internal static void Step(IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            coroutines.Add((routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            try
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public static Button selected { get; internal set; }

        public void Select() => selected = this;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes are not written: loading one records its name.
        public static string loadedScene { get; internal set; }

        public static void LoadScene(string sceneName) => loadedScene = sceneName;
    }
}

namespace UnityEngine.Networking
{
    // circusinfo.cs only names this namespace; a type must stand in it for the namespace to exist.
    internal class Placeholder { }
}
