// The start: what the Unity player does for this app. It builds the scene (a Canvas, the GameFacade
// object with PayController and its scene fields), runs the frames, and carries out the user's
// commands: tap, type, drag, wait, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Static state shared by every command: Build fills Canvas and Facade, and Find, Blocked and
    /// Show all start from Canvas, so Build must run before any other member is used.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// Frame sleeps (int)(FrameSeconds * 1000) = 16 ms, since 16.67 is truncated, so frames run
        /// at roughly real-time pace.
        /// </summary>
        public const float FrameSeconds = 1f / 60;
        public static GameObject Canvas { get; private set; }
        public static GameFacade Facade { get; private set; }
        /// <summary>Where commands write what they show.</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>The scene: a Canvas of the phone's size and the GameFacade object, as the scene file holds them.</summary>
        public static void Build()
        {
            Engine.Reset();
            Canvas = new GameObject("Canvas");
            var rect = Canvas.AddComponent<RectTransform>();
            // The Canvas takes the Screen size, the same width and height that OffScreen and Drag
            // measure against.
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            Canvas.AddComponent<UnityEngine.Canvas>();
            Canvas.AddComponent<CanvasScaler>();
            Canvas.AddComponent<GraphicRaycaster>();
            Canvas.AddComponent<CanvasAdjustor>();

            var map = new GameObject("OnlineMaps");
            map.AddComponent<RectTransform>();
            map.transform.SetParent(Canvas.transform, false);
            var onlineMaps = map.AddComponent<OnlineMaps>();
            // The map and its mask start inactive under the Canvas; GameFacade only receives
            // references to them.
            map.SetActive(false);
            var mapMask = new GameObject("mapMask");
            mapMask.AddComponent<RectTransform>();
            mapMask.transform.SetParent(Canvas.transform, false);
            mapMask.SetActive(false);

            var facadeObject = new GameObject(AndroidJavaObject.PayControllerObject);
            // The object stays inactive while GameFacade's fields are set and PayController is
            // added; Unity defers Awake and OnEnable on inactive objects, so both components wake
            // only at the SetActive(true) below, with their fields already in place.
            facadeObject.SetActive(false);
            Facade = facadeObject.AddComponent<GameFacade>();
            Facade.onlineMaps = onlineMaps;
            Facade.mapMask = mapMask;
            Facade.HomeImg = new Texture2D(64, 64);
            Facade.MapsNursingImg = new Texture2D(64, 64);
            facadeObject.AddComponent<PayController>();
            facadeObject.SetActive(true);
        }

        public static void Frame()
        {
            Engine.Tick();
            // The sleep is what lets Time.realtimeSinceStartup advance between ticks, which Wait
            // and WaitFor rely on.
            Thread.Sleep((int)(FrameSeconds * 1000));
        }

        public static void Wait(float seconds)
        {
            // at least half the frames the time holds, as a slow first frame (loading) must not eat the wait
            float end = Time.realtimeSinceStartup + seconds;
            // For example, seconds = 1 gives at least 1 / (1/60) / 2 = 30 frames; the loop ends
            // only when both the time and the frame count are reached.
            int frames = Time.frameCount + (int)(seconds / FrameSeconds / 2);
            // do-while runs at least one frame, even for a wait of 0.
            do Frame(); while (Time.realtimeSinceStartup < end || Time.frameCount < frames);
        }

        /// <summary>Runs frames until the condition holds; false when the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, float seconds = 10)
        {
            float end = Time.realtimeSinceStartup + seconds;
            // The condition is tested before each frame, so a condition that already holds returns
            // true without running any frame.
            while (!condition())
            {
                // The deadline is checked only after the condition fails, so a condition met on
                // the last frame still counts as success.
                if (Time.realtimeSinceStartup > end) return false;
                Frame();
            }
            return true;
        }

        public static void Quit()
        {
            // The roots are copied to an array before any is destroyed, so destroying does not
            // disturb the enumeration; Canvas and Facade keep pointing at the destroyed objects.
            foreach (var go in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).ToArray())
                UnityEngine.Object.DestroyImmediate(go);
        }

        /// <summary>An object by its path from the Canvas; a name may leave out "(Clone)", and "name#2" is the second child of that name.</summary>
        public static GameObject Find(string path)
        {
            Transform t = Canvas.transform;
            // Empty parts are skipped, so extra slashes are ignored and an empty path returns the
            // Canvas itself.
            foreach (var part in path.Split('/').Where(p => p.Length > 0))
            {
                string name = part;
                int index = 1, hash = part.LastIndexOf('#');
                // "Row#2" gives name "Row" and index 2; a '#' at position 0 is kept as part of the
                // name.
                if (hash > 0 && int.TryParse(part.Substring(hash + 1), out index)) name = part.Substring(0, hash);
                var matches = t.Cast<Transform>().Where(c => c.name == name || c.name == name + "(Clone)").ToList();
                var active = matches.Where(c => c.gameObject.activeInHierarchy).ToList();
                // Active children win; only when none is active are inactive ones counted, so Find
                // can return an inactive object, which Blocked then reports as "inactive".
                if (active.Count > 0) matches = active;
                // Null when there are fewer same-named children than the index asks for.
                if (matches.Count < index) return null;
                t = matches[index - 1];
            }
            return t.gameObject;
        }

        /// <summary>Why a touch at the object would not reach it, or null when it would.</summary>
        public static string Blocked(GameObject go)
        {
            if (!go.activeInHierarchy) return "inactive";
            Transform panel = null;
            // The walk climbs from the object to just below the Canvas; a non-blocking CanvasGroup
            // or an off-screen transform on any ancestor stops the touch, and panel ends as the
            // Canvas child that holds the object.
            for (var t = go.transform; t != null && t != Canvas.transform; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.blocksRaycasts) return "not touchable (" + t.name + ")";
                if (OffScreen(t)) return "off screen (" + t.name + ")";
                panel = t;
            }
            // Null here means the object is the Canvas itself.
            if (panel == null) return null;
            foreach (Transform later in Canvas.transform)
            {
                // Later siblings are drawn above the panel; coverage is judged per top-level
                // panel, so any later active sibling whose CanvasGroup blocks raycasts counts,
                // wherever it lies.
                if (later.GetSiblingIndex() <= panel.GetSiblingIndex() || !later.gameObject.activeSelf) continue;
                var g = later.GetComponent<CanvasGroup>();
                if (g != null && g.blocksRaycasts) return "covered by " + later.name;
            }
            return null;
        }

        /// <summary>Shrunk to nothing, or slid out of the screen: sideways by a screen's width, or above or below it.
        /// A ScrollRect's content is not judged by its position, since it moves only inside its viewport.</summary>
        static bool OffScreen(Transform t) => t.localScale.x == 0 || !IsScrollContent(t) &&
            (Mathf.Abs(t.localPosition.x) >= Screen.width || t is RectTransform r && Mathf.Abs(t.localPosition.y) >= (Screen.height + r.rect.height) / 2);

        /// <summary>The content of a ScrollRect: under its viewport, or right under it when it has none.</summary>
        static bool IsScrollContent(Transform t) => t.parent != null && (t.parent.GetComponent<ScrollRect>()?.content == t ||
            t.parent.parent != null && t.parent.parent.GetComponent<ScrollRect>()?.content == t);

        /// <summary>
        /// Every event lands at the screen centre, not at the object's position; handlers see the
        /// object only through pointerPress.
        /// </summary>
        static PointerEventData Pointer(GameObject go) => new PointerEventData() { pointerPress = go, position = new Vector2(Screen.width / 2, Screen.height / 2) };

        /// <summary>The object a finger goes to, or why it can't: not there, or not reachable.</summary>
        static string Reach(string verb, string path, out GameObject go)
        {
            // Returns null with go set when the object exists and a touch would reach it.
            go = Find(path);
            if (go == null) return "no object " + path;
            string blocked = Blocked(go);
            return blocked == null ? null : verb + " " + path + ": " + blocked;
        }

        public static string Tap(string path)
        {
            string refused = Reach("tap", path, out var go);
            if (refused != null) return refused;
            // GetEventHandler climbs from the object to the first one with a click handler, so
            // tapping a label inside a Button reaches the Button.
            var target = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (target == null) return "tap " + path + ": nothing to tap";
            var selectable = target.GetComponent<Selectable>();
            // Interactability is checked on the object that handles the click, not on the object
            // named by the path.
            if (selectable != null && !selectable.IsInteractable()) return "tap " + path + ": not interactable";
            ExecuteEvents.Execute(target, Pointer(go), ExecuteEvents.pointerClickHandler);
            return null;
        }

        public static string Type(string path, string text)
        {
            string refused = Reach("type", path, out var go);
            if (refused != null) return refused;
            var field = go.GetComponent<InputField>();
            if (field == null) return "no input field " + path;
            if (!field.IsInteractable() || field.readOnly) return "type " + path + ": not interactable";
            field.text = text;
            field.EndEdit();
            return null;
        }

        /// <summary>A finger drag over five frames: begin, five moves, end (y upward, in screen pixels).</summary>
        public static string Drag(string path, float dx, float dy)
        {
            string refused = Reach("drag", path, out var go);
            if (refused != null) return refused;
            // An object with only an end-drag handler can still be dragged.
            var target = ExecuteEvents.GetEventHandler<IDragHandler>(go) ?? ExecuteEvents.GetEventHandler<IEndDragHandler>(go);
            if (target == null) return "drag " + path + ": nothing to drag";
            var data = Pointer(go);
            var start = data.position;
            // Matching IMGUI mouse events are raised around the drag, so code that reads
            // Event.current mouse positions in OnGUI sees the same press and movement.
            Gui(EventType.MouseDown, start);
            ExecuteEvents.Execute(target, data, ExecuteEvents.beginDragHandler);
            const int steps = 5;
            for (int i = 1; i <= steps; i++)
            {
                // For example, dy = 100 in five steps gives a delta of (0, 20) each time and
                // positions start + (0, 20·i).
                data.delta = new Vector2(dx / steps, dy / steps);
                data.position = start + new Vector2(dx * i / steps, dy * i / steps);
                data.dragging = true;
                Gui(EventType.MouseDrag, data.position);
                ExecuteEvents.Execute(target, data, ExecuteEvents.dragHandler);
                // Three frames follow each move, fifteen in all, so timed and per-frame code runs
                // between moves.
                Frame(); Frame(); Frame();
            }
            ExecuteEvents.Execute(target, data, ExecuteEvents.endDragHandler);
            Gui(EventType.MouseUp, data.position);
            return null;
        }

        /// <summary>
        /// Screen coordinates count y upward and GUI coordinates count it downward; with a height
        /// of 1920, y = 1000 becomes 920.
        /// </summary>
        static void Gui(EventType type, Vector2 screen) => Engine.Gui(type, new Vector2(screen.x, Screen.height - screen.y));

        /// <summary>The active objects under the path with their texts, inputs, toggles and images; hidden panels are one line.</summary>
        public static string Show(string path = "")
        {
            // An empty path describes the whole Canvas; TrimEnd drops the final newline.
            var root = path.Length == 0 ? Canvas : Find(path);
            if (root == null) return "no object " + path;
            var sb = new StringBuilder();
            Describe(root.transform, 0, sb);
            return sb.ToString().TrimEnd();
        }

        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            // Objects that are themselves inactive are left out together with everything under
            // them.
            if (!t.gameObject.activeSelf) return;
            var parts = new List<string>();
            var group = t.GetComponent<CanvasGroup>();
            // Hidden means alpha 0 on its own CanvasGroup, or off screen by OffScreen's rules.
            bool hidden = group != null && group.alpha == 0 || OffScreen(t);
            // Each component adds at most one part, in component order; a disabled Text, a
            // textureless RawImage and a full Image add nothing.
            foreach (var c in t.GetComponents<Component>())
                switch (c)
                {
                    case InputField f:
                        // A password field shows one asterisk per character instead of its text.
                        parts.Add("input \"" + (f.inputType == InputField.InputType.Password ? new string('*', f.text.Length) : f.text) + "\"" + (f.interactable ? "" : " (disabled)"));
                        break;
                    case Text x when x.enabled: parts.Add("\"" + x.text.Replace("\n", "\\n") + "\""); break;
                    case Toggle g: parts.Add(g.isOn ? "[on]" : "[off]"); break;
                    case OnlineMaps m:
                        parts.Add("map " + Spot(m.latitude, m.longitude) + " zoom " + m.zoom + (m.markers.Length > 0 ? ", markers " + string.Join(" ", m.markers.Select(k => Spot(k.latitude, k.longitude))) : ""));
                        break;
                    case Slider l: parts.Add("slider " + l.value.ToString(CultureInfo.InvariantCulture)); break;
                    case Button b: parts.Add(b.interactable ? "button" : "button (disabled)"); break;
                    case RawImage r when r.texture != null: parts.Add("picture " + r.texture.width + "x" + r.texture.height); break;
                    case Image i when i.fillAmount < 1: parts.Add("fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case ScrollRect s: parts.Add("scroll " + s.horizontalNormalizedPosition.ToString("0.##", CultureInfo.InvariantCulture) + "," + s.verticalNormalizedPosition.ToString("0.##", CultureInfo.InvariantCulture)); break;
                }
            if (hidden) parts.Add("(hidden)");
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            if (parts.Count > 0) sb.Append(": ").Append(string.Join(" ", parts));
            sb.AppendLine();
            // A hidden object gets its own line but its children are not listed.
            if (hidden) return;
            foreach (Transform child in t) Describe(child, depth + 1, sb);
        }

        /// <summary>
        /// Invariant culture keeps a dot as the decimal sign; trailing zeros are dropped, up to six
        /// decimals.
        /// </summary>
        static string Spot(double lat, double lon) => lat.ToString("0.######", CultureInfo.InvariantCulture) + "," + lon.ToString("0.######", CultureInfo.InvariantCulture);

        /// <summary>Carries out one command line; returns false on quit.</summary>
        public static bool Command(string line)
        {
            line = line.Trim();
            // Blank lines and "#" lines return without running a frame.
            if (line.Length == 0 || line.StartsWith("#")) return true;
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string result = null;
            switch (verb)
            {
                case "tap": result = Tap(rest); break;
                case "type":
                    {
                        var (path, text) = SplitPath(rest);
                        result = Type(path, text);
                        break;
                    }
                case "drag":
                    {
                        var words = rest.Split(' ');
                        var inv = CultureInfo.InvariantCulture;
                        // The last two words are dx and dy and everything before them is the path,
                        // so the path may hold spaces; "drag List/Item 0 -120" drags List/Item 120
                        // pixels down.
                        result = Drag(string.Join(" ", words.Take(words.Length - 2)), float.Parse(words[words.Length - 2], inv), float.Parse(words[words.Length - 1], inv));
                        break;
                    }
                // Wait runs its own frames and prints nothing.
                case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "show": result = Show(rest); break;
                // Quit returns false without the closing frame.
                case "quit": Quit(); return false;
                default: result = "unknown command " + verb; break;
            }
            // Only failures and Show output are printed; each command that does not quit then gets
            // one more frame.
            if (result != null) Out.WriteLine(result);
            Frame();
            return true;
        }

        /// <summary>"type" takes a path (which may hold spaces) then the text: the path is the longest prefix that names an object.</summary>
        static (string, string) SplitPath(string rest)
        {
            // Splits are tried from the longest prefix down, at the end or at a space; the first
            // prefix naming an object with an InputField wins. For "Form/Name box hi there",
            // "Form/Name box" wins if it names a field, and the text becomes "hi there".
            for (int i = rest.Length; i > 0; i--)
                if ((i == rest.Length || rest[i] == ' ') && Find(rest.Substring(0, i))?.GetComponent<InputField>() != null)
                    return (rest.Substring(0, i), i < rest.Length ? rest.Substring(i + 1) : "");
            // With no match, the whole rest is taken as the path with empty text, and Type reports
            // the missing object.
            return (rest, "");
        }
    }
}
