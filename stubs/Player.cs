// Stand-in for the Unity player loop: the host program's one entry point into the engine
// stand-in. It builds scenes through the host's builder, sends the messages Awake, OnEnable,
// Start and Update found by reflection, steps coroutines, destroys at the end of each frame and
// clones objects for Instantiate, copying serialized fields as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Player {
        private class Routine {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float Until;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int? pendingScene;
        private static readonly List<Routine> routines = new List<Routine>();
        private static bool loading;

        /// <summary>
        /// Builds scene n into the empty world when SceneManager.LoadScene(n) takes effect.
        /// </summary>
        public static Action<int> SceneBuilder;
        public static bool QuitRequested;
        public static float time;

        /// <summary>
        /// The scene's root objects, in order, without hidden ones.
        /// </summary>
        public static List<GameObject> Roots {
            get { return roots.Where(r => r.hideFlags == HideFlags.None).ToList(); }
        }

        /// <summary>
        /// Takes an object the host built out of the scene, as an asset for Instantiate.
        /// </summary>
        public static void Prefab(GameObject asset) {
            roots.Remove(asset);
        }

        public static void Press(KeyCode key) {
            Input.pressed.Add(key);
        }

        /// <summary>
        /// Destroys every object, kept ones too, and clears all pending work.
        /// </summary>
        public static void Reset() {
            foreach (GameObject root in roots.ToList()) {
                DestroyNow(root);
            }
            routines.Clear();
            destroyQueue.Clear();
            Input.pressed.Clear();
            pendingScene = null;
            QuitRequested = false;
        }

        /// <summary>
        /// One frame: Start for new components, Update, coroutines, then destroys and a scene load.
        /// </summary>
        public static void Frame(float deltaTime) {
            time += deltaTime;
            foreach (Component c in StartNew().Where(c => !c.destroyed && c.gameObject.activeInHierarchy)) {
                Send(c, "Update");
            }
            foreach (Routine routine in routines.ToList()) {
                Step(routine);
            }
            StartNew();
            Input.pressed.Clear();
            while (destroyQueue.Count > 0 || pendingScene != null) {
                foreach (Object o in destroyQueue.ToList()) {
                    destroyQueue.Remove(o);
                    DestroyNow(o);
                }
                if (pendingScene is int scene) {
                    pendingScene = null;
                    foreach (GameObject root in roots.Where(r => !r.kept).ToList()) {
                        DestroyNow(root);
                    }
                    loading = true;
                    SceneBuilder(scene);
                    loading = false;
                    foreach (GameObject root in roots.ToList()) {
                        Awaken(root);
                    }
                }
            }
        }

        /// <summary>
        /// Calls Start on every active component that has not started, including those the calls
        /// create; returns the active ones that had started before.
        /// </summary>
        private static List<Component> StartNew() {
            List<Component> live = new List<Component>();
            foreach (GameObject root in roots.ToList()) {
                Collect(root, live);
            }
            List<Component> fresh = live.Where(c => !c.started).ToList();
            fresh.ForEach(c => c.started = true);
            foreach (Component c in fresh.Where(c => !c.destroyed && c.gameObject.activeInHierarchy)) {
                Send(c, "Start");
            }
            if (fresh.Count > 0) {
                StartNew();
            }
            return live.Except(fresh).ToList();
        }

        private static void Collect(GameObject go, List<Component> live) {
            if (!go.activeSelf) {
                return;
            }
            live.AddRange(go.components.Where(c => c.awake && c is MonoBehaviour));
            foreach (Transform child in go.transform.children.ToList()) {
                Collect(child.gameObject, live);
            }
        }

        private static void Send(Component c, string message) {
            MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e) {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>
        /// Awake (once) then OnEnable for each component that is now active, children included.
        /// </summary>
        internal static void Awaken(GameObject go) {
            if (loading || !go.activeInHierarchy) {
                return;
            }
            foreach (Component c in go.components.ToList()) {
                if (!c.awake) {
                    c.awake = true;
                    Send(c, "Awake");
                }
                Send(c, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList()) {
                Awaken(child.gameObject);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Routine routine = new Routine { Owner = owner, Body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine) {
            if (routine.Owner == null) {
                routines.Remove(routine);
                return;
            }
            if (!routine.Owner.gameObject.activeInHierarchy || time < routine.Until) {
                return;
            }
            bool more = false;
            try {
                more = routine.Body.MoveNext();
            }
            catch (Exception e) {
                Debug.Log(e);
            }
            if (!more) {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.Body.Current as WaitForSeconds;
            routine.Until = wait == null ? 0 : time + wait.seconds;
        }

        internal static void DestroyNow(Object o) {
            GameObject go = o as GameObject;
            if (go != null) {
                foreach (Transform child in go.transform.children.ToList()) {
                    DestroyNow(child.gameObject);
                }
                if (go.transform.parent is null) {
                    roots.Remove(go);
                }
                else {
                    go.transform.parent.children.Remove(go.transform);
                }
                go.components.ForEach(c => c.destroyed = true);
            }
            else if (o is Component) {
                ((Component)o).gameObject.components.Remove((Component)o);
            }
            o.destroyed = true;
        }

        /// <summary>
        /// Clones the whole hierarchy of the original; references to objects inside it point at
        /// their clones. The clone's root is named "name(Clone)" and wakes at once.
        /// </summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map) {
                if (pair.Key is Component && !(pair.Key is Transform)) {
                    CopySerialized(pair.Key, pair.Value, typeof(Component), map);
                }
            }
            copy.name = source.name + "(Clone)";
            if (position != null) {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            Awaken(copy);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            GameObject copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1)) {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children) {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Fields Unity serializes: public ones not marked [NonSerialized], and [SerializeField] ones,
        /// declared below the given base type.
        /// </summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop) {
            for (Type t = type; t != stop && t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), false)) {
                        yield return f;
                    }
                }
            }
        }

        private static bool IsSerializableClass(Type t) {
            return !t.IsValueType && t != typeof(string) && (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static void CopySerialized(object from, object to, Type stop, Dictionary<Object, Object> map) {
            foreach (FieldInfo f in SerializedFields(from.GetType(), stop)) {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        /// <summary>
        /// Engine objects are remapped into the clone or kept; arrays, lists and [Serializable]
        /// classes are copied deep; values are copied as they are.
        /// </summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map) {
            if (value is Object o) {
                return map.TryGetValue(o, out Object clone) ? clone : o;
            }
            if (value is Array array) {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int x = 0; x < array.Length; x++) {
                    copy.SetValue(CopyValue(array.GetValue(x), map), x);
                }
                return copy;
            }
            if (value is IList list) {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (value != null && IsSerializableClass(value.GetType())) {
                object copy = Activator.CreateInstance(value.GetType());
                CopySerialized(value, copy, typeof(object), map);
                return copy;
            }
            return value;
        }

        /// <summary>
        /// As Unity's serializer, gives null serialized lists, arrays and [Serializable] classes an
        /// empty instance.
        /// </summary>
        internal static void FillSerialized(object target, Type stop) {
            foreach (FieldInfo f in SerializedFields(target.GetType(), stop)) {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || !(t.IsArray || IsSerializableClass(t))) {
                    continue;
                }
                object value = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t);
                f.SetValue(target, value);
                if (!(value is IList)) {
                    FillSerialized(value, typeof(object));
                }
            }
        }
    }
}
