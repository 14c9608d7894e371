// Stand-in for Unity's objects and components: GameObject, Component, MonoBehaviour, Transform,
// MeshFilter, Mesh, Renderer, Material, Camera and AudioSource. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Clones a GameObject with its components' field values into the scene.</summary>
        public static Object Instantiate(Object original) =>
            original is GameObject go ? go.Clone() : (Object)original.MemberwiseClone();

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                EngineHost.doomed.Add(obj);
        }

        public static void DestroyImmediate(Object obj) => EngineHost.Remove(obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            EngineHost.scene.Add(this);
        }

        public Transform transform { get; }
        public Renderer renderer => GetComponent<Renderer>();

        /// <summary>
        /// This stub matches whole names only. Unity's GameObject.Find also reads a name containing
        /// '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.scene.Find(g => g.name == name);

        /// <summary>Adds the component class of that name, such as "MeshFilter".</summary>
        public Component AddComponent(string className) =>
            AddComponent(AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.Name == className && typeof(Component).IsAssignableFrom(t)));

        /// <summary>
        /// This stub never calls Awake or OnEnable. Unity calls them as soon as the component is
        /// added, but here a behaviour's first call is Start, in the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name + "(Clone)");
            foreach (Component c in components)
            {
                // Field values are copied as they are, so a field that points at another component
                // of the original still points there. Unity instead redirects such references to
                // the copies.
                Component target = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Each clone gets its own material, as renderer.material does in Unity.
                        object value = f.GetValue(c);
                        f.SetValue(target, value is Material m ? new Material(m) : value);
                    }
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => gameObject.renderer;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>Start, Update and OnGUI are private methods of the subclasses, called by EngineHost.</summary>
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// This stub returns the first Camera in the scene, whatever its tag. Unity returns the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main =>
            EngineHost.scene.SelectMany(g => g.components).OfType<Camera>().FirstOrDefault();
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh mesh { get => _mesh ??= new Mesh(); set => _mesh = value; }
    }

    public class Renderer : Component
    {
        Material _material;

        /// <summary>Created on first use; setting it stores a copy.</summary>
        public Material material
        {
            get => _material ??= new Material();
            set => _material = value == null ? null : new Material(value);
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            uv2 = new Vector2[0];
            triangles = new int[0];
        }

        /// <summary>Normals serve only a renderer, and there is none.</summary>
        public void RecalculateNormals() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string property, Color c) => colors[property] = c;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 v) ? v : new Vector2(0f, 0f);
        public void SetTextureScale(string property, Vector2 scale) => scales[property] = scale;
        public Vector2 GetTextureScale(string property) => scales.TryGetValue(property, out Vector2 v) ? v : new Vector2(1f, 1f);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>Nothing is heard: the host is told the clip's name.</summary>
        public void Play() => EngineHost.Output("sound " + clip?.name);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }
}
