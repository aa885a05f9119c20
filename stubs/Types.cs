// Stand-in for the Unity engine: its value types, input, time, screen and the other small classes
// that the game calls, only as far as they are called.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static float Distance(Vector2 a, Vector2 b) => ((Vector3)a - b).magnitude;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)System.Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
    }

    public struct Rect
    {
        /// <summary>
        /// The constructor ignores all four arguments and stores nothing, unlike Unity's Rect,
        /// which keeps its position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode { D, S, UpArrow, DownArrow, LeftArrow, RightArrow }
    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
    public enum SystemLanguage { English, Russian }

    /// <summary>Fed by the example: a click for one frame, keys held, keys pressed for one frame, fingers held.</summary>
    public static class Input
    {
        public static bool click;
        public static Vector3 mousePosition;
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static List<Touch> touches = new List<Touch>();

        public static int touchCount => touches.Count;
        /// <summary>
        /// The button argument is ignored, so any button reports the same one-frame click, unlike
        /// Unity, which tracks each mouse button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => click;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same sequence, unlike Unity, whose generator gets
        /// a different seed at each launch.
        /// </summary>
        internal static System.Random random = new System.Random(1);
        public static float RandomRange(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
        public static ScreenOrientation orientation;
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage;
    }

    /// <summary>Writes to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogWarning(object message) => System.Console.WriteLine(message);
        public static void LogException(System.Exception exception) => System.Console.WriteLine(exception);
    }

    /// <summary>Draws nothing.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>There is no Android side here: a static call is only printed, and Dispose has no reference to release.</summary>
    public class AndroidJavaObject : System.IDisposable
    {
        string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) => Debug.Log("AndroidJavaObject: " + className + "." + methodName + "()");
        public void Dispose() { }
    }

    public class UnassignedReferenceException : System.Exception
    {
        public UnassignedReferenceException(string message) : base(message) { }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    /// <summary>Moves its transform by its velocity every frame; drag slows it down.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract bool OverlapPoint(Vector2 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override bool OverlapPoint(Vector2 point)
        {
            var p = transform.position;
            // Tests the point against a box of size centred on the transform's position only,
            // ignoring its scale and rotation, unlike Unity's collider.
            return System.Math.Abs(point.x - p.x) <= size.x / 2 && System.Math.Abs(point.y - p.y) <= size.y / 2;
        }
    }

    /// <summary>Orthographic: screen pixels map to world units around the camera's position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Takes the camera of the first active object that has one, with no check of a MainCamera
        /// tag or of the camera's enabled flag, unlike Unity.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        float unit => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0) * unit;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, 0);
        }
    }

    /// <summary>Plays nothing: prints the name of the object that plays. Once played it counts as playing.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("AudioSource: " + gameObject.name + " plays");
        }
    }
}
