// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: immediate-mode GUI. Nothing is drawn; what the calls return is real: a button is pressed when a
// click (Input, mouse button 0 released) lands in its rect, text fields return their text with the typed
// characters of the focused field, layout calls place controls one after another so GetLastRect answers.
// GUI coordinates point down: y = Screen.height - Input.mousePosition.y.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public class GUIContent {
        public GUIContent() : this("", null, "") {} public GUIContent(string t) : this(t, null, "") {} public GUIContent(Texture i) : this("", i, "") {} public GUIContent(string t, Texture i) : this(t, i, "") {}
        public GUIContent(string t, string tip) : this(t, null, tip) {} public GUIContent(Texture i, string tip) : this("", i, tip) {} public GUIContent(string t, Texture i, string tip) { text = t; image = i; tooltip = tip; }
        public GUIContent(GUIContent c) : this(c.text, c.image, c.tooltip) {}
        public string text, tooltip; public Texture image; public static GUIContent none = new GUIContent("");
    }
    public class GUIStyle {
        public GUIStyle() {}
        public GUIStyle(GUIStyle s) {
            name = s.name; normal = s.normal.Copy(); hover = s.hover.Copy(); active = s.active.Copy(); focused = s.focused.Copy(); onNormal = s.onNormal.Copy(); onHover = s.onHover.Copy(); onActive = s.onActive.Copy(); onFocused = s.onFocused.Copy();
            border = Copy(s.border); margin = Copy(s.margin); padding = Copy(s.padding); overflow = Copy(s.overflow); font = s.font; fontSize = s.fontSize; fontStyle = s.fontStyle; alignment = s.alignment;
            wordWrap = s.wordWrap; richText = s.richText; stretchWidth = s.stretchWidth; stretchHeight = s.stretchHeight; clipping = s.clipping; imagePosition = s.imagePosition; contentOffset = s.contentOffset; fixedWidth = s.fixedWidth; fixedHeight = s.fixedHeight; lineHeight = s.lineHeight;
        }
        static RectOffset Copy(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }
        internal GUIStyle(string n) { name = n; }
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState(), onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
        public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
        public Font font; public int fontSize; public FontStyle fontStyle; public TextAnchor alignment; public bool wordWrap, richText, stretchWidth = true, stretchHeight; public TextClipping clipping; public ImagePosition imagePosition; public Vector2 contentOffset; public float fixedWidth, fixedHeight, lineHeight; public string name = ""; public static GUIStyle none = new GUIStyle();
        // Plain estimates: a character is 0.6 of the font size wide, a line 1.2 of it high.
        float Fs => fontSize > 0 ? fontSize : 12; float CharW => Fs * 0.6f; float LineH => lineHeight > 0 ? lineHeight : Fs * 1.2f;
        static string[] Lines(GUIContent c) { return (c == null || c.text == null ? "" : c.text).Split('\n'); }
        public Vector2 CalcSize(GUIContent c) {
            float w = 0, h = 0; string[] lines = Lines(c);
            // An empty text still measures one line high, as in the engine.
            if (c != null && !string.IsNullOrEmpty(c.text)) foreach (string l in lines) w = Mathf.Max(w, l.Length * CharW);
            if (c == null || c.image == null) h = lines.Length * LineH;
            if (c != null && c.image != null && imagePosition != ImagePosition.TextOnly) { w += c.image.width; h = Mathf.Max(h, c.image.height); }
            return new Vector2(fixedWidth > 0 ? fixedWidth : w + padding.horizontal, fixedHeight > 0 ? fixedHeight : h + padding.vertical);
        }
        /// <summary>
        /// Wrapped lines are counted by character width alone, so a line may break mid-word here.
        /// The engine breaks lines at spaces.
        /// </summary>
        public float CalcHeight(GUIContent c, float w) {
            if (fixedHeight > 0) return fixedHeight;
            float inner = Mathf.Max(w - padding.horizontal, CharW); int n = 0;
            foreach (string l in Lines(c)) n += wordWrap ? Mathf.Max(1, Mathf.CeilToInt(l.Length * CharW / inner)) : 1;
            return n * LineH + padding.vertical;
        }
        public void CalcMinMaxWidth(GUIContent c, out float min, out float max) { min = max = CalcSize(c).x; }
        public Vector2 GetCursorPixelPosition(Rect r, GUIContent c, int i) { return new Vector2(r.x + padding.left + i * CharW, r.y + padding.top); }
        public int GetCursorStringIndex(Rect r, GUIContent c, Vector2 p) { int n = c == null || c.text == null ? 0 : c.text.Length; return Mathf.Clamp(Mathf.RoundToInt((p.x - r.x - padding.left) / CharW), 0, n); }
        public void Draw(Rect r, bool h, bool a, bool o, bool f) {} public void Draw(Rect r, GUIContent c, bool h, bool a, bool o, bool f) {} public void Draw(Rect r, string t, bool h, bool a, bool o, bool f) {} public void Draw(Rect r, Texture t, bool h, bool a, bool o, bool f) {} public void Draw(Rect r, GUIContent c, int id) {} public void Draw(Rect r, GUIContent c, int id, bool on) {}
        // The engine looks the name up in the current skin.
        public static implicit operator GUIStyle(string s) { return GUI.skin.GetStyle(s); }
    }
    public enum TextClipping { Overflow, Clip }
    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
    public class GUIStyleState { public Texture2D background; public Color textColor = Color.black; internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; } }
    public class GUISkin : ScriptableObject {
        public Font font;
        public GUIStyle box = new GUIStyle("box"), label = new GUIStyle("label"), textField = new GUIStyle("textfield"), textArea = new GUIStyle("textarea"), button = new GUIStyle("button"), toggle = new GUIStyle("toggle"), window = new GUIStyle("window"),
            horizontalSlider = new GUIStyle("horizontalslider"), horizontalSliderThumb = new GUIStyle("horizontalsliderthumb"), verticalSlider = new GUIStyle("verticalslider"), verticalSliderThumb = new GUIStyle("verticalsliderthumb"),
            horizontalScrollbar = new GUIStyle("horizontalscrollbar"), horizontalScrollbarThumb = new GUIStyle("horizontalscrollbarthumb"), horizontalScrollbarLeftButton = new GUIStyle("horizontalscrollbarleftbutton"), horizontalScrollbarRightButton = new GUIStyle("horizontalscrollbarrightbutton"),
            verticalScrollbar = new GUIStyle("verticalscrollbar"), verticalScrollbarThumb = new GUIStyle("verticalscrollbarthumb"), verticalScrollbarUpButton = new GUIStyle("verticalscrollbarupbutton"), verticalScrollbarDownButton = new GUIStyle("verticalscrollbardownbutton"), scrollView = new GUIStyle("scrollview");
        public GUIStyle[] customStyles = new GUIStyle[0]; public GUISettings settings = new GUISettings();
        // A missing style gives GUIStyle.none from GetStyle and null from FindStyle, as in the engine. Names match whatever their case.
        public GUIStyle GetStyle(string n) { return FindStyle(n) ?? GUIStyle.none; }
        public GUIStyle FindStyle(string n) {
            foreach (GUIStyle s in new[] { box, label, textField, textArea, button, toggle, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb, horizontalScrollbar, horizontalScrollbarThumb, horizontalScrollbarLeftButton, horizontalScrollbarRightButton, verticalScrollbar, verticalScrollbarThumb, verticalScrollbarUpButton, verticalScrollbarDownButton, scrollView })
                if (s != null && string.Equals(s.name, n, StringComparison.OrdinalIgnoreCase)) return s;
            if (customStyles != null) foreach (GUIStyle s in customStyles) if (s != null && string.Equals(s.name, n, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }
    }
    public class GUISettings { public bool doubleClickSelectsWord = true, tripleClickSelectsLine = true; public Color cursorColor = Color.white, selectionColor; public float cursorFlashSpeed = -1; }
    public sealed class GUILayoutOption { internal enum K { Width, Height, MinWidth, MaxWidth, MinHeight, MaxHeight, ExpandWidth, ExpandHeight } internal K kind; internal float value; public GUILayoutOption() {} internal GUILayoutOption(K k, float v) { kind = k; value = v; } }
    // The current event, made from the input state once a frame: MouseDown/MouseUp when button 0 went down/up,
    // KeyDown when characters were typed, MouseDrag while the button is held, else Repaint.
    public class Event {
        static Event s_current; static int s_frame = int.MinValue;
        public static Event current { get { if (s_current == null || s_frame != Time.frameCount) NewFrame(); return s_current; } }
        // Made again at the first GUI call of each frame (the frame loop may call it before OnGUI to be exact).
        internal static void NewFrame() { s_frame = Time.frameCount; s_current = FromInput(); GUIState.Reset(); }
        /// <summary>
        /// Only one event is made a frame, and it is never a Layout event. The engine runs OnGUI
        /// once for Layout and again for each input event and for Repaint. Mouse events here come
        /// only from button 0.
        /// </summary>
        static Event FromInput() {
            Event e = new Event(); Vector3 m = Input.mousePosition; e.mousePosition = new Vector2(m.x, Screen.height - m.y); string typed = Input.inputString;
            if (Input.GetMouseButtonDown(0)) e.type = EventType.MouseDown; else if (Input.GetMouseButtonUp(0)) e.type = EventType.MouseUp;
            else if (!string.IsNullOrEmpty(typed)) { e.type = EventType.KeyDown; e.character = typed[0]; e.keyCode = typed[0] == '\b' ? KeyCode.Backspace : typed[0] == '\n' || typed[0] == '\r' ? KeyCode.Return : KeyCode.None; }
            else if (Input.GetMouseButton(0)) e.type = EventType.MouseDrag; else e.type = EventType.Repaint;
            // clickCount stays 1, and button, delta and the modifier flags keep their defaults, so
            // double clicks and modified keys never show. In the engine they do.
            e.isMouse = e.type <= EventType.MouseDrag; e.isKey = e.type == EventType.KeyDown; if (e.isMouse) e.clickCount = 1;
            return e;
        }
        public EventType type; public Vector2 mousePosition, delta; public int button, clickCount; public KeyCode keyCode; public char character; public bool shift, control, alt, command, capsLock, isMouse, isKey, functionKey; public EventModifiers modifiers;
        public void Use() { type = EventType.Used; isMouse = isKey = false; }
        public string commandName; public EventType GetTypeForControl(int id) { return type; }
        /// <summary>
        /// Only a bare key name or a single character is understood. The engine also reads modifier
        /// prefixes such as ^ or # before the key.
        /// </summary>
        public static Event KeyboardEvent(string k) { Event e = new Event { type = EventType.KeyDown, isKey = true }; if (Enum.TryParse(k, true, out KeyCode c)) e.keyCode = c; else if (k.Length == 1) e.character = k[0]; return e; }
    }
    [Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, DragExited = 15, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, ContextClick = 16 }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    // GUI state of the frame: nested groups (their offsets move the event's mouse position, as in the engine)
    // and, in each, the layout groups that place GUILayout controls one after another.
    internal static class GUIState {
        internal class Group { public Rect rect; public bool horizontal; public float used, cross; public GUILayoutOption[] options; public GUIStyle style; }
        internal class Clip { public Vector2 offset; public List<Group> groups = new List<Group>(); }
        internal static readonly List<Clip> clips = new List<Clip>();
        internal static Rect lastRect = new Rect(0, 0, 1, 1);
        internal static Rect? focus; internal static int controlId; static bool clickUsed, typedUsed;
        internal static void Reset() { windows.Clear(); clickUsed = typedUsed = false; clips.Clear(); clips.Add(NewClip(Vector2.zero, new Rect(0, 0, Screen.width, Screen.height))); controlId = 0; }
        // Each OnGUI starts its layout from the screen's corner: the frame loop may call this before each OnGUI.
        internal static void BeginOnGUI() { Event e = E; while (clips.Count > 1) Pop(); clips[0] = NewClip(Vector2.zero, new Rect(0, 0, Screen.width, Screen.height)); }
        static Clip NewClip(Vector2 o, Rect root) { Clip c = new Clip { offset = o }; c.groups.Add(new Group { rect = root }); return c; }
        internal static Event E => Event.current;
        internal static void Push(Vector2 offset, Rect root) { Event e = E; clips.Add(NewClip(offset, root)); e.mousePosition -= offset; }
        internal static void Pop() { Event e = E; if (clips.Count <= 1) return; e.mousePosition += clips[clips.Count - 1].offset; clips.RemoveAt(clips.Count - 1); }
        internal static Vector2 ToScreen(Vector2 p) { Event e = E; foreach (Clip c in clips) p += c.offset; return p; }
        static Group Top { get { Event e = E; List<Group> g = clips[clips.Count - 1].groups; return g[g.Count - 1]; } }
        /// <summary>
        /// ExpandWidth and ExpandHeight are ignored, so apart from stretching text fields in Field,
        /// no control grows to fill its group as it would under the engine's layout.
        /// </summary>
        static Vector2 Fit(Vector2 s, GUILayoutOption[] o) {
            if (o != null) foreach (GUILayoutOption x in o) if (x != null) switch (x.kind) {
                case GUILayoutOption.K.Width: s.x = x.value; break; case GUILayoutOption.K.Height: s.y = x.value; break;
                case GUILayoutOption.K.MinWidth: s.x = Mathf.Max(s.x, x.value); break; case GUILayoutOption.K.MaxWidth: s.x = Mathf.Min(s.x, x.value); break;
                case GUILayoutOption.K.MinHeight: s.y = Mathf.Max(s.y, x.value); break; case GUILayoutOption.K.MaxHeight: s.y = Mathf.Min(s.y, x.value); break;
            }
            return s;
        }
        // Places a control of the given size (after the options) in the current layout group.
        internal static Rect Next(Vector2 size, GUIStyle s, GUILayoutOption[] o) {
            Group g = Top; size = Fit(size, o); RectOffset m = s != null ? s.margin : new RectOffset(); Rect r;
            if (g.horizontal) { r = new Rect(g.rect.x + g.used + m.left, g.rect.y + m.top, size.x, size.y); g.used += size.x + m.horizontal; g.cross = Mathf.Max(g.cross, size.y + m.vertical); }
            else { r = new Rect(g.rect.x + m.left, g.rect.y + g.used + m.top, size.x, size.y); g.used += size.y + m.vertical; g.cross = Mathf.Max(g.cross, size.x + m.horizontal); }
            return lastRect = r;
        }
        internal static Rect Next(GUIContent c, GUIStyle s, GUILayoutOption[] o) { return Next((s ?? GUIStyle.none).CalcSize(c), s, o); }
        // A text field whose style stretches fills the width of the column it is in.
        internal static Rect Field(GUIContent c, GUIStyle s, GUILayoutOption[] o) { s = s ?? GUIStyle.none; Vector2 z = s.CalcSize(c); if (s.stretchWidth && !Top.horizontal) z.x = Mathf.Max(z.x, Top.rect.width - s.margin.horizontal); return Next(z, s, o); }
        internal static void Space(float f) { Top.used += f; }
        internal static void Begin(bool horizontal, GUIStyle s, GUILayoutOption[] o) {
            Group p = Top; RectOffset pad = s != null ? s.padding : new RectOffset();
            float x = p.rect.x + (p.horizontal ? p.used : 0), y = p.rect.y + (p.horizontal ? 0 : p.used);
            // A group is as wide as its options ask, else it takes the room its parent has left.
            float w = Fit(Vector2.zero, o).x; if (w <= 0) w = Mathf.Max(0, p.rect.width - (p.horizontal ? p.used : 0) - pad.horizontal);
            clips[clips.Count - 1].groups.Add(new Group { rect = new Rect(x + pad.left, y + pad.top, w, 0), horizontal = horizontal, options = o, style = s });
        }
        internal static void End() {
            Event e = E; List<Group> gs = clips[clips.Count - 1].groups; if (gs.Count <= 1) return;
            Group g = gs[gs.Count - 1]; gs.RemoveAt(gs.Count - 1); RectOffset pad = g.style != null ? g.style.padding : new RectOffset();
            Vector2 size = g.horizontal ? new Vector2(g.used, g.cross) : new Vector2(g.cross, g.used);
            Next(size + new Vector2(pad.horizontal, pad.vertical), null, g.options);
        }
        // A window's function runs after the OnGUI that declared it has returned, as in the engine.
        static readonly List<Action> windows = new List<Action>();
        internal static Rect Window(int id, Rect r, GUI.WindowFunction f, GUIStyle s, GUILayoutOption[] o) {
            windows.Add(() => { BeginOnGUI(); RectOffset pad = (s ?? GUI.skin.window).padding; Push(r.position, new Rect(pad.left, pad.top, r.width - pad.horizontal, r.height - pad.vertical)); if (f != null) f(id); });
            return r;
        }
        internal static void EndOnGUI() { for (int i = 0; i < windows.Count; i++) try { windows[i](); } catch (Exception x) { Debug.LogException(x); } windows.Clear(); }
        // A click is button 0 released this frame (pressed in this frame or before) over the control; the first control hit takes it.
        internal static bool Click(Rect r) {
            // The press may have begun anywhere, even outside the rect. The engine counts a
            // release only over the button that also took the press.
            Event e = E; if (!GUI.enabled || clickUsed || !Input.GetMouseButtonUp(0) || !r.Contains(e.mousePosition)) return false;
            clickUsed = true; if (e.type == EventType.MouseUp) e.Use(); GUI.changed = true; return true;
        }
        internal static bool Held(Rect r) { return Click(r) || GUI.enabled && Input.GetMouseButton(0) && r.Contains(E.mousePosition); }
        internal static bool Toggle(Rect r, bool v) { return Click(r) ? !v : v; }
        // A text field takes the focus when clicked; the focused one gets the typed characters ('\b' erases one).
        internal static string Text(Rect r, string t, int max, bool multiline) {
            Event e = E; Rect sr = new Rect(ToScreen(r.position), r.size); t = t ?? "";
            if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0)) && GUI.enabled && r.Contains(e.mousePosition)) focus = sr;
            if (!typedUsed && !string.IsNullOrEmpty(Input.inputString) && focus == sr) {
                string typed = Input.inputString ?? "", s = t;
                foreach (char c in typed) { if (c == '\b') { if (s.Length > 0) s = s.Substring(0, s.Length - 1); } else if ((c != '\n' && c != '\r') || multiline) s += c; }
                if (max > 0 && s.Length > max) s = s.Substring(0, max);
                typedUsed = true; if (e.type == EventType.KeyDown) e.Use(); if (s != t) GUI.changed = true; t = s;
            }
            return t;
        }
    }
    public class GUI {
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white; public static bool enabled = true, changed; public static int depth; public static Matrix4x4 matrix = Matrix4x4.identity; public static string tooltip = "";
        static GUISkin s_skin, s_default;
        /// <summary>
        /// The default skin's styles come from GUIStyle's name-only constructor, so they have no
        /// margins, padding or font. The engine's built-in skin has all of these.
        /// </summary>
        public static GUISkin skin { get { return s_skin ?? (s_default ??= ScriptableObject.CreateInstance<GUISkin>() ?? new GUISkin()); } set { s_skin = value; } }
        public delegate void WindowFunction(int id);
        public static void Label(Rect r, string t) {} public static void Label(Rect r, Texture t) {} public static void Label(Rect r, GUIContent c) {} public static void Label(Rect r, string t, GUIStyle s) {} public static void Label(Rect r, Texture t, GUIStyle s) {} public static void Label(Rect r, GUIContent c, GUIStyle s) {}
        public static void Box(Rect r, string t) {} public static void Box(Rect r, Texture t) {} public static void Box(Rect r, GUIContent c) {} public static void Box(Rect r, string t, GUIStyle s) {} public static void Box(Rect r, Texture t, GUIStyle s) {} public static void Box(Rect r, GUIContent c, GUIStyle s) {}
        public static bool Button(Rect r, string t) { return GUIState.Click(r); } public static bool Button(Rect r, Texture t) { return GUIState.Click(r); } public static bool Button(Rect r, GUIContent c) { return GUIState.Click(r); } public static bool Button(Rect r, string t, GUIStyle s) { return GUIState.Click(r); } public static bool Button(Rect r, Texture t, GUIStyle s) { return GUIState.Click(r); } public static bool Button(Rect r, GUIContent c, GUIStyle s) { return GUIState.Click(r); }
        public static bool RepeatButton(Rect r, string t) { return GUIState.Held(r); } public static bool RepeatButton(Rect r, GUIContent c, GUIStyle s) { return GUIState.Held(r); }
        public static bool Toggle(Rect r, bool v, string t) { return GUIState.Toggle(r, v); } public static bool Toggle(Rect r, bool v, Texture t) { return GUIState.Toggle(r, v); } public static bool Toggle(Rect r, bool v, GUIContent c) { return GUIState.Toggle(r, v); } public static bool Toggle(Rect r, bool v, string t, GUIStyle s) { return GUIState.Toggle(r, v); } public static bool Toggle(Rect r, bool v, Texture t, GUIStyle s) { return GUIState.Toggle(r, v); } public static bool Toggle(Rect r, bool v, GUIContent c, GUIStyle s) { return GUIState.Toggle(r, v); }
        public static string TextField(Rect r, string t) { return GUIState.Text(r, t, -1, false); } public static string TextField(Rect r, string t, int m) { return GUIState.Text(r, t, m, false); } public static string TextField(Rect r, string t, GUIStyle s) { return GUIState.Text(r, t, -1, false); } public static string TextField(Rect r, string t, int m, GUIStyle s) { return GUIState.Text(r, t, m, false); }
        public static string TextArea(Rect r, string t) { return GUIState.Text(r, t, -1, true); } public static string TextArea(Rect r, string t, int m) { return GUIState.Text(r, t, m, true); } public static string TextArea(Rect r, string t, GUIStyle s) { return GUIState.Text(r, t, -1, true); } public static string TextArea(Rect r, string t, int m, GUIStyle s) { return GUIState.Text(r, t, m, true); }
        public static string PasswordField(Rect r, string t, char c) { return GUIState.Text(r, t, -1, false); } public static string PasswordField(Rect r, string t, char c, int m) { return GUIState.Text(r, t, m, false); } public static string PasswordField(Rect r, string t, char c, GUIStyle s) { return GUIState.Text(r, t, -1, false); }
        public static void DrawTexture(Rect r, Texture t) {} public static void DrawTexture(Rect r, Texture t, ScaleMode m) {} public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool a) {} public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool a, float ar) {} public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect c) {} public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect c, bool a) {}
        public static void BeginGroup(Rect r) { GUIState.Push(r.position, new Rect(0, 0, r.width, r.height)); } public static void BeginGroup(Rect r, string t) { BeginGroup(r); } public static void BeginGroup(Rect r, GUIStyle s) { BeginGroup(r); } public static void BeginGroup(Rect r, GUIContent c, GUIStyle s) { BeginGroup(r); } public static void EndGroup() { GUIState.Pop(); }
        // The scroll position comes back unchanged: nothing drags the bars.
        public static Vector2 BeginScrollView(Rect p, Vector2 s, Rect v) { GUIState.Push(p.position - s, new Rect(0, 0, v.width, v.height)); return s; } public static Vector2 BeginScrollView(Rect p, Vector2 s, Rect v, bool h, bool vv) { return BeginScrollView(p, s, v); } public static Vector2 BeginScrollView(Rect p, Vector2 s, Rect v, GUIStyle h, GUIStyle vv) { return BeginScrollView(p, s, v); } public static Vector2 BeginScrollView(Rect p, Vector2 s, Rect v, bool ah, bool av, GUIStyle h, GUIStyle vv) { return BeginScrollView(p, s, v); } public static void EndScrollView() { GUIState.Pop(); } public static void EndScrollView(bool h) { GUIState.Pop(); } public static void ScrollTo(Rect r) {}
        /// <summary>
        /// A slider follows the mouse only while button 0 is held over its rect, where the engine
        /// keeps tracking once the slider has taken the press. Scrollbars here return their value
        /// unchanged.
        /// </summary>
        public static float HorizontalSlider(Rect r, float v, float a, float b) { return GUIState.Held(r) ? Mathf.Lerp(a, b, (GUIState.E.mousePosition.x - r.x) / r.width) : v; } public static float VerticalSlider(Rect r, float v, float a, float b) { return GUIState.Held(r) ? Mathf.Lerp(a, b, (GUIState.E.mousePosition.y - r.y) / r.height) : v; } public static float HorizontalScrollbar(Rect r, float v, float s, float a, float b) { return v; } public static float VerticalScrollbar(Rect r, float v, float s, float a, float b) { return v; }
        public static int Toolbar(Rect r, int s, string[] t) { return SelectionGrid(r, s, t, t.Length); }
        public static int SelectionGrid(Rect r, int s, string[] t, int x) {
            int n = t.Length, rows = Mathf.Max(1, (n + x - 1) / Mathf.Max(1, x)); float w = r.width / Mathf.Max(1, x), h = r.height / rows;
            for (int i = 0; i < n; i++) if (GUIState.Click(new Rect(r.x + i % x * w, r.y + i / x * h, w, h))) return i;
            return s;
        }
        public static int SelectionGrid(Rect r, int s, GUIContent[] t, int x) { return SelectionGrid(r, s, Array.ConvertAll(t, c => c.text), x); } public static int SelectionGrid(Rect r, int s, GUIContent[] t, int x, GUIStyle st) { return SelectionGrid(r, s, t, x); }
        // A window calls its function at once, its contents placed from its corner.
        public static Rect Window(int id, Rect r, WindowFunction f, string t) { return GUIState.Window(id, r, f, null, null); } public static Rect Window(int id, Rect r, WindowFunction f, GUIContent t) { return GUIState.Window(id, r, f, null, null); } public static Rect Window(int id, Rect r, WindowFunction f, string t, GUIStyle s) { return GUIState.Window(id, r, f, s, null); } public static Rect ModalWindow(int id, Rect r, WindowFunction f, string t) { return GUIState.Window(id, r, f, null, null); }
        /// <summary>
        /// These do nothing, and Window returns its rect unchanged, so a window never moves or
        /// changes its order as it can in the engine.
        /// </summary>
        public static void DragWindow() {} public static void DragWindow(Rect r) {} public static void BringWindowToFront(int id) {} public static void FocusWindow(int id) {} public static void UnfocusWindow() {}
        static string s_focusName = "";
        /// <summary>
        /// The control name is dropped, so GetNameOfFocusedControl reports only what FocusControl
        /// last set. A field focused by a click never shows up there, unlike in the engine.
        /// </summary>
        public static void SetNextControlName(string n) {} public static string GetNameOfFocusedControl() { return s_focusName; } public static void FocusControl(string n) { s_focusName = n ?? ""; }
    }
    public class GUILayout {
        static GUILayoutOption O(GUILayoutOption.K k, float f) { return new GUILayoutOption(k, f); }
        public static GUILayoutOption Width(float f) { return O(GUILayoutOption.K.Width, f); } public static GUILayoutOption Height(float f) { return O(GUILayoutOption.K.Height, f); } public static GUILayoutOption MinWidth(float f) { return O(GUILayoutOption.K.MinWidth, f); } public static GUILayoutOption MaxWidth(float f) { return O(GUILayoutOption.K.MaxWidth, f); } public static GUILayoutOption MinHeight(float f) { return O(GUILayoutOption.K.MinHeight, f); } public static GUILayoutOption MaxHeight(float f) { return O(GUILayoutOption.K.MaxHeight, f); } public static GUILayoutOption ExpandWidth(bool b) { return O(GUILayoutOption.K.ExpandWidth, b ? 1 : 0); } public static GUILayoutOption ExpandHeight(bool b) { return O(GUILayoutOption.K.ExpandHeight, b ? 1 : 0); }
        static GUISkin S => GUI.skin; static Rect R(GUIContent c, GUIStyle s, GUILayoutOption[] o) { return GUIState.Next(c, s, o); }
        static GUIContent C(string t) { return new GUIContent(t); } static GUIContent C(Texture t) { return new GUIContent(t); }
        public static void Label(string t, params GUILayoutOption[] o) { R(C(t), S.label, o); } public static void Label(Texture t, params GUILayoutOption[] o) { R(C(t), S.label, o); } public static void Label(GUIContent c, params GUILayoutOption[] o) { R(c, S.label, o); } public static void Label(string t, GUIStyle s, params GUILayoutOption[] o) { R(C(t), s, o); } public static void Label(Texture t, GUIStyle s, params GUILayoutOption[] o) { R(C(t), s, o); } public static void Label(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { R(c, s, o); }
        public static void Box(string t, params GUILayoutOption[] o) { R(C(t), S.box, o); } public static void Box(Texture t, params GUILayoutOption[] o) { R(C(t), S.box, o); } public static void Box(GUIContent c, params GUILayoutOption[] o) { R(c, S.box, o); } public static void Box(string t, GUIStyle s, params GUILayoutOption[] o) { R(C(t), s, o); } public static void Box(Texture t, GUIStyle s, params GUILayoutOption[] o) { R(C(t), s, o); } public static void Box(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { R(c, s, o); }
        public static bool Button(string t, params GUILayoutOption[] o) { return GUIState.Click(R(C(t), S.button, o)); } public static bool Button(Texture t, params GUILayoutOption[] o) { return GUIState.Click(R(C(t), S.button, o)); } public static bool Button(GUIContent c, params GUILayoutOption[] o) { return GUIState.Click(R(c, S.button, o)); } public static bool Button(string t, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Click(R(C(t), s, o)); } public static bool Button(Texture t, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Click(R(C(t), s, o)); } public static bool Button(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Click(R(c, s, o)); }
        public static bool Toggle(bool v, string t, params GUILayoutOption[] o) { return GUIState.Toggle(R(C(t), S.toggle, o), v); } public static bool Toggle(bool v, Texture t, params GUILayoutOption[] o) { return GUIState.Toggle(R(C(t), S.toggle, o), v); } public static bool Toggle(bool v, GUIContent c, params GUILayoutOption[] o) { return GUIState.Toggle(R(c, S.toggle, o), v); } public static bool Toggle(bool v, string t, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Toggle(R(C(t), s, o), v); } public static bool Toggle(bool v, Texture t, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Toggle(R(C(t), s, o), v); } public static bool Toggle(bool v, GUIContent c, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Toggle(R(c, s, o), v); }
        public static string TextField(string t, params GUILayoutOption[] o) { return GUIState.Text(GUIState.Field(C(t), S.textField, o), t, -1, false); } public static string TextField(string t, int m, params GUILayoutOption[] o) { return GUIState.Text(GUIState.Field(C(t), S.textField, o), t, m, false); } public static string TextField(string t, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Text(GUIState.Field(C(t), s, o), t, -1, false); } public static string TextField(string t, int m, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Text(GUIState.Field(C(t), s, o), t, m, false); }
        public static string TextArea(string t, params GUILayoutOption[] o) { return GUIState.Text(GUIState.Field(C(t), S.textArea, o), t, -1, true); } public static string TextArea(string t, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Text(GUIState.Field(C(t), s, o), t, -1, true); }
        public static void BeginHorizontal(params GUILayoutOption[] o) { GUIState.Begin(true, null, o); } public static void BeginHorizontal(GUIStyle s, params GUILayoutOption[] o) { GUIState.Begin(true, s, o); } public static void BeginHorizontal(string t, GUIStyle s, params GUILayoutOption[] o) { GUIState.Begin(true, s, o); } public static void EndHorizontal() { GUIState.End(); }
        public static void BeginVertical(params GUILayoutOption[] o) { GUIState.Begin(false, null, o); } public static void BeginVertical(GUIStyle s, params GUILayoutOption[] o) { GUIState.Begin(false, s, o); } public static void BeginVertical(string t, GUIStyle s, params GUILayoutOption[] o) { GUIState.Begin(false, s, o); } public static void EndVertical() { GUIState.End(); }
        public static void BeginArea(Rect r) { GUIState.Push(r.position, new Rect(0, 0, r.width, r.height)); } public static void BeginArea(Rect r, string t) { BeginArea(r); } public static void BeginArea(Rect r, GUIStyle s) { BeginArea(r); } public static void BeginArea(Rect r, GUIContent c, GUIStyle s) { BeginArea(r); } public static void EndArea() { GUIState.Pop(); }
        // The view takes the size its options give; its contents are placed from its corner less the scroll position, which comes back unchanged.
        public static Vector2 BeginScrollView(Vector2 p, params GUILayoutOption[] o) { Rect r = GUIState.Next(Vector2.zero, null, o); GUIState.Push(r.position - p, new Rect(0, 0, r.width, 0)); return p; }
        public static Vector2 BeginScrollView(Vector2 p, GUIStyle s, params GUILayoutOption[] o) { return BeginScrollView(p, o); } public static Vector2 BeginScrollView(Vector2 p, bool h, bool v, params GUILayoutOption[] o) { return BeginScrollView(p, o); } public static Vector2 BeginScrollView(Vector2 p, GUIStyle h, GUIStyle v, params GUILayoutOption[] o) { return BeginScrollView(p, o); } public static Vector2 BeginScrollView(Vector2 p, bool ah, bool av, GUIStyle h, GUIStyle v, GUIStyle bg, params GUILayoutOption[] o) { return BeginScrollView(p, o); }
        public static void EndScrollView() { GUIState.Pop(); }
        /// <summary>
        /// FlexibleSpace takes no room here. The engine pushes the controls after it to the far end
        /// of the group.
        /// </summary>
        public static void FlexibleSpace() {} public static void Space(float f) { GUIState.Space(f); }
        public static Rect Window(int id, Rect r, GUI.WindowFunction f, string t, params GUILayoutOption[] o) { return GUIState.Window(id, r, f, null, o); } public static Rect Window(int id, Rect r, GUI.WindowFunction f, GUIContent t, params GUILayoutOption[] o) { return GUIState.Window(id, r, f, null, o); } public static Rect Window(int id, Rect r, GUI.WindowFunction f, string t, GUIStyle s, params GUILayoutOption[] o) { return GUIState.Window(id, r, f, s, o); } public static Rect Window(int id, Rect r, GUI.WindowFunction f, Texture t, params GUILayoutOption[] o) { return GUIState.Window(id, r, f, null, o); }
        public static float HorizontalSlider(float v, float a, float b, params GUILayoutOption[] o) { return GUI.HorizontalSlider(R(GUIContent.none, S.horizontalSlider, o), v, a, b); } public static int Toolbar(int s, string[] t, params GUILayoutOption[] o) { return GUI.Toolbar(R(GUIContent.none, S.button, o), s, t); } public static int SelectionGrid(int s, string[] t, int x, params GUILayoutOption[] o) { return GUI.SelectionGrid(R(GUIContent.none, S.button, o), s, t, x); }
    }
    public class GUILayoutUtility { public static Rect GetLastRect() { Event e = Event.current; return GUIState.lastRect; } public static Rect GetRect(float w, float h) { return GUIState.Next(new Vector2(w, h), null, null); } public static Rect GetRect(GUIContent c, GUIStyle s) { return GUIState.Next(c, s, null); } public static Rect GetRect(float w, float h, GUIStyle s) { return GUIState.Next(new Vector2(w, h), s, null); } }
    public class GUIUtility {
        /// <summary>
        /// hotControl and keyboardControl are plain fields that no control here sets. The engine's
        /// controls set them when they take the mouse or the keyboard.
        /// </summary>
        public static Vector2 GUIToScreenPoint(Vector2 p) { return GUIState.ToScreen(p); } public static Vector2 ScreenToGUIPoint(Vector2 p) { return p - (GUIState.ToScreen(p) - p); } public static int hotControl, keyboardControl;
        public static int GetControlID(FocusType f) { Event e = Event.current; return ++GUIState.controlId; }
        static readonly Dictionary<int, object> s_states = new Dictionary<int, object>();
        public static object GetStateObject(Type t, int id) { if (!s_states.TryGetValue(id, out object o) || o == null || o.GetType() != t) s_states[id] = o = Activator.CreateInstance(t); return o; }
        public static void RotateAroundPivot(float a, Vector2 p) { GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, a), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix; }
        public static void ScaleAroundPivot(Vector2 s, Vector2 p) { GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(s.x, s.y, 1)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix; }
        /// <summary>
        /// ExitGUI returns and the rest of OnGUI goes on. The engine throws an exception that ends
        /// the current GUI pass.
        /// </summary>
        public static void ExitGUI() {} public static string systemCopyBuffer = "";
    }
    public enum FocusType { Native, Keyboard, Passive }
    // Screen-space elements: HitTest uses the element's pixel rect (pixelInset moved by the position in viewport units).
    public class GUIElement : Behaviour {
        public bool HitTest(Vector3 p) { return GetScreenRect().Contains(p); } public bool HitTest(Vector3 p, Camera c) { return HitTest(p); }
        /// <summary>
        /// Only a GUITexture has a rect here, and a GUIText gets an empty one. The engine measures
        /// a GUIText from its text.
        /// </summary>
        public Rect GetScreenRect() { GUITexture g = this as GUITexture; if (g == null) return new Rect(); Vector3 o = transform != null ? transform.position : Vector3.zero; Rect r = g.pixelInset; r.x += o.x * Screen.width; r.y += o.y * Screen.height; return r; }
    }
    public class GUITexture : GUIElement { public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f); public Texture texture; public Rect pixelInset; public RectOffset border = new RectOffset(); }
    public class GUIText : GUIElement { public string text; public Material material; public Vector2 pixelOffset; public Font font; public TextAlignment alignment; public TextAnchor anchor; public float lineSpacing = 1, tabSize = 4; public int fontSize; public FontStyle fontStyle; public bool richText = true; public Color color = Color.white; }
}
