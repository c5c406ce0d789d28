// Stand-in for the Unity engine, which doesn't run here: only the members that the project's
// scripts call, plus GameObject.Frame and Input.Press, with which example/ plays Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) => this.name = name;

        /// <summary>
        /// Awake and OnEnable wait here until the next Frame, whereas Unity calls them inside
        /// AddComponent when the GameObject is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public static void Frame(float deltaTime, params GameObject[] scene)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awake))
            {
                behaviour.awake = true;
                behaviour.Call("Awake", null);
                behaviour.Call("OnEnable", null);
            }
            var running = behaviours.SelectMany(b => b.routines.Select(r => (b, r))).ToList();
            behaviours.ForEach(b => b.Call("Update", null));
            foreach (var (behaviour, routine) in running)
            {
                if (!routine.MoveNext())
                {
                    behaviour.routines.Remove(routine);
                }
            }
            Input.pressed.Clear();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        /// <summary>
        /// A message with no matching method is silently ignored here, whereas Unity's SendMessage
        /// logs an error by default when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            gameObject.components.ForEach(c => c.Call(methodName, new[] { value }));
        }

        internal void Call(string methodName, object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal readonly List<IEnumerator> routines = new List<IEnumerator>();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add(routine);
            }
        }
    }

    public class Collider : Component;

    public class AudioClip : Object;

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class SerializeField : Attribute;

    public enum KeyCode
    {
        Return,
        KeypadEnter,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static void Press(KeyCode key) => pressed.Add(key);

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Vector3
    {
        public float x, y, z;

        public static Vector3 one => new Vector3(1, 1, 1);

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only prints the name and leaves every object in place, whereas Unity unloads the current
        /// scene and loads the named one.
        /// </summary>
        public static void LoadScene(string sceneName) => Console.WriteLine("scene loaded: " + sceneName);
    }
}

namespace UnityEngine.UIElements
{
    public enum DisplayStyle
    {
        Flex,
        None,
    }

    public struct Scale
    {
        public Vector3 value;

        public Scale(Vector3 scale) => value = scale;
    }

    public class Style
    {
        public DisplayStyle display;
        public float opacity = 1f;
        public Scale scale = new Scale(Vector3.one);
    }

    public class VisualElement
    {
        public string name;
        public bool visible = true;
        public readonly Style style = new Style();
        public readonly List<VisualElement> children = new List<VisualElement>();

        public T Q<T>(string name) where T : VisualElement =>
            this is T match && this.name == name ? match : children.Select(c => c.Q<T>(name)).FirstOrDefault(e => e != null);
    }

    public class Label : VisualElement
    {
        public string text;
    }

    public class VisualTreeAsset
    {
        private readonly string path;

        public VisualTreeAsset(string path) => this.path = Path.Combine(AppContext.BaseDirectory, path);

        public VisualElement CloneTree() => Clone(XElement.Load(path));

        private static VisualElement Clone(XElement element)
        {
            VisualElement clone = element.Name.LocalName == "Label" ? new Label() : new VisualElement();
            clone.name = (string)element.Attribute("name");
            clone.children.AddRange(element.Elements().Select(Clone));
            return clone;
        }
    }

    public class UIDocument : Component
    {
        public VisualTreeAsset visualTreeAsset;
        private VisualElement root;

        public VisualElement rootVisualElement => root ??= visualTreeAsset.CloneTree();
    }
}
