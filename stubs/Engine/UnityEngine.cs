// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, kept
// plain. Nothing is drawn and no sound is played; the frame loop that runs the behaviours is in
// Host.cs, and WWW in WWW.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Takes effect at once here: the object is marked destroyed and leaves its lists now,
        /// whereas Unity destroys it after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => Host.Destroy(obj);

        /// <summary>
        /// Only a GameObject can be cloned here, as the cast throws for a component; Unity also
        /// accepts a component and clones its whole game object.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Instantiate((GameObject)original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        /// <summary>
        /// The object joins no scene until Host.Add takes it, unlike Unity, where a new GameObject
        /// is in the active scene at once.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            // A component added before Host.Add gets Awake only when the object is added, while
            // Unity calls Awake on an active object's new component right away.
            if (inScene) Host.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
        public Renderer renderer => GetComponent<Renderer>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        /// <summary>
        /// Here rotation and localEulerAngles are the same angles, as transforms have no parents;
        /// in Unity rotation is the world rotation, composed with the parent's.
        /// </summary>
        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = localEulerAngles };
            set => localEulerAngles = value.eulerAngles;
        }
    }

    public class Behaviour : Component {}

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(System.Collections.IEnumerator routine) => Host.StartCoroutine(this, routine);

        /// <summary>Unity's log: written to standard error, apart from what the player shows.</summary>
        public static void print(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>An orthographic camera: world x/y around its position map to screen pixels, origin bottom-left.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        private float pixelsPerUnit => Screen.height / 2f / orthographicSize;

        /// <summary>
        /// The camera's rotation is ignored and the projection is always orthographic, whereas
        /// Unity's mapping follows the camera's rotation and projection.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * pixelsPerUnit + Screen.width / 2f, (p.y - c.y) * pixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / pixelsPerUnit, c.y + (p.y - Screen.height / 2f) / pixelsPerUnit, c.z + p.z);
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    /// <summary>Keeps its start values and counts the particles that Emit sends.</summary>
    public class ParticleSystem : Component
    {
        public float startLifetime = 5, startSpeed = 5, startSize = 1;
        public int emitted;

        public void Emit(int count) => emitted += count;
    }

    public class AudioClip : Object {}

    public class Texture2D : Object {}

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, while in Unity it turns false by itself when a clip
        /// that does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        /// <summary>There is no sound device: the clip's name is printed instead.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound " + clip?.name);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768 and assignable; Unity's width and height report the real window and
        /// are read-only.
        /// </summary>
        public static int width = 1024, height = 768;
    }

    public static class Time
    {
        /// <summary>Seconds since the start: frames run times the fixed frame time.</summary>
        public static float time { get; internal set; }

        /// <summary>
        /// A fixed sixtieth of a second each frame; Unity measures the real time the last frame
        /// took.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);

        public static int FloorToInt(float f) => (int)Math.Floor(f);

        public static float Abs(float f) => Math.Abs(f);

        public static int Abs(int value) => Math.Abs(value);
    }

    /// <summary>Kept in the plain file PlayerPrefs.txt in the working folder, one key TAB value a line.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs => prefs ??= System.IO.File.Exists(FileName)
            ? System.IO.File.ReadAllLines(FileName).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : string.Empty;

        /// <summary>
        /// Every set rewrites the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            System.IO.File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Host.pendingLevel = index;

        public static void LoadLevel(string name) => Host.pendingLevel = name;

        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public enum IMECompositionMode { Auto, On, Off }

    public static class Input
    {
        public static IMECompositionMode imeCompositionMode;
    }

    public static class GUI
    {
        public static Color color = new Color(1, 1, 1, 1);
        /// <summary>What OnGUI drew this frame, with its alpha: nothing is drawn for real.</summary>
        public static readonly List<(Texture2D texture, float alpha)> drawn = new List<(Texture2D, float)>();

        /// <summary>
        /// Keeps the texture and GUI.color's alpha only; the position and the colour's other
        /// channels are ignored, where Unity draws the texture tinted.
        /// </summary>
        public static void DrawTexture(Rect position, Texture2D image) => drawn.Add((image, color.a));
    }

    public enum TouchScreenKeyboardType { Default, EmailAddress, PhonePad }

    /// <summary>The touch keyboard: its text starts as given and it is active until the player closes it.</summary>
    public class TouchScreenKeyboard
    {
        /// <summary>The keyboard last opened; the console player types into it.</summary>
        public static TouchScreenKeyboard current;
        public string text;
        public bool active;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) =>
            current = new TouchScreenKeyboard { text = text, active = true };
    }
}
