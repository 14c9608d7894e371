// Stand-in for Unity's immediate-mode GUI. Nothing is drawn: each Label, Box, Button and texture is
// recorded with its text and screen rect for the host to print, and a Button is true in the frame
// the left button is released over it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize = 12;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();

        public Vector2 CalcSize(GUIContent content) =>
            new Vector2(fontSize * 0.6f * content.text.Length, fontSize * 1.2f);
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text) { this.text = text; }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle box = new GUIStyle();
    }

    public class Event
    {
        public static Event current { get; } = new Event();

        /// <summary>The pointer, origin top-left, relative to the open GUILayout area.</summary>
        public Vector2 mousePosition => Input.pointer - GUI.origin;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static GUISkin skin = new GUISkin();

        internal static Vector2 origin;
        internal static readonly Stack<(Vector2 origin, float line)> areas = new Stack<(Vector2, float)>();
        internal static float line;

        public static bool Button(Rect position, string text) => Button(position, text, skin.button);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect r = Record("button", text, position);
            if (style.normal.background != null)
                EngineHost.Drawn[EngineHost.Drawn.Count - 1] += " texture " + style.normal.background.name;
            return !Input.held && Input.wasHeld && r.Contains(Input.pointer);
        }

        public static void Label(Rect position, string text) => Record("label", text, position);

        public static void Box(Rect position, string text) => Record("box", text, position);

        public static void DrawTexture(Rect position, Texture image) =>
            DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f);

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            if (image == null)
                EngineHost.Output("warning: GUI.DrawTexture was given no texture");
            else
                Record("texture", image.name, position);
        }

        internal static Rect Record(string kind, string text, Rect position)
        {
            Rect r = new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height);
            EngineHost.Drawn.Add(string.Format("{0} \"{1}\" {2:0},{3:0} {4:0}x{5:0}", kind, text, r.x, r.y, r.width, r.height));
            return r;
        }
    }

    public static class GUILayout
    {
        /// <summary>Later rects are relative to the area; layout labels stack from its top.</summary>
        public static void BeginArea(Rect screenRect)
        {
            GUI.areas.Push((GUI.origin, GUI.line));
            GUI.origin += new Vector2(screenRect.x, screenRect.y);
            GUI.line = 0f;
        }

        public static void EndArea() => (GUI.origin, GUI.line) = GUI.areas.Pop();

        public static void Label(string text)
        {
            float height = GUI.skin.label.fontSize * 1.2f;
            GUI.Record("label", text, new Rect(0f, GUI.line, text.Length * GUI.skin.label.fontSize * 0.6f, height));
            GUI.line += height;
        }

        /// <summary>Layout labels are only stacked, so the space takes no room.</summary>
        public static void FlexibleSpace() { }
    }
}
