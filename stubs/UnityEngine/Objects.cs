// Stand-in for the Unity engine: objects, components and the scene list they live in.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool alive => !destroyed;

        public static implicit operator bool(Object o) => o is not null && o.alive;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);

        // Copies a prefab (or a scene object) and its components into the scene; its behaviours start next frame.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            // Only the object's own components are copied, and only shallowly. Children are not
            // cloned, and fields that point at parts of the original still point there. Unity
            // clones the whole hierarchy and redirects such references to the copy.
            foreach (var c in source.components.Skip(1))
                copy.Add(c.Copy());
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            return copy;
        }

        // The object goes at the end of the frame, or once the delay has passed.
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));

        internal virtual void Remove() => destroyed = true;
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            scene.Add(this);
        }

        internal void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        internal static List<T> All<T>() => scene.SelectMany(o => o.components.OfType<T>()).ToList();
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.alive && o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(o => o.alive && o.tag == tag).ToArray();

        // Takes its children along and leaves the scene.
        internal override void Remove()
        {
            foreach (var child in transform.children.ToList())
                child.gameObject.Remove();
            transform.parent = null;
            destroyed = true;
            scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        internal override bool alive => !destroyed && gameObject.alive;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Setting rotation here turns no child, while in Unity children follow their parent's
        /// rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        // Children keep their offset when their parent moves.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var move = value - worldPosition;
                worldPosition = value;
                foreach (var child in children)
                    child.position += move;
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
        public void SetColor(string property, Color value)
        {
            // Only _Color is kept and any other property name is ignored, whereas Unity stores the
            // value under the name given.
            if (property == "_Color") color = value;
        }
    }

    public class Renderer : Component
    {
        Material sharedMaterial = new Material();
        bool ownMaterial;

        // The first read makes a copy of its own, so that a change tints this renderer alone.
        public Material material
        {
            get
            {
                if (!ownMaterial) sharedMaterial = new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = false; }
        }

        internal override Component Copy()
        {
            var copy = (Renderer)base.Copy();
            copy.ownMaterial = false;
            return copy;
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSpeed = 5;
        public float emissionRate = 10;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public float rate { get => system.emissionRate; set => system.emissionRate = value; }
        }
    }

    // No sound device here: playing does nothing.
    public class AudioSource : Behaviour
    {
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

        // For a 1920 x 1080 screen: the view is orthographicSize high on each side of its centre.
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var unit = orthographicSize / 540;
            var p = transform.position;
            return new Vector3(p.x + (screen.x - 960) * unit, p.y + (screen.y - 540) * unit, p.z + screen.z);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;

        // Host side: a prefab or material by name; a prefab leaves the scene.
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject prefab) GameObject.scene.Remove(prefab);
            assets[path] = asset;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>(), last = new Dictionary<string, float>();
        static Vector3 mouse;

        // A locked cursor stays at the centre of the 1920 x 1080 screen.
        public static Vector3 mousePosition
        {
            get => Cursor.lockState == CursorLockMode.Locked ? new Vector3(960, 540, 0) : mouse;
            set => mouse = value;
        }
        /// <summary>
        /// An axis never set reads 0 here, whereas Unity throws for an axis name missing from its
        /// input settings and smooths keyboard axes over time.
        /// </summary>
        public static float GetAxis(string axisName) => values.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => GetAxis(buttonName) != 0 && last.GetValueOrDefault(buttonName) == 0;

        // Host side: the value from now on of an axis, or of a button held while it is not zero.
        public static void Set(string name, float value) => values[name] = value;

        internal static void EndFrame()
        {
            last.Clear();
            foreach (var pair in values) last[pair.Key] = pair.Value;
        }

        internal static void Clear()
        {
            values.Clear();
            last.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        /// <summary>
        /// Draws nothing here, while Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Returns nothing here, unlike Unity's AsyncOperation. The scene is loaded at the end of
        /// the current frame.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => Engine.pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.active };
    }
}
