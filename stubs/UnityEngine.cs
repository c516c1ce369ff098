// A plain stand-in for the Unity engine, which is not here and is not rebuilt: only the members
// the scripts call, and the frame loop they rely on. It draws nothing and plays no sound; sprites
// and audio clips are blank named placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public override string ToString() => name;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class GameObject : Object
    {
        /// <summary>The objects of the loaded scene.</summary>
        public static List<GameObject> scene = new List<GameObject>();

        public GameObject parent;
        public List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        private List<IEnumerator> routines = new List<IEnumerator>();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add(routine);
        }

        public static void print(object message) => Debug.Log(message);

        /// <summary>Calls Start, Update or another message the script declares, public or not.</summary>
        internal void Call(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        internal void Resume()
        {
            foreach (IEnumerator routine in routines.ToList())
                if (!(routine.Current is WaitForSeconds wait && Time.time < wait.until) && !routine.MoveNext())
                    routines.Remove(routine);
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;
    }

    public class WaitForSeconds
    {
        public float until;

        public WaitForSeconds(float seconds) => until = Time.time + seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        /// <summary>Set by the start for the one frame a key is down.</summary>
        public static bool anyKey;
    }

    public static class Time
    {
        /// <summary>A fixed step, an exact binary fraction, so that whole seconds add up exactly.</summary>
        public static float deltaTime = 0.125f;
        public static float time;
    }

    public static class Application
    {
        public static string dataPath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The builder of each scene, by build index, as the start registers them.</summary>
        public static Action[] scenes;
        public static int loaded = -1;
        private static int next = -1;

        public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;

        private static List<MonoBehaviour> Behaviours() =>
            GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        private static void Start()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
        }

        /// <summary>
        /// One frame: Start where due, the input (a click), every Update, the coroutines; a scene
        /// asked for during the frame replaces the loaded one at its end.
        /// </summary>
        public static void Frame(Action input = null)
        {
            Time.time += Time.deltaTime;
            Start();
            input?.Invoke();
            Behaviours().ForEach(b => b.Call("Update"));
            Behaviours().ForEach(b => b.Resume());
            if (next < 0)
                return;
            GameObject.scene = new List<GameObject>();
            loaded = next;
            next = -1;
            scenes[loaded]();
            Start();
        }
    }
}
