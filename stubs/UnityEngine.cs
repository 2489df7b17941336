// Stand-in for the Unity engine, not the engine: only the members that the game's scripts, the
// example and the tests call, and one call of its own, Engine.RunFrame, that runs a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name { get; set; }

        /// <summary>
        /// Only null tests false here; Unity's operator also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object exists) => exists is not null;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            // The clone gets only the name with (Clone) and the tag: no components or children are
            // copied, unlike Unity's Instantiate.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object {
        readonly List<Component> components = new List<Component>();
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() {
            // No Awake or OnEnable is ever called here, while Unity calls Awake as the component
            // is added; Start waits for the next RunFrame.
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });

        public void Invoke(string methodName, float time) => StartCoroutine(CallAfter(methodName, time));

        IEnumerator CallAfter(string methodName, float time) {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    /// <summary>The engine's part: the scene's behaviours and their coroutines, run frame by frame.</summary>
    public static class Engine {
        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
        }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();

        /// <summary>One frame: Start once, Update, the coroutines and Invoke calls that are due, LateUpdate.</summary>
        public static void RunFrame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.started)) {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Live()) Call(behaviour, "Update");
            List<MonoBehaviour> live = Live();
            foreach (Routine routine in routines.Where(r => r.due <= Time.time && live.Contains(r.owner)).ToList()) Resume(routine);
            foreach (MonoBehaviour behaviour in Live()) Call(behaviour, "LateUpdate");
        }

        static List<MonoBehaviour> Live() => behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();

        internal static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);

        internal static void Resume(Routine routine) {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            // Only WaitForSeconds may be yielded: this line throws on any other value, while Unity
            // also takes null as a wait of one frame.
            routine.due = Time.time + ((WaitForSeconds)routine.body.Current).seconds;
            routines.Add(routine);
        }

        internal static void Unload() {
            behaviours.Clear();
            routines.Clear();
        }
    }

    public class Transform : Component {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public int childCount => children.Count;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion {
        public Vector3 eulerAngles { get; private set; }

        /// <summary>
        /// The angles are kept as given, so -7 stays -7, whereas Unity's eulerAngles come back in
        /// the range 0 to 360.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Material : Object { }

    public class Renderer : Behaviour {
        public Material sharedMaterial { get; set; }
    }

    public class Rigidbody : Component { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// This only sets the flag, which then stays true; no clip plays.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public static class AudioListener {
        public static float volume { get; set; } = 1;
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    /// <summary>Kept as key=value lines in PlayerPrefs.txt in the working folder.</summary>
    public static class PlayerPrefs {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) {
            Prefs[key] = value;
            // Each change is written to the file at once; Unity writes PlayerPrefs on Save or on
            // quitting.
            Save();
        }

        public static void DeleteAll() {
            Prefs.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(FileName, Prefs.Select(pair => pair.Key + "=" + pair.Value));
    }
}

namespace UnityEngine.UI {
    public class Button : Behaviour { }

    public class Text : Behaviour {
        public string text { get; set; }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>Unloads the scene's behaviours and records the level; the host builds the next scene.</summary>
        public static void LoadScene(int sceneBuildIndex) {
            Engine.Unload();
            Application.loadedLevel = sceneBuildIndex;
        }
    }
}
