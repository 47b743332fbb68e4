// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, Event, ...). Nothing is
// rendered: what is drawn on the repaint event is recorded in GUI.Drawn with its screen rectangle,
// and a click queued by the frame loop makes the buttons under it return true.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Records what GUI calls would draw on a repaint, with screen rectangles from the current
    /// matrix and the stacked clip areas. Buttons answer a MouseDown event that the frame loop puts
    /// in Event.current through GUI.BeginEvent. Styles only size layout rows.
    /// </summary>
    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7, Layout = 8, Used = 12 }

    public class Event
    {
        public static Event current { get; set; } = new Event { type = EventType.Layout };
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        public void Use() => type = EventType.Used;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIContent
    {
        public static GUIContent none => new GUIContent("");
        public string text { get; set; }
        public GUIContent() : this("") { }
        public GUIContent(string text) { this.text = text ?? ""; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.white;
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public static GUIStyle none => new GUIStyle();
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }

        private float FontSize => fontSize > 0 ? fontSize : 13f;

        /// <summary>An estimate: each character half the font size wide, each line 1.3 font sizes high.</summary>
        public Vector2 CalcSize(GUIContent content) => new Vector2(content.text.Length * FontSize * 0.5f, FontSize * 1.3f);

        public float CalcHeight(GUIContent content, float width)
        {
            int lines = 1;
            if (wordWrap && width > 0f) lines = Math.Max(1, (int)Math.Ceiling(content.text.Length * FontSize * 0.5f / width));
            return lines * FontSize * 1.3f;
        }
    }

    public class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle { fontSize = 13 };
        public GUIStyle button { get; set; } = new GUIStyle { fontSize = 13, alignment = TextAnchor.MiddleCenter };
    }

    /// <summary>One thing drawn on a repaint: a text or a texture, where it is on the screen.</summary>
    public sealed class GUIDrawn
    {
        public string Text;
        public Texture Texture;
        public Rect ScreenRect;
        public Color Color;
    }

    public static class GUI
    {
        private struct Clip { public Vector2 offset; public Rect screenClip; }
        private static readonly Stack<Clip> clips = new Stack<Clip>();

        /// <summary>What the last repaint drew, in drawing order.</summary>
        public static readonly List<GUIDrawn> Drawn = new List<GUIDrawn>();

        public static GUISkin skin { get; } = new GUISkin();
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }

        /// <summary>Called by the frame loop before each event is sent to the behaviours.</summary>
        public static void BeginEvent(Event e)
        {
            Event.current = e;
            clips.Clear();
            GUILayout.Reset();
            matrix = Matrix4x4.identity;
            color = Color.white;
            if (e.type == EventType.Repaint) Drawn.Clear();
        }

        private static Vector2 Offset => clips.Count == 0 ? Vector2.zero : clips.Peek().offset;

        internal static Rect ToScreen(Rect rect)
        {
            Vector2 o = Offset;
            Vector3 a = matrix.MultiplyPoint(new Vector3(rect.x + o.x, rect.y + o.y, 0f));
            Vector3 b = matrix.MultiplyPoint(new Vector3(rect.xMax + o.x, rect.yMax + o.y, 0f));
            return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
        }

        private static bool Visible(Rect screen)
        {
            if (clips.Count == 0) return true;
            Rect c = clips.Peek().screenClip;
            return screen.xMax > c.x && screen.x < c.xMax && screen.yMax > c.y && screen.y < c.yMax;
        }

        private static bool ClickInside(Rect screen)
        {
            if (Event.current.type != EventType.MouseDown) return false;
            Vector2 p = Event.current.mousePosition;
            return screen.Contains(p) && (clips.Count == 0 || clips.Peek().screenClip.Contains(p));
        }

        private static void Record(Rect rect, string text, Texture texture)
        {
            if (Event.current.type != EventType.Repaint) return;
            Rect screen = ToScreen(rect);
            if (!Visible(screen)) return;
            Drawn.Add(new GUIDrawn { Text = text, Texture = texture, ScreenRect = screen, Color = color });
        }

        public static void Label(Rect position, string text) => Record(position, text ?? "", null);
        /// <summary>
        /// The style is ignored; the engine draws the text with it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Record(position, text ?? "", null);
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Record(position, content.text, null);

        public static void DrawTexture(Rect position, Texture image) => Record(position, null, image);
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => Record(position, null, image);

        public static bool Button(Rect position, string text) => Button(position, new GUIContent(text), skin.button);

        /// <summary>True on the event of a queued click inside the button; the click is then used up.</summary>
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            if (content.text.Length > 0) Record(position, content.text, null);
            // Fires on the MouseDown event; the engine's button returns true on the mouse release
            // inside it.
            if (!ClickInside(ToScreen(position))) return false;
            Event.current.Use();
            return true;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            // The view rectangle and scrollbar flags are ignored, and the position comes back
            // unchanged; the engine returns the position the user scrolled to.
            PushClip(position, scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView() => PopClip();

        internal static void PushClip(Rect position, Vector2 scroll)
        {
            Vector2 o = Offset;
            Rect screen = ToScreen(position);
            if (clips.Count > 0)
            {
                Rect parent = clips.Peek().screenClip;
                float x = Math.Max(screen.x, parent.x), y = Math.Max(screen.y, parent.y);
                screen = new Rect(x, y, Math.Max(0f, Math.Min(screen.xMax, parent.xMax) - x), Math.Max(0f, Math.Min(screen.yMax, parent.yMax) - y));
            }
            clips.Push(new Clip { offset = new Vector2(o.x + position.x - scroll.x, o.y + position.y - scroll.y), screenClip = screen });
        }

        internal static void PopClip()
        {
            if (clips.Count > 0) clips.Pop();
        }
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool expandWidth;
        internal GUILayoutOption(bool expandWidth) { this.expandWidth = expandWidth; }
    }

    /// <summary>A single vertical layout: each element takes the next row of the current area.</summary>
    public static class GUILayout
    {
        private sealed class Group { public float width; public float cursor; }
        private static readonly Stack<Group> groups = new Stack<Group>();

        internal static void Reset() => groups.Clear();

        private static Group Current => groups.Count > 0 ? groups.Peek() : new Group { width = Screen.width };

        internal static Rect NextRect(float minWidth, float height, bool expand)
        {
            Group g = Current;
            var rect = new Rect(0f, g.cursor, expand ? g.width : Math.Min(minWidth, g.width), height);
            g.cursor += height;
            return rect;
        }

        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption(expand);

        public static void BeginArea(Rect screenRect)
        {
            GUI.PushClip(screenRect, Vector2.zero);
            groups.Push(new Group { width = screenRect.width });
        }

        public static void EndArea()
        {
            if (groups.Count > 0) groups.Pop();
            GUI.PopClip();
        }

        /// <summary>Takes the rest of the area; leaves 22 units for the vertical scrollbar.</summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            Group outer = Current;
            GUI.PushClip(new Rect(0f, outer.cursor, outer.width, 100000f), scrollPosition);
            groups.Push(new Group { width = outer.width - (alwaysShowVertical ? 22f : 0f) });
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            if (groups.Count > 0) groups.Pop();
            GUI.PopClip();
        }

        public static void Label(string text, GUIStyle style)
        {
            float width = Current.width;
            GUI.Label(NextRect(width, style.CalcHeight(new GUIContent(text), width), true), text, style);
        }

        public static void Space(float pixels) => Current.cursor += pixels;
    }

    public static class GUILayoutUtility
    {
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options)
            => GUILayout.NextRect(width, height, options.Any(o => o.expandWidth));
    }
}
