// Stand-in for the Unity engine's player loop: the host (the console player) registers the scenes
// by build index and name, and runs frames. A frame: Start for each behaviour not started yet, then
// Update, then coroutines resume, then OnGUI; then a level asked for with Application.LoadLevel
// takes effect (the last request wins). An exception in a behaviour is logged, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The scenes in build order, each with the code that sets it up.</summary>
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        /// <summary>The current scene's game objects.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string sceneName;
        internal static object pendingLevel;
        private static long frames;
        private static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();

        /// <summary>Puts a game object into the current scene and wakes its components.</summary>
        public static void Add(GameObject gameObject)
        {
            gameObject.inScene = true;
            objects.Add(gameObject);
            foreach (Component component in gameObject.components.ToList()) Call(component, "Awake");
        }

        public static void Frame()
        {
            Time.time = (float)(++frames / 60.0);
            StartAll();
            foreach (MonoBehaviour behaviour in Behaviours()) if (!behaviour.destroyed) Call(behaviour, "Update");
            foreach (var coroutine in routines.ToList())
                if (!coroutine.owner.destroyed && Ready(coroutine.routine.Current)) Resume(coroutine);
            GUI.drawn.Clear();
            foreach (MonoBehaviour behaviour in Behaviours()) if (!behaviour.destroyed) Call(behaviour, "OnGUI");
            LoadPending();
        }

        /// <summary>Opens the level asked for, if any: the old scene's objects and coroutines are gone.</summary>
        public static void LoadPending()
        {
            while (pendingLevel != null)
            {
                object level = pendingLevel;
                pendingLevel = null;
                int index = level is int i ? i : scenes.FindIndex(s => s.name == (string)level);
                foreach (GameObject gameObject in objects.ToList()) Destroy(gameObject);
                routines.Clear();
                sceneName = scenes[index].name;
                Console.WriteLine("scene " + sceneName);
                scenes[index].build();
                StartAll();
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            routines.Add((owner, routine));
            Resume((owner, routine));
        }

        internal static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (Component component in gameObject.components) component.destroyed = true;
                objects.Remove(gameObject);
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
        }

        /// <summary>A clone with copies of the original's components; references inside it point at the clone.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = clone, [original.transform] = clone.transform };
            foreach (Component component in original.components.Where(c => !(c is Transform)))
                map[component] = clone.AddComponent(component.GetType());
            foreach (Component component in original.components)
                for (Type type = component.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        field.SetValue(map[component], value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                    }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Add(clone);
            return clone;
        }

        internal static void Call(object target, string method)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        private static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static void StartAll()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (!behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
        }

        private static bool Ready(object current) => current switch
        {
            WaitForSeconds wait => Time.time >= wait.until,
            WWW www => www.isDone,
            _ => true,
        };

        private static void Resume((MonoBehaviour owner, IEnumerator routine) coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more) routines.Remove(coroutine);
        }
    }
}
