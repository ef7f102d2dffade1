// The host example: does Unity's part (build list, frame loop, input) and reads typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        /// <summary>
        /// These frames run after most commands so the scene settles before the open menus print.
        /// </summary>
        const int FramesPerCommand = 30;

        public static void Main(string[] args)
        {
            Scenes.Register();
            EngineHost.LoadScene(0);
            // An optional first argument: the frames to run before the first command (the Loading scene takes a few).
            EngineHost.RunFrames(args.Length > 0 ? int.Parse(args[0]) : 120);
            PrintOpenMenus();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped with no echo and no frames.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") { EngineHost.Quit(); break; }
                Console.WriteLine("> " + line);
                // Reflection wraps an exception from a called method, so the inner one's message
                // is printed. Open menus print and the loop goes on either way.
                try { Run(line); }
                catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
                PrintOpenMenus();
            }
        }

        /// <summary>Runs one typed command and the frames after it.</summary>
        public static void Run(string line)
        {
            // The trimmed line is non-empty, so w[0] exists. A command with too few words throws
            // IndexOutOfRangeException, which Main reports.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "call": Call(w[1], w[2], w[3], w.Skip(4).ToArray()); break;
                case "set": Set(w[1], w[2], w[3], w[4]); break;
                case "tap": Tap(F(w[1]), F(w[2])); break;
                // Commands that return here skip the trailing frames. Drag and swipe end with
                // their own, frames runs exactly its count, and show and unknown commands run
                // none.
                case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); return;
                case "swipe": Swipe(Find(w[1]), F(w[2]), F(w[3]), F(w[4]), F(w[5])); return;
                case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                case "frames": EngineHost.RunFrames(int.Parse(w[1])); return;
                case "pause": EngineHost.SendApplicationPause(true); break;
                case "resume": EngineHost.SendApplicationPause(false); break;
                case "show": Show(w[1]); return;
                default: Console.WriteLine("unknown command: " + w[0]); return;
            }
            EngineHost.RunFrames(FramesPerCommand);
        }

        /// <summary>
        /// Invariant culture, so 1.5 parses with a dot whatever the machine's locale.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        public static void Tap(float x, float y)
        {
            // The press is held for exactly one frame; the frames after the release come from Run.
            EngineHost.SetMouse(new Vector3(x, y, 0), true);
            EngineHost.RunFrames(1);
            EngineHost.SetMouse(new Vector3(x, y, 0), false);
        }

        public static void Drag(float x1, float y1, float x2, float y2)
        {
            const int steps = 10;
            // Eleven positions with both ends included, one frame each. From (0,0) to (100,0), the
            // mouse visits x = 0, 10, …, 100.
            for (int i = 0; i <= steps; i++)
            {
                EngineHost.SetMouse(new Vector3(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, 0), true);
                EngineHost.RunFrames(1);
            }
            // The release follows the last move with no frame between them.
            EngineHost.SetMouse(new Vector3(x2, y2, 0), false);
            EngineHost.RunFrames(FramesPerCommand);
        }

        /// <summary>
        /// A finger on a UI object, as Unity's EventSystem hands it on: each pointer event goes to the first handler for it on
        /// the object or above it; past the drag threshold the drag begins and the nearest ScrollRect above moves its content
        /// with the finger. The UI takes the finger before the scripts' first frame and lets it go after the release frame.
        /// </summary>
        public static void Swipe(GameObject target, float x1, float y1, float x2, float y2)
        {
            const int steps = 10;
            PointerEventData data = new PointerEventData(EventSystem.current);
            ScrollRect scroll = null;
            // The nearest ScrollRect on the target or an ancestor. When there is none, only the
            // events are sent.
            for (Transform t = target.transform; t != null && scroll == null; t = t.parent) scroll = t.GetComponent<ScrollRect>();
            Vector2 start = new Vector2(x1, y1), from = start, contentStart = Vector2.zero, p = start;
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            for (int i = 0; i <= steps; i++)
            {
                p = new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
                // The drag starts at the first step that lies at least pixelDragThreshold from the
                // press.
                if (!data.dragging && Vector2.Distance(start, p) >= EventSystem.current.pixelDragThreshold)
                {
                    data.dragging = true;
                    // Content moves by the distance since the drag began, not since the press.
                    // With a threshold of 10 and a swipe from x 0 to 100, the drag starts at 10
                    // and the content ends 90 further along.
                    from = p;
                    if (scroll != null) contentStart = scroll.content.anchoredPosition;
                    Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
                }
                // Only the axes the ScrollRect allows move; the other keeps its value from
                // contentStart.
                if (data.dragging && scroll != null)
                    scroll.content.anchoredPosition = contentStart + new Vector2(scroll.horizontal ? p.x - from.x : 0f, scroll.vertical ? p.y - from.y : 0f);
                EngineHost.SetMouse(p, true);
                EngineHost.RunFrames(1);
            }
            // The release frame runs before OnPointerUp and OnEndDrag are sent.
            EngineHost.SetMouse(p, false);
            EngineHost.RunFrames(1);
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            if (data.dragging) Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
            EngineHost.RunFrames(FramesPerCommand);
        }

        /// <summary>
        /// Walks up from the target to the first object with any T component. Every T there gets
        /// the event and the walk stops; if no ancestor has one, nothing is sent.
        /// </summary>
        static void Send<T>(GameObject target, Action<T> send)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<Component>().OfType<T>().ToArray();
                foreach (T h in handlers) send(h);
                if (handlers.Length > 0) return;
            }
        }

        static Component Comp(string path, string component)
        {
            // Matches the short or the full type name; when several components fit, the first one
            // wins.
            Component c = Find(path).GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == component || x.GetType().FullName == component);
            if (c == null) throw new ArgumentException("no component " + component + " on " + path);
            return c;
        }

        /// <summary>What Unity's inspector does: sets a public or serialized field of a component.</summary>
        public static void Set(string path, string component, string field, string value)
        {
            Component c = Comp(path, component);
            // Looks up fields only, not properties. A private field declared on a base type is not
            // found through the derived type.
            FieldInfo f = c.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (f == null) throw new ArgumentException("no field " + field + " on " + component);
            f.SetValue(c, Convert(value, f.FieldType));
        }

        /// <summary>What a button's OnClick does: calls a public method of a component on the object.</summary>
        public static object Call(string path, string component, string method, params string[] args)
        {
            Component c = Comp(path, component);
            // Overloads are tried in order; the first whose parameters take the arguments is called.
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] ps = m.GetParameters();
                // Only methods with the given name and argument count are tried, in the order
                // reflection lists them.
                if (m.Name != method || ps.Length != args.Length) continue;
                object[] values = new object[args.Length];
                // Only a FormatException moves on to the next overload. Any other conversion
                // error, such as Find's ArgumentException, ends the call.
                try { for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType); }
                catch (FormatException) { continue; }
                return m.Invoke(c, values);
            }
            throw new ArgumentException("no method " + method + " taking " + string.Join(" ", args) + " on " + component);
        }

        /// <summary>
        /// Strings pass through, and GameObject and component types are resolved by path, enums by
        /// name, everything else by ChangeType with invariant culture. A component type the object
        /// lacks gives null.
        /// </summary>
        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t == typeof(GameObject)) return Find(s);
            if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t);
            if (t.IsEnum) return Enum.Parse(t, s);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>An object by its path from a root, active or not; "name#n" is the n-th (from 0) of same-named siblings.</summary>
        public static GameObject Find(string path)
        {
            Transform t = null;
            // Leading and trailing slashes are dropped, so /Canvas/Alert and Canvas/Alert find the
            // same object.
            foreach (string part in path.Trim('/').Split('/'))
            {
                int hash = part.LastIndexOf('#');
                string name = hash < 0 ? part : part.Substring(0, hash);
                // The first segment searches the scene roots among all objects; each later segment
                // searches the children of the previous match.
                IEnumerable<Transform> level = t == null ? EngineHost.AllGameObjects().Select(g => g.transform).Where(x => x.parent == null) : t.Cast<Transform>();
                // A #n suffix skips n earlier matches, so Panel#1 is the second child named Panel.
                // An n past the end gives null and the error below.
                t = level.Where(x => x.name == name).Skip(hash < 0 ? 0 : int.Parse(part.Substring(hash + 1))).FirstOrDefault();
                if (t == null) throw new ArgumentException("no object " + path);
            }
            return t.gameObject;
        }

        static void Show(string path)
        {
            GameObject go = Find(path);
            // activeInHierarchy is false when the object or any ancestor is inactive.
            Console.WriteLine(path + (go.activeInHierarchy ? " active" : " inactive"));
            ShowTexts(go.transform);
        }

        static void ShowTexts(Transform t)
        {
            // Prints non-empty texts with their font name, and Filled images with fillAmount to
            // two decimals, e.g. "ProgressBar: filled 0.50". It then recurses into every child.
            Text text = t.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) Console.WriteLine("  " + t.name + ": " + text.text + (text.font != null ? " (font " + text.font.name + ")" : ""));
            Image image = t.GetComponent<Image>();
            if (image != null && image.type == Image.Type.Filled) Console.WriteLine("  " + t.name + ": filled " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            foreach (Transform c in t) ShowTexts(c);
        }

        public static string[] OpenMenus()
        {
            // A menu counts as open only when its object is active in the hierarchy and its IsOpen
            // is true.
            return EngineHost.AllGameObjects().Select(g => g.GetComponent<Menu>())
                .Where(m => m != null && m.gameObject.activeInHierarchy && m.IsOpen).Select(m => m.name).ToArray();
        }

        static void PrintOpenMenus()
        {
            // The output looks like "[Main scene] open menus: MainMenu".
            Console.WriteLine("[" + ActiveSceneName() + "] open menus: " + string.Join(", ", OpenMenus()));
        }

        static string ActiveSceneName() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }
}
