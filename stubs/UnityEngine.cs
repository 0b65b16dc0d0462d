// Stand-in for the Unity engine and its UI: only the members the scripts call, and Scene, through
// which the host builds a scene and plays frames as Unity would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public static implicit operator bool(Object exists) => exists != null && !exists.destroyed;

        /// <summary>
        /// Destroys at once and sends OnDestroy only for a GameObject's components, where Unity
        /// defers destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            obj.destroyed = true;
            if (obj is GameObject o) {
                Scene.objects.Remove(o);
                foreach (Component c in o.components) {
                    c.destroyed = true;
                    c.Send("OnDestroy");
                }
            }
        }

        /// <summary>
        /// Works only on a GameObject; any other original throws here, while Unity also clones a
        /// component together with its GameObject.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (original as GameObject).Copy() as T;

        // No scene is ever unloaded here, so everything already stays.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public static class Scene {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();

        public static void Reset() {
            foreach (GameObject o in objects.ToArray()) Object.Destroy(o);
            invokes.Clear();
            Time.time = Time.deltaTime = 0;
        }

        public static GameObject NewPrefab() {
            GameObject prefab = new GameObject();
            objects.Remove(prefab);
            return prefab;
        }

        public static void PlayFrame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (Behaviour b in Live()) {
                if (b.started || !IsLive(b)) continue;
                b.started = true;
                b.Send("Start");
            }
            Each("Update");
            var due = invokes.FindAll(i => i.at <= Time.time);
            invokes.RemoveAll(i => i.at <= Time.time);
            foreach (var call in due) if (IsLive(call.target)) call.target.Send(call.method);
            Each("LateUpdate");
        }

        static void Each(string message) {
            foreach (Behaviour b in Live()) if (b.started && IsLive(b)) b.Send(message);
        }

        static List<Behaviour> Live() => objects.SelectMany(o => o.components).OfType<Behaviour>().Where(IsLive).ToList();

        static bool IsLive(Behaviour b) => b && b.enabled && b.gameObject.activeSelf;
    }

    public class GameObject : Object {
        public string name = "GameObject";
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        public GameObject() {
            Scene.objects.Add(this);
            AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform => GetComponent<Transform>();

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives no objects here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            Attach(component);
            Wake(component);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components) if (c is T found) return found;
            return null;
        }

        /// <summary>
        /// Deactivating sends no OnDisable, which Unity would call.
        /// </summary>
        public void SetActive(bool value) {
            bool wasActive = activeSelf;
            activeSelf = value;
            if (value && !wasActive) foreach (Component c in components.ToArray()) Wake(c);
        }

        public void SendMessage(string methodName) {
            bool received = false;
            foreach (Component c in components.ToArray()) received |= c.Send(methodName);
            if (!received) Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
        }

        void Wake(Component c) {
            if (!(c is Behaviour b) || !activeSelf || !Scene.objects.Contains(this)) return;
            if (!b.awoken) {
                b.awoken = true;
                b.Send("Awake");
            }
            if (b.enabled) b.Send("OnEnable");
        }

        internal GameObject Copy() {
            GameObject copy = new GameObject { name = name, tag = tag, activeSelf = activeSelf };
            copy.components.Clear();
            foreach (Component c in components) copy.Attach(c.Clone());
            foreach (Component c in copy.components.ToArray()) copy.Wake(c);
            return copy;
        }
    }

    public class Component : Object {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal bool Send(string method) {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, null);
            return m != null;
        }

        internal Component Clone() {
            Component copy = (Component)MemberwiseClone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    /// <summary>
    /// A plain field: setting it calls neither OnEnable nor OnDisable, unlike Unity's enabled
    /// property.
    /// </summary>
    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour {
        public void Invoke(string methodName, float time) => Scene.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component {
        public Vector3 position;
        public Vector3 eulerAngles;

        /// <summary>
        /// Adds angles without wrapping, so z can pass 360, while Unity's eulerAngles reads back
        /// within 0 to 360.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) {
            eulerAngles = new Vector3(eulerAngles.x + xAngle, eulerAngles.y + yAngle, eulerAngles.z + zAngle);
        }
    }

    public class RectTransform : Transform { public Vector2 sizeDelta; }

    public class Camera : Behaviour {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        // orthographicSize is half the screen's height in world units.
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
        }
    }

    public static class Screen {
        public static int width { get; private set; }
        public static int height { get; private set; }

        /// <summary>
        /// Applies at once and ignores fullscreen; Unity changes the resolution only after the
        /// current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input { public static Gyroscope gyro = new Gyroscope(); }

    public class Gyroscope {
        public bool enabled;
        public Quaternion reading;
        public Quaternion attitude => enabled ? reading : default;
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf { public static int FloorToInt(float f) => (int)Math.Floor(f); }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public struct Vector2 { public float x, y; }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion { public float x, y, z, w; }

    public struct Rect { public float width; }
}

namespace UnityEngine.UI {
    public class MaskableGraphic : MonoBehaviour {
        public Rect GetPixelAdjustedRect() {
            Vector2 size = GetComponent<RectTransform>().sizeDelta;
            return new Rect { width = size.x };
        }
    }

    public class Text : MaskableGraphic { public string text; }
}
