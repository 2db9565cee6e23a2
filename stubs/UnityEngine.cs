// Stand-in for the Unity engine's types (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): not
// Unity, only the members that the game's scripts and the example call. There is no physics engine and no
// renderer: velocities are set by the host, and GUI calls write what they show to Engine.screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b && this == b;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only GameObjects are accepted: any other Object throws InvalidCastException in this
        /// cast, while Unity also destroys components and assets.
        /// </summary>
        public static void Destroy(Object o) => Engine.doomed.Add((GameObject)o);
        public static void DestroyImmediate(Object o) => Engine.Remove((GameObject)o);
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

        /// <summary>The prefabs here are inactive placeholder objects with no components: the copy takes the
        /// name, the place and the rotation, and is active, as an instance of a prefab would be.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public void SendMessage(string method, object value = null)
        {
            if (components.ToList().Count(c => Engine.Send(c, method, value)) == 0)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, started;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string method, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = method, wait = time, rate = repeatRate });
        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == this && t.method != null);
        /// <summary>Runs the routine to its first yield now; WaitForSeconds counts scaled time.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Timer { owner = this, routine = routine });
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        /// <summary>
        /// localEulerAngles and rotation are separate fields that never update each other, unlike
        /// Unity, where both describe the same rotation.
        /// </summary>
        public Vector3 localPosition, localEulerAngles;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            // Reparenting keeps localPosition, so the world position moves with the new parent,
            // whereas Unity's parent setter keeps the world position.
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public Vector3 position
        {
            // World position is the parent's position plus the local position, with no parent
            // rotation or scale, both of which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        /// <summary>Looks along forward with world up kept up: a turn about y, then a tilt about x.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            // A zero forward gives NaN components here, while Unity logs a message and returns the
            // identity rotation.
            float yaw = MathF.Atan2(forward.x, forward.z) / 2, pitch = -MathF.Asin(forward.y / forward.magnitude) / 2;
            float cy = MathF.Cos(yaw), sy = MathF.Sin(yaw), cp = MathF.Cos(pitch), sp = MathF.Sin(pitch);
            return new Quaternion(cy * sp, sy * cp, -sy * sp, cy * cp);
        }
    }

    /// <summary>Keeps translation and scale only; the GUI here has no rotation.</summary>
    public struct Matrix4x4
    {
        internal Vector3 translation, scale;
        public static Matrix4x4 identity => new Matrix4x4 { scale = new Vector3(1, 1, 1) };
        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) => new Matrix4x4 { translation = position, scale = scale };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        internal bool Contains(Vector2? p) => p is Vector2 v && v.x >= x && v.x < x + width && v.y >= y && v.y < y + height;
        public override string ToString() => $"({x}, {y}, {width}, {height})";
    }

    public class GUIStyle { public string name; }
    public class Texture : Object { }
    public class Sprite : Object { }

    /// <summary>Rects go through matrix; a Button is pressed in the frame the pointer is let go inside it,
    /// a RepeatButton while the pointer is held inside it.</summary>
    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;

        static Rect Draw(string kind, Rect r, string what)
        {
            r = new Rect(r.x * matrix.scale.x + matrix.translation.x, r.y * matrix.scale.y + matrix.translation.y,
                r.width * matrix.scale.x, r.height * matrix.scale.y);
            Engine.screen.Add(kind + " " + r + " " + what);
            return r;
        }

        public static void Box(Rect r, string text) => Draw("Box", r, text);
        public static void Label(Rect r, string text, GUIStyle style = null) => Draw("Label", r, text);
        public static void DrawTexture(Rect r, Texture image) => Draw("Texture", r, image?.name);
        public static bool Button(Rect r, string text, GUIStyle style = null) =>
            Draw("Button", r, text == "" ? style?.name : text).Contains(Engine.released);
        public static bool RepeatButton(Rect r, string text, GUIStyle style) => Draw("RepeatButton", r, style?.name).Contains(Engine.pointer);
        public static bool RepeatButton(Rect r, Texture image, GUIStyle style) => Draw("RepeatButton", r, image?.name).Contains(Engine.pointer);
    }

    /// <summary>
    /// Fixed at 1280 by 800, while Unity reports the real screen size.
    /// </summary>
    public static class Screen { public static int width = 1280, height = 800; }

    public enum KeyCode { Space, R, Z, Escape }

    public static class Input
    {
        /// <summary>
        /// Every axis name but Horizontal reads 0, whereas Unity reads any axis set up in its input
        /// settings.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? Engine.axis : 0;
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
        /// <summary>
        /// y and z are always 0, while in Unity a device at rest reports gravity there.
        /// </summary>
        public static Vector3 acceleration => new Vector3(Engine.tilt, 0, 0);
    }

    public static class Time { public static float timeScale = 1, deltaTime, unscaledDeltaTime; }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        /// <summary>
        /// Math.Clamp throws ArgumentException when min exceeds max, while Unity's Mathf.Clamp does
        /// not throw.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Application
    {
        public static bool quitRequested;
        public static int loadedLevel => Engine.level;
        public static string loadedLevelName => Engine.scenes[Engine.level].name;
        public static void LoadLevel(int index) => Engine.Load(index);
        public static void LoadLevel(string name) => Engine.Load(name);
        public static void Quit() => quitRequested = true;
        /// <summary>
        /// Only prints the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message.ToString());
        public static void LogError(object message) { Console.Error.WriteLine(message); Engine.log.Add(message.ToString()); }
    }

    /// <summary>Kept in memory.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AudioSource : Component { public float pitch = 1, volume = 1; }
    public static class AudioListener { public static float volume = 1; }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool freezeRotation;
        /// <summary>
        /// The torque changes angularVelocity at once, with inertia taken as 1, while Unity applies
        /// it through the body's inertia at the next physics step.
        /// </summary>
        public void AddTorque(Vector3 torque) { if (!freezeRotation) angularVelocity = angularVelocity + torque * Time.deltaTime; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity, centerOfMass;
        public float angularVelocity;
        public bool fixedAngle;
        public void AddTorque(float torque) { if (!fixedAngle) angularVelocity += torque * Time.deltaTime; }
    }

    public class SphereCollider : Component { public float radius = 0.5f; }
    public class Collider2D : Component { }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class Collision { public GameObject gameObject; }
    public class Collision2D { public GameObject gameObject; }
    public class ParticleAnimator : Component { public Vector3 force; }

    public class SpaceAttribute : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
