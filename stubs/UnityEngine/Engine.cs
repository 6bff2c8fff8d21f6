// A plain stand-in for the Unity engine (no Unity runs here): objects, components, the frame loop, scenes and resources.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal static List<GameObject> all = new List<GameObject>();
        static List<(GameObject obj, float due)> toDestroy = new List<(GameObject, float)>();

        public static T Instantiate<T>(T original) where T : Object {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            // The rotation argument is ignored in this stub, while Unity applies it to the copy.
            T copy = Instantiate(original, parent);
            ((copy as Component)?.transform ?? (copy as GameObject).transform).position = position;
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            if (original is GameObject g) {
                return copy(g, parent) as T;
            }
            Component c = original as Component;
            return (T)(Object)copy(c.gameObject, parent).components[c.gameObject.components.IndexOf(c)];
        }

        static GameObject copy(GameObject original, Transform parent) {
            GameObject go = new GameObject(original.name);
            go.activeSelf = original.activeSelf;
            go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.eulerAngles = original.transform.eulerAngles;
            foreach (Component c in original.components.Skip(1)) {
                go.components.Add(c.copy(go));
            }
            foreach (Transform child in original.transform.children) {
                copy(child.gameObject, go.transform);
            }
            return go;
        }

        public static void Destroy(Object obj, float t = 0) {
            // Only a GameObject can be destroyed in this stub: a component makes the cast throw,
            // where Unity removes just that component.
            toDestroy.Add(((GameObject)obj, Time.time + t));
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        internal static void destroyDue() {
            foreach (var d in toDestroy.Where(d => d.due <= Time.time).ToArray()) {
                toDestroy.Remove(d);
                destroyNow(d.obj);
            }
        }

        internal static void destroyNow(GameObject go) {
            if (!all.Remove(go)) {
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) {
                destroyNow(child.gameObject);
            }
            go.transform.parent = null;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>()) {
                b.call("OnDestroy");
            }
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            // This stub only sets the flag and calls no OnEnable or OnDisable, as Unity does.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal Component copy(GameObject go) {
            Component c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Transform : Component {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position {
            // The parent's rotation and scale play no part here, unlike Unity, which maps local
            // positions through the whole parent chain.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) {
            return children[index];
        }

        // In the object's own space, which the project only turns about y.
        public void Translate(Vector3 translation) {
            double angle = eulerAngles.y * System.Math.PI / 180;
            float cos = (float)System.Math.Cos(angle), sin = (float)System.Math.Sin(angle);
            localPosition = localPosition + new Vector3(translation.x * cos + translation.z * sin, translation.y, translation.z * cos - translation.x * sin);
        }
    }

    public class MonoBehaviour : Component {
        bool started;
        static List<(MonoBehaviour target, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();

        internal void call(string method) {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null)?.Invoke(this, null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            invokes.Add((this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke() {
            invokes.RemoveAll(i => i.target == this);
        }

        internal static void frame() {
            foreach (MonoBehaviour b in FindObjectsOfType<MonoBehaviour>()) {
                if (b.gameObject.activeInHierarchy) {
                    if (!b.started) {
                        b.started = true;
                        b.call("Start");
                    }
                    b.call("Update");
                }
            }
            for (int i = 0; i < invokes.Count; i++) {
                var inv = invokes[i];
                if (!all.Contains(inv.target.gameObject)) {
                    invokes.RemoveAt(i--);
                } else if (inv.due <= Time.time) {
                    invokes[i] = (inv.target, inv.method, inv.due + inv.repeat, inv.repeat);
                    inv.target.call(inv.method);
                    i = -1;
                }
            }
        }
    }

    public static class Time {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    // The host drives the engine: one call a frame.
    public static class Engine {
        public static void RunFrame(float seconds) {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour.frame();
            Object.destroyDue();
            SceneManagement.SceneManager.loadPending();
        }
    }

    public static class Resources {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object {
            if (assets.TryGetValue(path, out Object asset)) {
                return (T)asset;
            }
            // A missing Sprite or AudioClip comes back as a blank asset named after its path,
            // where Unity returns null.
            Object blank = typeof(T) == typeof(Sprite) ? new Sprite() : typeof(T) == typeof(AudioClip) ? new AudioClip() : null;
            if (blank != null) {
                blank.name = path;
            }
            return (T)blank;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // The host builds the scene of this name.
        public static System.Action<string> onLoad;
        static string pending;

        public static void LoadScene(string sceneName) {
            pending = sceneName;
        }

        internal static void loadPending() {
            if (pending == null) {
                return;
            }
            string sceneName = pending;
            pending = null;
            foreach (GameObject go in Object.all.ToArray()) {
                Object.destroyNow(go);
            }
            onLoad(sceneName);
        }
    }
}
