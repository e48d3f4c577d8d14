// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUISkin, GUIContent, Event) and for Screen
// and Cursor. Nothing is drawn: each frame's controls are recorded with their text and screen rectangle
// (after BeginGroup offsets and GUI.matrix) for the host to print. A click that the host gives falls on
// the first button whose rectangle holds it; TextField takes the text typed into the focused field.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// The host brackets each frame with BeginFrame, which clears the last frame's controls and
	/// sets Event.current from that frame's input, and EndFrame, which publishes the entries as
	/// Drawn, gives focus to a field named by FocusControl and resets tooltip and matrix. A click
	/// goes to the first control whose rectangle holds it.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }
	public enum CursorLockMode { None, Locked, Confined }
	public enum CursorMode { Auto, ForceSoftware }

	/// <summary>One control drawn in a frame: its kind, text, tooltip, texture name and rectangle on screen.</summary>
	public class GUIEntry
	{
		public string kind, text, tooltip, image;
		public Rect rect;
		public override string ToString()
		{
			string what = text != "" ? text : tooltip != "" ? "(" + tooltip + ")" : image != "" ? "[" + image + "]" : "";
			return kind + " \"" + what.Replace("\n", "\\n") + "\" at " + rect.x + "," + rect.y + " " + rect.width + "x" + rect.height;
		}
	}

	public static class GUI
	{
		static readonly List<GUIEntry> drawn = new List<GUIEntry>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static readonly Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();
		static Vector2? click;
		static bool clickUsed;
		static int controlId, focusedId = -1;
		static string nextName, focusName;
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		internal static MonoBehaviour current;

		/// <summary>What the GUI drew in the last frame, in drawing order.</summary>
		public static IReadOnlyList<GUIEntry> Drawn { get; private set; } = new List<GUIEntry>();

		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static string tooltip { get; set; } = "";
		public static int depth
		{
			get { return current != null && depths.TryGetValue(current, out int d) ? d : 0; }
			set { if (current != null) depths[current] = value; }
		}

		internal static int DepthOf(MonoBehaviour mb) { int d; return depths.TryGetValue(mb, out d) ? d : 0; }

		internal static void ResetState() { depths.Clear(); focusedId = -1; focusName = null; Drawn = new List<GUIEntry>(); }

		internal static void BeginFrame()
		{
			drawn.Clear(); groups.Clear(); names.Clear();
			controlId = 0; clickUsed = false; nextName = null;
			click = Input.GetMouseButtonDown(0) ? Mouse : (Vector2?)null;
			KeyCode key = Input.KeysDown.FirstOrDefault(k => k < KeyCode.Mouse0);
			Event.current = click.HasValue ? new Event { type = EventType.MouseDown, mousePosition = click.Value }
				: key != KeyCode.None ? new Event { type = EventType.KeyDown, keyCode = key }
				: new Event { type = EventType.Repaint };
			if (click.HasValue) focusedId = -1;
		}

		internal static void EndFrame()
		{
			Drawn = drawn.ToList();
			if (focusName != null) { focusedId = names.FirstOrDefault(p => p.Value == focusName).Key; focusName = null; }
			tooltip = "";
			matrix = Matrix4x4.identity;
		}

		static Vector2 Offset { get { return groups.Count == 0 ? Vector2.zero : groups.Peek(); } }

		static Rect ToScreen(Rect r)
		{
			Vector2 o = Offset;
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0f));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + o.x + r.width, r.y + o.y + r.height, 0f));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		static Vector2 Mouse { get { Vector3 m = Input.mousePosition; return new Vector2(m.x, Screen.height - m.y); } }

		static GUIEntry Record(string kind, Rect position, GUIContent content)
		{
			var e = new GUIEntry { kind = kind, rect = ToScreen(position), text = content.text ?? "", tooltip = content.tooltip ?? "", image = content.image != null ? content.image.name : "" };
			drawn.Add(e);
			if (e.tooltip != "" && e.rect.Contains(Mouse)) tooltip = e.tooltip;
			return e;
		}

		static bool Clicked(GUIEntry e)
		{
			if (clickUsed || !click.HasValue || !e.rect.Contains(click.Value)) return false;
			clickUsed = true;
			return true;
		}

		public static void Label(Rect position, string text) { Record("Label", position, new GUIContent(text)); }
		/// <summary>
		/// The style is ignored and the label is recorded as plain text, where Unity would draw it
		/// with that style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, new GUIContent(text)); }
		public static void Label(Rect position, GUIContent content) { Record("Label", position, content); }

		public static void Box(Rect position, string text) { Record("Box", position, new GUIContent(text)); }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, new GUIContent(image)); }

		/// <summary>
		/// The button answers true in the frame of the mouse press, while Unity's GUI.Button
		/// answers true when the mouse is released over it.
		/// </summary>
		public static bool Button(Rect position, string text) { return Clicked(Record("Button", position, new GUIContent(text))); }
		public static bool Button(Rect position, GUIContent content) { return Clicked(Record("Button", position, content)); }

		public static bool RepeatButton(Rect position, string text) { return Held(Record("RepeatButton", position, new GUIContent(text))); }

		static bool Held(GUIEntry e) { return Clicked(e) || Input.GetMouseButton(0) && e.rect.Contains(Mouse); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			GUIEntry e = Record("Slider", position, new GUIContent(value.ToString()));
			if (Clicked(e) || Input.GetMouseButton(0) && e.rect.Contains(Mouse))
			{
				float t = Mathf.Clamp01((Mouse.x - e.rect.x) / e.rect.width);
				value = leftValue + t * (rightValue - leftValue);
				e.text = value.ToString();
			}
			return value;
		}

		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focusName = name; }

		public static string TextField(Rect position, string text)
		{
			int id = controlId++;
			if (nextName != null) { names[id] = nextName; nextName = null; }
			GUIEntry e = Record("TextField", position, new GUIContent(text));
			if (Clicked(e)) focusedId = id;
			bool firstField = focusedId < 0 && !drawn.Any(d => d != e && d.kind == "TextField");
			if ((focusedId == id || firstField) && Input.inputString != "")
			{
				foreach (char c in Input.inputString)
					text = c == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + c;
				e.text = text;
			}
			return text;
		}

		public static void BeginGroup(Rect position) { groups.Push(Offset + new Vector2(position.x, position.y)); }
		public static void BeginGroup(Rect position, string text) { if (text != "") Record("Group", position, new GUIContent(text)); BeginGroup(position); }
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
	}

	public class GUIContent
	{
		public string text, tooltip;
		public Texture image;
		public GUIContent(string text) : this(text, "") { }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image) : this("") { this.image = image; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), onHover = new GUIStyleState(), active = new GUIStyleState();
		public RectOffset padding = new RectOffset(), margin = new RectOffset();
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyle() { }
		public GUIStyle(string styleName) { name = styleName; }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; alignment = other.alignment; fontSize = other.fontSize;
			// The copy leaves active and margin at fresh defaults and shares the other state and
			// padding objects with the source, while Unity's copy constructor gives a style
			// identical to the source.
			normal = other.normal; hover = other.hover; onHover = other.onHover; padding = other.padding;
		}
		public static implicit operator GUIStyle(string str) { return new GUIStyle(str); }
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle label = new GUIStyle("label"), button = new GUIStyle("button"), box = new GUIStyle("box"), textField = new GUIStyle("textfield");
	}

	public sealed class Event
	{
		public static Event current { get; internal set; } = new Event { type = EventType.Layout };
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public Vector2 mousePosition { get; set; }
		public int button { get; set; }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public void Use() { type = EventType.Used; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1152;
		public static int height { get; private set; } = 864;
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions
		{
			get { return new[] { new Resolution { width = 1024, height = 768, refreshRate = 60 }, new Resolution { width = 1152, height = 864, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } }; }
		}
		/// <summary>
		/// The new size holds at once, while Unity applies a resolution change only when the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
		public static Texture2D texture { get; private set; }
		/// <summary>
		/// Hotspot and mode are ignored, and only the texture is kept.
		/// </summary>
		public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) { texture = tex; }
	}
}
