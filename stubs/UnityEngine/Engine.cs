// Stand-in for the Unity engine: the player loop, scene loading, time, input and coroutines.
// The host registers a builder for each scene under its build index, starts the engine and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<int, Action> scenes = new();
        public static int scene, frame;
        public static float time;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> routines = new();
        internal static readonly List<GameObject> destroying = new();
        internal static int? sceneToLoad;
        private static HashSet<(Collider2D, Collider2D)> contacts = new();

        // Runs the [RuntimeInitializeOnLoadMethod] methods of the assemblies the host uses, then loads the first scene.
        public static void Start(int firstScene)
        {
            frame = 0;
            time = 0;
            foreach (AssemblyName reference in scenes[firstScene].Method.Module.Assembly.GetReferencedAssemblies())
            {
                foreach (MethodInfo method in Assembly.Load(reference).GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                {
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) method.Invoke(null, null);
                }
            }
            Load(firstScene);
        }

        // One frame of Time.deltaTime seconds.
        public static void Frame()
        {
            frame++;
            time = frame * Time.deltaTime;
            Wake();
            // FixedUpdate runs exactly once per frame here, unlike Unity, where a frame may run it
            // zero or several times.
            Broadcast("FixedUpdate");
            Triggers();
            Broadcast("Update");
            foreach (Coroutine coroutine in routines.ToArray()) if (coroutine.Ready) coroutine.Step();
            routines.RemoveAll(c => c.done || !c.owner);
            Input.keysDown.Clear();
            foreach (GameObject obj in destroying) Remove(obj);
            destroying.Clear();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        // Calls a message by name on every behaviour of the active objects, as Unity does.
        public static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) Send(behaviour, message);
        }

        // The components of type T on active objects.
        internal static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        private static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, argument == null ? null : new[] { argument });
        }

        private static void Wake()
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
        }

        private static void Load(int index)
        {
            foreach (GameObject obj in objects.ToArray()) Remove(obj);
            routines.Clear();
            contacts.Clear();
            destroying.Clear();
            scene = index;
            scenes[index]();
            Wake();
        }

        private static void Remove(GameObject obj)
        {
            if (obj.destroyed) return;
            foreach (Transform child in obj.transform.children.ToArray()) Remove(child.gameObject);
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>()) if (behaviour.awoken) Send(behaviour, "OnDestroy");
            obj.destroyed = true;
            obj.transform.parent = null;
            objects.Remove(obj);
        }

        // OnTriggerEnter2D / OnTriggerExit2D to a Rigidbody2D's object when its collider starts or stops overlapping another.
        private static void Triggers()
        {
            HashSet<(Collider2D, Collider2D)> now = new();
            // Any overlap counts and only the Rigidbody2D side is told, unlike Unity, which needs
            // one collider to be a trigger and messages both objects.
            foreach (Collider2D body in Active<Collider2D>().Where(c => c.GetComponent<Rigidbody2D>() != null))
            {
                foreach (Collider2D other in Active<Collider2D>()) if (other.gameObject != body.gameObject && body.Overlaps(other)) now.Add((body, other));
            }
            foreach (var contact in now.Except(contacts)) Tell(contact.Item1, "OnTriggerEnter2D", contact.Item2);
            foreach (var contact in contacts.Except(now)) Tell(contact.Item1, "OnTriggerExit2D", contact.Item2);
            contacts = now;
        }

        private static void Tell(Collider2D body, string message, Collider2D other)
        {
            if (!body || !body.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in body.gameObject.components.OfType<MonoBehaviour>()) Send(behaviour, message, other);
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly IEnumerator routine;
        private int frame;
        private float time;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        // null resumes next frame, WaitForSeconds once that much game time has passed.
        internal bool Ready => !done && owner && Engine.frame >= frame && Engine.time >= time - 0.0001f;

        internal void Step()
        {
            if (!routine.MoveNext()) done = true;
            frame = Engine.frame + 1;
            time = routine.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts 0.02 s here, unlike Unity, where deltaTime follows the real frame
        /// time.
        /// </summary>
        public static readonly float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { Space }

    // The host sets which keys went down this frame and which axes are held.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new();
        public static readonly Dictionary<string, float> axes = new();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out float value) ? value : 0;
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is swapped at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
