// Stand-in for the Unity engine: objects, components, the frame loop and scene loading, only as far
// as the game, the example and the tests call them. Engine is the stand-in's own driver.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy always starts active and gets shallow copies of the original's scripts,
            // with no child objects and no rotation. Unity clones the whole hierarchy and keeps
            // the copy of an inactive original inactive.
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.components.ForEach(Engine.Awake);
            return copy;
        }

        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (Engine.waking != null) Engine.waking.Add(c); else Engine.Awake(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, routine = routine });
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>2D: a position, a rotation about z read and set through up, and a parent that it follows.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        float angle;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set { var p = position; parentTransform = value; position = p; }
        }

        public Vector3 position
        {
            // World position is the parent's position plus localPosition, ignoring the parent's
            // rotation and scale, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 up
        {
            get => new Vector3(-(float)System.Math.Sin(angle), (float)System.Math.Cos(angle), 0);
            set => angle = (float)System.Math.Atan2(-value.x, value.y);
        }
    }

    /// <summary>
    /// Drives the stand-in with a fixed time step: the example and the tests register the scenes,
    /// run the frames and send the app's lifecycle messages.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.02f;
        public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        public static string scene;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> waking;
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static string loading;
        static List<Routine> routines = new List<Routine>();
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float at;
            public int frame;
        }

        /// <summary>The app starts anew: no objects, no coroutines, no input, time zero.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Kill);
            routines.Clear();
            doomed.Clear();
            Input.held.Clear();
            Input.touches.Clear();
            frame = 0;
            Time.time = 0;
            Random.random = new System.Random(1);
            SceneManager.sceneLoaded = null;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < System.Math.Round(seconds / step); i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = step;
            Time.time = frame * step;
            foreach (var b in Live().Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Live()) Call(b, "Update");
            foreach (var r in routines.ToArray())
            {
                if (r.owner == null) routines.Remove(r);
                else if (frame > r.frame && Time.time >= r.at - 0.001f) Step(r);
            }
            foreach (var o in objects.Where(o => o.activeSelf))
            {
                var body = o.GetComponent<Rigidbody2D>();
                if (body == null) continue;
                // Bodies move after Update and coroutines, with drag as a per-frame factor and no
                // collisions. Unity steps physics before Update and resolves contacts.
                body.velocity = body.velocity * System.Math.Max(0, 1 - body.drag * step);
                o.transform.position += (Vector3)(body.velocity * step);
            }
            foreach (var b in Live()) Call(b, "OnGUI");
            Input.click = false;
            Input.pressed.Clear();
            if (loading != null) Load();
            doomed.ForEach(Kill);
            doomed.Clear();
        }

        /// <summary>Sends a message with one argument, such as OnApplicationPause, to every live script.</summary>
        public static void Send(string message, bool value)
        {
            foreach (var b in Live()) Call(b, message, value);
        }

        internal static void Step(Routine r)
        {
            r.frame = frame;
            if (!r.routine.MoveNext()) { routines.Remove(r); return; }
            r.at = r.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            if (!routines.Contains(r)) routines.Add(r);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && c.gameObject.activeSelf) Call(b, "Awake");
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToArray().Where(o => o.activeSelf && !o.destroyed)
                .SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).Where(b => b.enabled);

        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) b.StartCoroutine(e);
        }

        static void Load()
        {
            objects.Where(o => !o.kept).ToList().ForEach(Kill);
            scene = loading;
            loading = null;
            waking = new List<Component>();
            scenes[scene]();
            var built = waking;
            waking = null;
            built.ForEach(Awake);
            // Listeners get an empty Scene, not the loaded one as in Unity.
            SceneManager.sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
        }

        static void Kill(GameObject o)
        {
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            objects.Remove(o);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static System.Action<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName) => Engine.loading = sceneName;
    }
}
