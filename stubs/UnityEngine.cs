// Stand-in for the Unity engine's UnityEngine namespace: objects, game objects, components,
// transforms and the value types the project's scripts use. It draws nothing; the host program
// runs its frames through Player (Player.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Engine types the project's scripts compile against: objects that read as null once
    /// destroyed, game objects whose Transform always sits at index 0 of their component list, a
    /// parent-child tree whose root objects Player tracks, vector, quaternion and color math, and
    /// static input, application and logging hooks that Player and the host set or read.
    /// </summary>
    public enum HideFlags { None, HideInHierarchy }

    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and tests false.
    /// </summary>
    public class Object {
        private static int lastId;
        private readonly int id = ++lastId;
        private string objectName;
        internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID() {
            return id;
        }

        public override string ToString() {
            return name;
        }

        public override bool Equals(object other) {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() {
            return id;
        }

        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public static implicit operator bool(Object o) {
            return o != null;
        }

        public static T Instantiate<T>(T original) where T : Object {
            return Player.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return Player.Clone(original, position, rotation);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object o) {
            Player.destroyQueue.Add(o);
        }

        public static void DestroyImmediate(Object o) {
            Player.DestroyNow(o);
        }

        public static void DontDestroyOnLoad(Object o) {
            (o as GameObject ?? ((Component)o).gameObject).kept = true;
        }
    }

    public class Sprite : Object {
    }

    public class Material : Object {
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;

        public GameObject(string name) {
            this.name = name;
            AddComponent<Transform>();
            Player.roots.Add(this);
        }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject {
            get { return this; }
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating an object wakes the components that become active (Awake once, OnEnable).
        /// </summary>
        public void SetActive(bool value) {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy) {
                Player.Awaken(this);
            }
        }

        /// <summary>
        /// Unlike Unity, which calls Awake and OnEnable at once when a component is added to an
        /// active object, this stub sends neither message here.
        /// </summary>
        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Player.FillSerialized(component, typeof(Component));
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Also searches inactive children, unlike Unity's GetComponentInChildren(), which returns
        /// a component only from an active GameObject.
        /// </summary>
        public T GetComponentInChildren<T>() {
            T found = GetComponent<T>();
            for (int x = 0; found == null && x < transform.childCount; x++) {
                found = transform.GetChild(x).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>() {
            T found = GetComponent<T>();
            if (found != null || transform.parent is null) {
                return found;
            }
            return transform.parent.gameObject.GetComponentInParent<T>();
        }
    }

    public class Component : Object {
        internal bool awake;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>() {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class MonoBehaviour : Component {
        public void StartCoroutine(System.Collections.IEnumerator routine) {
            Player.StartCoroutine(this, routine);
        }
    }

    public class MeshRenderer : Component {
        public Material material;
    }

    /// <summary>
    /// Position, rotation and scale relative to the parent (scale is not carried into children).
    /// </summary>
    public sealed class Transform : Component {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent {
            get { return parentTransform; }
        }

        public int childCount {
            get { return children.Count; }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        /// <summary>
        /// Keeps the local position, rotation and scale, so the world position can change; Unity's
        /// SetParent(parent) keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent) {
            if (parentTransform is null) {
                Player.roots.Remove(gameObject);
            }
            else {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent is null) {
                Player.roots.Add(gameObject);
            }
            else {
                newParent.children.Add(this);
            }
        }

        /// <summary>
        /// Works only on a child: on a root object parentTransform is null and this throws, while
        /// Unity also reorders root objects.
        /// </summary>
        public void SetSiblingIndex(int index) {
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        public Vector3 position {
            get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation {
            get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward {
            get { return rotation * new Vector3(0, 0, 1); }
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 right {
            get { return new Vector3(1, 0, 0); }
        }

        public static Vector3 forward {
            get { return new Vector3(0, 0, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    /// <summary>
    /// Euler angles in degrees, applied as Unity does: z, then x, then y.
    /// </summary>
    public struct Quaternion {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        public static Quaternion Euler(Vector3 euler) {
            return Axis(new Vector3(0, 1, 0), euler.y) * Axis(new Vector3(1, 0, 0), euler.x) * Axis(new Vector3(0, 0, 1), euler.z);
        }

        private static Quaternion Axis(Vector3 axis, float degrees) {
            double half = degrees * Math.PI / 360;
            Vector3 v = axis * (float)Math.Sin(half);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                                  a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                                  a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                                  a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        /// <summary>
        /// At a pitch of +-90 degrees the roll is taken as 0.
        /// </summary>
        public Vector3 eulerAngles {
            get {
                double m12 = 2.0 * (y * z - w * x), m10 = 2.0 * (x * y + w * z), m11 = 1 - 2.0 * (x * x + z * z);
                double cosPitch = Math.Sqrt(m10 * m10 + m11 * m11);
                double pitch = Math.Atan2(-m12, cosPitch);
                if (cosPitch < 1e-4) {
                    return new Vector3(Degrees(pitch), Degrees(Math.Atan2(-m12 * 2.0 * (x * y - w * z), 1 - 2.0 * (y * y + z * z))), 0);
                }
                return new Vector3(Degrees(pitch), Degrees(Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y))), Degrees(Math.Atan2(m10, m11)));
            }
        }

        /// <summary>
        /// Rounds to two decimals before wrapping into 0 to 360, so 89.996 degrees gives 90 and -90
        /// gives 270; Unity wraps but does not round.
        /// </summary>
        private static float Degrees(double radians) {
            double d = Math.Round(radians * 180 / Math.PI, 2);
            return (float)((d % 360 + 360) % 360);
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white {
            get { return new Color(1, 1, 1); }
        }

        public static Color gray {
            get { return new Color(.5f, .5f, .5f); }
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode { Escape }

    public static class Input {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) {
            return pressed.Contains(key);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application {
        /// <summary>
        /// Online unless the host or a test sets it.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Only sets Player.QuitRequested for the host to read; Unity ends the application.
        /// </summary>
        public static void Quit() {
            Player.QuitRequested = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute {
    }
}
