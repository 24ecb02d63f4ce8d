// The start: plays Unity's part for the game's scripts. It registers and builds the scenes, runs
// the player loop on simulated frames and reads player input as commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Example
{
    /// <summary>
    /// The entry point, which reads options, starts the scenes and then runs commands line by line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The environment variable wins over the working folder; a --save argument overrides
            // both.
            string save = Environment.GetEnvironmentVariable("POTIONSHOP_SAVE_DIR") ?? Path.Combine(Environment.CurrentDirectory, "save");
            // Without --seed, the seed comes from the tick count and differs from run to run.
            int seed = Environment.TickCount;
            // Stops one short of the end so args[i + 1] always exists; a flag given last is
            // ignored, and a later flag overrides an earlier one.
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--save") save = args[i + 1];
                if (args[i] == "--seed") seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
            // --log counts anywhere in the arguments, even last.
            Start(save, seed, args.Contains("--log"));

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with "#" are skipped before the quit check.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                Console.Out.Write(Commands.Run(line));
                // URLs opened during the command print after its output and are then cleared, so
                // each shows once.
                foreach (string url in EngineHost.OpenedUrls) Console.Out.WriteLine("opened " + url);
                EngineHost.OpenedUrls.Clear();
                Console.Out.Flush();
                // Checked after output, so the command that asked to quit still prints what it
                // printed.
                if (EngineHost.QuitRequested)
                {
                    Console.Out.WriteLine("application quit");
                    break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Start-up: the save folder, the shipped data, the scenes, then MainMenu's first frame.
        /// </summary>
        public static void Start(string save, int seed, bool log)
        {
            // The log flag is set first so start-up messages follow it.
            EngineHost.LogToConsole = log;
            Directory.CreateDirectory(save);
            EngineHost.SetPaths(save, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            // The seed is set before the scenes are registered and loaded, so any random draws
            // while building repeat for the same seed.
            UnityEngine.Random.InitState(seed);
            Scenes.Register();
            EngineHost.LoadFirstScene(0);
            // One step after loading, so the first frame has run before any command is read.
            EngineHost.Step();
        }
    }

    /// <summary>
    /// One command a line; each returns what it prints.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
        /// </summary>
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static string Run(string line)
        {
            // Empty entries are dropped, so repeated spaces don't shift the words; rest joins the
            // remaining words with single spaces.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest(int from) => string.Join(" ", w.Skip(from));
            try
            {
                switch (w[0])
                {
                    // frames and seconds only advance time, while key presses and then steps one
                    // frame.
                    case "frames": EngineHost.Step(int.Parse(w[1], Inv)); return "";
                    case "seconds": EngineHost.StepSeconds(float.Parse(w[1], Inv)); return "";
                    case "key": EngineHost.PressKey(rest(1)); EngineHost.Step(); return "";
                    // hold, release, axis, stick and south only change input state, which the next
                    // step will read.
                    case "hold": EngineHost.HoldKey(rest(1)); return "";
                    case "release": EngineHost.ReleaseKey(rest(1)); return "";
                    case "axis": EngineHost.SetAxis(w[1], float.Parse(w[2], Inv)); return "";
                    case "click":
                        {
                            Button b = Find(w[1]).GetComponent<Button>();
                            // A missing Button, an inactive object, a non-interactable or disabled
                            // button gives a message and no frame is stepped.
                            if (b == null || !b.gameObject.activeInHierarchy || !b.interactable || !b.enabled) return "not clickable: " + w[1] + "\n";
                            b.onClick.Invoke();
                            EngineHost.Step();
                            return "";
                        }
                    // Only the word "on" gives true; anything else turns the toggle off.
                    case "toggle": Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on"; EngineHost.Step(); return "";
                    case "slider": Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2], Inv); EngineHost.Step(); return "";
                    case "dropdown": Find(w[1]).GetComponent<Dropdown>().value = int.Parse(w[2], Inv); EngineHost.Step(); return "";
                    case "type": Find(w[1]).GetComponent<InputField>().text = rest(2); EngineHost.Step(); return "";
                    // The argument is everything after the method name, so it may contain spaces.
                    case "call": Call(Find(w[1]), w[2], w.Length > 3 ? rest(3) : null); EngineHost.Step(); return "";
                    case "touch": EngineHost.TriggerEnter(Find(w[1]), Find(w[2])); EngineHost.Step(); return "";
                    case "untouch": EngineHost.TriggerExit(Find(w[1]), Find(w[2])); EngineHost.Step(); return "";
                    // The third value is optional and defaults to 1.
                    case "collide": EngineHost.Collide(Find(w[1]), Find(w[2]), w.Length > 3 ? float.Parse(w[3], Inv) : 1f); EngineHost.Step(); return "";
                    case "gamepad":
                        if (w[1] == "add") InputSystem.AddDevice<Gamepad>();
                        else InputSystem.RemoveDevice(Gamepad.all[int.Parse(w[2], Inv) - 1]);
                        EngineHost.Step();
                        return "";
                    case "stick": Gamepad.all[int.Parse(w[1], Inv) - 1].leftStick.SetValue(new Vector2(float.Parse(w[2], Inv), float.Parse(w[3], Inv))); return "";
                    case "south": Gamepad.all[int.Parse(w[1], Inv) - 1].buttonSouth.SetValue(float.Parse(w[2], Inv)); return "";
                    case "show": return Show(w.Length > 1 ? Find(rest(1)) : null);
                    default: return "unknown command: " + w[0] + "\n";
                }
            }
            catch (Exception e) when (e is NotFound || e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidCastException || e is NullReferenceException)
            {
                return (e is NotFound ? e.Message : "bad command: " + line) + "\n";
            }
        }

        private class NotFound : Exception
        {
            public NotFound(string path) : base("not found: " + path) { }
        }

        /// <summary>
        /// A name or a "Parent/Child" path, over the loaded scenes, inactive objects included.
        /// </summary>
        public static GameObject Find(string path)
        {
            GameObject go = EngineHost.FindAny(path);
            // Throwing lets every command fail through Run's single catch instead of checking for
            // null.
            if (go == null) throw new NotFound(path);
            return go;
        }

        /// <summary>
        /// What the inspector wires: a public method of one of the object's components, with no
        /// argument or one int, float, bool or string.
        /// </summary>
        private static void Call(GameObject go, string method, string arg)
        {
            // The first component and the first method matching the name and argument count win;
            // overloads with the same count are not told apart.
            foreach (Component c in go.GetComponents<Component>())
            {
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (m.Name != method || p.Length != (arg == null ? 0 : 1)) continue;
                    // Convert.ChangeType turns the text into the parameter's type; text that can't
                    // convert ends up as FormatException or InvalidCastException in Run.
                    object[] values = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, p[0].ParameterType, Inv) };
                    m.Invoke(m.IsStatic ? null : c, values);
                    return;
                }
            }
            // The message names the object and the method, as "Obj.Method".
            throw new NotFound(go.name + "." + method);
        }

        public static string Show(GameObject root)
        {
            var sb = new StringBuilder();
            // A given root prints even if inactive; without one, only active scene roots print.
            if (root != null) Print(root.transform, 0, sb);
            else foreach (GameObject go in EngineHost.SceneRoots()) if (go.activeSelf) Print(go.transform, 0, sb);
            return sb.ToString();
        }

        private static void Print(Transform t, int depth, StringBuilder sb)
        {
            // Two spaces of indent per level of depth.
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (Component c in t.GetComponents<Component>())
            {
                // A disabled behaviour gets " -TypeName", and its details still follow.
                if (c is Behaviour off && !off.enabled) sb.Append(" -").Append(c.GetType().Name);
                // Each component prints only its own part; types not listed add nothing beyond the
                // disabled mark.
                switch (c)
                {
                    case Text x: sb.Append(" text=\"").Append(x.text.Replace("\n", "\\n")).Append('"'); break;
                    case Toggle x: sb.Append(" on=").Append(x.isOn); break;
                    case Slider x: sb.Append(" value=").Append(x.value.ToString("0.##", Inv)).Append('/').Append(x.maxValue.ToString("0.##", Inv)); break;
                    case Dropdown x: sb.Append(" value=").Append(x.value).Append(" options=").Append(string.Join("|", x.options.Select(o => o.text))); break;
                    case InputField x: sb.Append(" input=\"").Append(x.text).Append('"'); break;
                    case Button x: if (!x.interactable) sb.Append(" disabled"); break;
                    case Image x:
                        if (x.sprite != null) sb.Append(" sprite=").Append(x.sprite.name);
                        // Colour prints only when it isn't white.
                        if (x.color != Color.white) sb.Append(" color=").Append(Hex(x.color));
                        break;
                    case Scrollbar x: if (x.value != 0f) sb.Append(" value=").Append(x.value.ToString("0.##", Inv)); break;
                    // Intensity prints only when it differs from 0.75.
                    case BloomOptimized x: if (x.intensity != 0.75f) sb.Append(" intensity=").Append(x.intensity.ToString("0.##", Inv)); break;
                    // Only the last trigger in the list prints.
                    case Animator x: if (x.Triggers.Count > 0) sb.Append(" trigger=").Append(x.Triggers[x.Triggers.Count - 1]); break;
                    case CanvasGroup x: sb.Append(" alpha=").Append(x.alpha.ToString("0.##", Inv)); break;
                    case AudioSource x: sb.Append(" volume=").Append(x.volume.ToString("0.##", Inv)).Append(x.isPlaying ? " playing=" + x.clip?.name : ""); break;
                    case SpriteRenderer x: sb.Append(" sprite=").Append(x.sprite != null ? x.sprite.name : "none").Append(" color=").Append(Hex(x.color)); break;
                }
            }
            // Non-UI objects print world x and z, and only when not at the origin; y never prints.
            if (t.GetComponent<RectTransform>() == null)
            {
                if (t.position != Vector3.zero)
                    sb.Append(" at=").Append(t.position.x.ToString("0.##", Inv)).Append(',').Append(t.position.z.ToString("0.##", Inv));
            }
            else
            {
                string scale = t.localScale.x.ToString("0.##", Inv), rotation = t.localRotation.eulerAngles.z.ToString("0", Inv);
                if (scale != "1") sb.Append(" scale=").Append(scale);
                // Rotation is rounded to whole degrees, so 359.6 formats as "360" and is skipped
                // like "0".
                if (rotation != "0" && rotation != "360") sb.Append(" rotation=").Append(rotation);
            }
            sb.Append('\n');
            foreach (Transform child in t)
            {
                // Inactive children are skipped together with everything under them.
                if (child.gameObject.activeSelf) Print(child, depth + 1, sb);
            }
        }

        private static string Hex(Color c)
        {
            // Each channel maps to 0 to 255, so white prints as #FFFFFF; alpha is left out.
            Color32 c32 = c;
            return "#" + c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2");
        }
    }
}
