/*
 * A stand-in for the Unity engine (the engine itself is not rebuilt): the player loop, typed
 * commands in place of touch and screen, and the screen printed as text.
 *
 * A frame: the typed input, Start for each active behaviour that has not started (in creation
 * order), Update for each active one, coroutines, invokes, the end-of-frame destroys, then time
 * advances by 1/targetFrameRate. Commands, one a line:
 *   click NAME   a tap on the visible object of that name: the pointer rests on it for a frame,
 *                then presses (a Button's onClick, else OnMouseDown) and lifts
 *   wait SECONDS runs frames for that much game time
 *   screen W H   turns or resizes the screen
 *   show         prints the screen
 *   quit         closes the game: OnApplicationQuit on every behaviour, then OnDestroy
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>Where the screen and the sounds are printed.</summary>
        public static TextWriter Out = Console.Out;

        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static List<Invoke> invokes = new List<Invoke>();
        static bool begun;

        internal class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        /// <summary>Runs the commands read from input; the end of input closes the game.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!Execute(line)) return;
            }
            Execute("quit");
        }

        /// <summary>Runs one command (the first call runs the scene's first frame before it); false once the game has closed.</summary>
        public static bool Execute(string line)
        {
            if (!begun)
            {
                begun = true;
                Frame(null);
            }
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            if (command == "click" && words.Length == 2)
            {
                Click(words[1]);
            }
            else if (command == "wait" && words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
            {
                double end = Time.now + seconds - 1e-9;
                while (Time.now < end && !Application.quitRequested) Frame(null);
            }
            else if (command == "screen" && words.Length == 3 && int.TryParse(words[1], out int width) && int.TryParse(words[2], out int height))
            {
                Frame(() =>
                {
                    Screen.width = width;
                    Screen.height = height;
                });
            }
            else if (command == "show" && words.Length == 1)
            {
                Show();
            }
            else if (command == "quit" && words.Length == 1)
            {
                Application.Quit();
            }
            else if (command != "")
            {
                Out.WriteLine("commands: click NAME, wait SECONDS, screen WIDTH HEIGHT, show, quit");
            }
            if (!Application.quitRequested) return true;
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.awoken).ToList()) behaviour.Call("OnApplicationQuit");
            foreach (GameObject root in GameObject.all.Where(o => o.transform.parent == null).ToList()) DestroyNow(root);
            return false;
        }

        static void Frame(Action input)
        {
            Guard(input);
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (behaviour.started && Live(behaviour)) behaviour.Call("Update");
            }
            foreach (IEnumerator routine in coroutines.ToList())
            {
                if (!Guard(() => { if (!routine.MoveNext()) coroutines.Remove(routine); })) coroutines.Remove(routine);
            }
            foreach (Invoke invoke in invokes.ToList())
            {
                if (Time.now >= invoke.next - 1e-9 && invokes.Contains(invoke))
                {
                    invoke.next += invoke.rate;
                    invoke.owner.Call(invoke.method);
                }
            }
            foreach (Object obj in pendingDestroy.ToList()) DestroyNow(obj);
            pendingDestroy.Clear();
            Time.now += Time.deltaTime;
        }

        static bool Live(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        /// <summary>As in the engine, an exception in the game's code is logged and the game goes on.</summary>
        static bool Guard(Action action)
        {
            try
            {
                action?.Invoke();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component component in gameObject.components.ToList()) DestroyNow(component);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                GameObject.all.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (behaviour.awoken) behaviour.Call("OnDestroy");
                    behaviours.Remove(behaviour);
                    invokes.RemoveAll(i => i.owner == behaviour);
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        static void Click(string name)
        {
            GameObject target = GameObject.all.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.transform.collapsed);
            if (target == null)
            {
                Out.WriteLine(GameObject.all.Any(o => o.name == name) ? name + " can't be tapped: it is hidden" : "nothing is called " + name);
                return;
            }
            Frame(() =>
            {
                EventSystem.pointerOver = target;
                Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(new PointerEventData()));
            });
            Frame(() =>
            {
                Button button = target.GetComponent<Button>();
                if (button != null)
                {
                    Guard(button.onClick.Invoke);
                }
                else
                {
                    foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList()) behaviour.Call("OnMouseDown");
                }
                Send<IPointerExitHandler>(target, h => h.OnPointerExit(new PointerEventData()));
                EventSystem.pointerOver = null;
            });
        }

        /// <summary>To the object and each of its parents, as the engine's pointer events go.</summary>
        static void Send<T>(GameObject target, Action<T> call)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                foreach (T handler in t.gameObject.components.OfType<T>().ToList()) call(handler);
            }
        }

        static void Show()
        {
            Camera camera = Camera.main;
            AudioSource music = GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<AudioSource>())
                .FirstOrDefault(s => s.loop && s.isPlaying && s.clip != null);
            Out.WriteLine($"screen {Screen.width}x{Screen.height}, background {(camera != null ? ((Color32)camera.backgroundColor).ToString() : "none")}, "
                + "music: " + (music == null ? "off" : music.clip.name + (music.mute ? " (muted)" : "")));

            // The board: world objects with a sprite and a number, laid out by position.
            var tiles = GameObject.all.Where(o => o.activeInHierarchy && !o.transform.collapsed && !(o.transform is RectTransform))
                .Select(o => (gameObject: o, sprite: o.GetComponent<SpriteRenderer>(), text: o.GetComponentInChildren<TMP_Text>()))
                .Where(t => t.sprite != null && t.text != null).ToList();
            var cells = tiles.GroupBy(t => (x: Math.Round(t.gameObject.transform.position.x, 2), y: Math.Round(t.gameObject.transform.position.y, 2)))
                .ToDictionary(g => g.Key, g => g.First().text.text);
            var xs = cells.Keys.Select(c => c.x).Distinct().OrderBy(x => x).ToList();
            var ys = cells.Keys.Select(c => c.y).Distinct().OrderByDescending(y => y).ToList();
            Out.WriteLine($"board {xs.Count}x{ys.Count}, tiles {string.Join(" ", tiles.Select(t => ((Color32)t.sprite.color).ToString()).Distinct())}, "
                + $"numbers {string.Join(" ", tiles.Select(t => ((Color32)t.text.color).ToString()).Distinct())}");
            foreach (double y in ys)
            {
                Out.WriteLine(string.Concat(xs.Select(x => (cells.TryGetValue((x, y), out string number) ? number : ".").PadLeft(4))));
            }

            foreach (GameObject root in GameObject.all.Where(o => o.transform.parent == null && o.transform is RectTransform).ToList())
            {
                ShowUi(root, "");
            }
        }

        /// <summary>A visible UI object, indented under its parent, with what it shows.</summary>
        static void ShowUi(GameObject o, string indent)
        {
            if (!o.activeSelf || o.transform.localScale.x == 0f || o.transform.localScale.y == 0f) return;
            string line = indent + o.name;
            string[] text = (o.GetComponent<TMP_Text>()?.text ?? "").TrimEnd('\r', '\n').Split('\n');
            if (text.Length == 1 && text[0] != "") line += " \"" + text[0].TrimEnd('\r') + "\"";
            Image image = o.GetComponent<Image>();
            if (image != null) line += (image.sprite != null ? " sprite " + image.sprite.name : "") + " colour " + (Color32)image.color;
            CanvasRenderer canvasRenderer = o.GetComponent<CanvasRenderer>();
            if (canvasRenderer != null) line += " alpha " + canvasRenderer.GetAlpha().ToString("0.00", CultureInfo.InvariantCulture);
            Out.WriteLine(line);
            if (text.Length > 1)
            {
                foreach (string textLine in text) Out.WriteLine(indent + "  | " + textLine.TrimEnd('\r'));
            }
            foreach (Transform child in o.transform.children.ToList())
            {
                ShowUi(child.gameObject, indent + "  ");
            }
        }
    }
}
