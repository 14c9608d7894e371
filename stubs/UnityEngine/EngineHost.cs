// The host side of the engine stand-in: what Unity's player does. It holds the scene and the
// registered scenes and assets, feeds input, and runs frames: Start for new behaviours, Update,
// one OnGUI pass, then removals, a scene change and quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Where scene changes, sounds, links, quit and Debug.Log messages go.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>What the last frame drew, one line an item.</summary>
        public static readonly List<string> Drawn = new List<string>();

        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static string pendingScene;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Forgets scenes, assets, input and quit; static fields of the game stay.</summary>
        public static void Reset()
        {
            scene.Clear();
            assets.Clear();
            builders.Clear();
            doomed.Clear();
            Drawn.Clear();
            pendingScene = null;
            QuitRequested = false;
            Input.held = Input.wasHeld = false;
            Input.keys.Clear();
        }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        public static bool HasScene(string name) => builders.ContainsKey(name);

        /// <summary>An asset for Resources.Load; a GameObject asset is a prefab, not a scene object.</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject go)
                scene.Remove(go);
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in scene)
                go.destroyed = true;
            scene.Clear();
            Output("scene " + name);
            builders[name]();
        }

        /// <summary>
        /// One frame with the pointer at (x, y) pixels from the top-left, the left button held or not,
        /// and these keys pressed in it.
        /// </summary>
        public static void Frame(float x, float y, bool held, params KeyCode[] keys)
        {
            Input.pointer = new Vector2(x, y);
            Input.held = held;
            Input.keys = new HashSet<KeyCode>(keys);

            for (List<Behaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
                foreach (Behaviour b in fresh)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (Behaviour b in Behaviours().ToList())
                if (b.started && b.enabled && !b.gameObject.destroyed)
                    Send(b, "Update");
            Drawn.Clear();
            foreach (Behaviour b in Behaviours().ToList())
                if (b.enabled && !b.gameObject.destroyed)
                {
                    GUI.color = Color.white;
                    GUI.skin = new GUISkin();
                    GUI.origin = new Vector2(0f, 0f);
                    GUI.areas.Clear();
                    Send(b, "OnGUI");
                }

            foreach (Object o in doomed)
                Remove(o);
            doomed.Clear();
            Input.wasHeld = held;
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadScene(next);
            }
            if (QuitRequested)
                Output("quit");
        }

        internal static void Remove(Object obj)
        {
            if (obj is GameObject go)
            {
                go.destroyed = true;
                scene.Remove(go);
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
        }

        static IEnumerable<Behaviour> Behaviours() => scene.ToList().SelectMany(g => g.components.OfType<Behaviour>());

        /// <summary>Calls a message method; an exception is logged and the frame goes on, as in Unity.</summary>
        static void Send(Behaviour b, string message)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Output("exception in " + b.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }
    }
}
