// The host's part: plays the engine's player for the game's scripts. It registers the stand-in
// scenes, loads "Init", runs frames from typed commands and prints what the game does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vectrosity;

namespace Example
{
    /// <summary>
    /// Static host that the program drives in order: Boot wires output and engine events and starts
    /// "Init", then Run feeds typed lines to Execute, which steps frames or acts on UI objects
    /// found by name. All of it writes through the shared s_out.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Console.Out until Boot replaces it. Every printed line, from Print, Execute and Look
        /// alike, goes through this writer.
        /// </summary>
        private static TextWriter s_out = Console.Out;

        /// <summary>Registers the scenes, hooks the printing to output and loads "Init".</summary>
        public static void Boot(TextWriter output)
        {
            // The writer is set before any handler is hooked, so nothing printed during
            // Engine.Start can reach a different writer.
            s_out = output;
            Scenes.Register();
            Application.logMessageReceived += OnLog;
            // Each engine event becomes a timestamped line through Print. An example is "sound:
            // Drone Launch on R1L1/Drone".
            Engine.soundStarted += (source, clip) => Print("sound: " + clip.name + " on " + PathOf(source.gameObject));
            Engine.sceneLoaded += (scene, additive) => Print("scene loaded: " + scene + (additive ? " (additive)" : string.Empty));
            Engine.quitRequested += () => Print("Application.Quit");
            Engine.urlOpened += url => Print("Application.OpenURL: " + url);
            // Start comes last, so logs, sounds and scene loads raised while "Init" loads are
            // already printed.
            Engine.Start("Init");
        }

        /// <summary>Reads commands, one a line, until "quit", the end of input or Application.Quit.</summary>
        public static void Run(TextReader input)
        {
            string line;
            // hasQuit is tested before reading, so once the game has quit no further input line is
            // consumed.
            while (!Engine.hasQuit && (line = input.ReadLine()) != null)
            {
                if (!Execute(line))
                {
                    break;
                }
            }
        }

        /// <summary>Carries out one command; false when the program should stop.</summary>
        public static bool Execute(string line)
        {
            // Only spaces separate words, and runs of them collapse. For example, "  wait   1.5 "
            // gives ["wait", "1.5"]. Tabs stay inside words.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Empty lines, and lines whose first word starts with '#', are skipped and keep the
            // loop going.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            // The words after the command, rejoined with single spaces. So "button  Start Game"
            // gives "Start Game". It is empty when the command stands alone.
            string rest = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : string.Empty;
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "wait":
                        // Seconds become a frame count with Math.Round, which rounds halves to
                        // even. With frames of f seconds, "wait t" runs round(t / f) frames. A
                        // wait below half a frame runs none, and a negative wait runs none.
                        RunFrames((int)Math.Round(ParseFloat(rest) / Engine.FrameSeconds));
                        break;
                    case "key":
                        // A press is followed by exactly one frame, whereas hold and release only
                        // change key state and advance nothing.
                        Engine.PressKey(ParseKey(rest));
                        RunFrames(1);
                        break;
                    case "hold":
                        Engine.HoldKey(ParseKey(rest));
                        break;
                    case "release":
                        Engine.ReleaseKey(ParseKey(rest));
                        break;
                    case "axis":
                        // All words between the command and the last word form the axis name, and
                        // the last word is the value. For example, "axis Left Stick X 0.5" gives
                        // "Left Stick X" and 0.5. A bare "axis" makes string.Join throw
                        // ArgumentOutOfRangeException, which the filter below catches.
                        Engine.SetAxis(string.Join(" ", words, 1, words.Length - 2), ParseFloat(words[words.Length - 1]));
                        break;
                    case "button":
                        Engine.PressButton(rest);
                        RunFrames(1);
                        break;
                    case "mouse":
                        // Takes screen x and y with z 0. A missing word throws
                        // IndexOutOfRangeException, which is reported below.
                        Engine.SetMousePosition(new Vector3(ParseFloat(words[1]), ParseFloat(words[2]), 0f));
                        break;
                    case "click":
                        Click(rest);
                        break;
                    case "hover":
                        Hover(rest);
                        break;
                    case "set":
                        // The name may hold spaces, split as in "axis": the last word is the
                        // value.
                        SetValue(string.Join(" ", words, 1, words.Length - 2), words[words.Length - 1]);
                        break;
                    case "look":
                        s_out.Write(Look());
                        break;
                    default:
                        s_out.WriteLine("unknown command: " + words[0] + " (wait, key, hold, release, axis, button, mouse, click, hover, set, look, quit)");
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                s_out.WriteLine("cannot read \"" + line.Trim() + "\": " + e.Message);
            }
            // A command that led the game to quit also stops Run, even though it was not "quit".
            return !Engine.hasQuit;
        }

        private static void RunFrames(int count)
        {
            // Stops early if a frame makes the game quit.
            for (int i = 0; i < count && !Engine.hasQuit; i++)
            {
                Engine.RunFrame();
            }
        }

        private static float ParseFloat(string text)
        {
            // Invariant culture makes '.' the decimal separator whatever the machine's locale.
            // NumberStyles.Float allows a sign, an exponent and surrounding whitespace, but no
            // thousands separators.
            return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static KeyCode ParseKey(string text)
        {
            // Case-insensitive, so "space" and "SPACE" both give KeyCode.Space. A name that is not
            // a KeyCode throws ArgumentException.
            return (KeyCode)Enum.Parse(typeof(KeyCode), text, true);
        }

        /// <summary>
        /// Returns T from the first object in Engine.objects order whose name matches exactly, that
        /// is active in the hierarchy and that carries a T. Later objects with the same name are
        /// never reached. Returns null when none match.
        /// </summary>
        private static T FindActive<T>(string name) where T : Component
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    T component = go.GetComponent<T>();
                    if (component != null)
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        private static void Click(string name)
        {
            Button button = FindActive<Button>(name);
            // Both lookups run first, and a button wins even when a toggle of the same name sits
            // on another object.
            Toggle toggle = FindActive<Toggle>(name);
            if (button != null)
            {
                Engine.Run(() => button.OnPointerClick(new PointerEventData(EventSystem.current)));
            }
            else if (toggle != null)
            {
                Engine.Run(() => toggle.OnPointerClick(new PointerEventData(EventSystem.current)));
            }
            else
            {
                s_out.WriteLine("no active button or toggle named " + name);
            }
        }

        private static void Hover(string name)
        {
            // Selectable also matches toggles, sliders and dropdowns, not just buttons.
            Selectable selectable = FindActive<Selectable>(name);
            if (selectable == null)
            {
                s_out.WriteLine("no active button named " + name);
                return;
            }
            Engine.Run(() =>
            {
                // Every IPointerEnterHandler on the object gets its own enter event, not only the
                // Selectable.
                foreach (IPointerEnterHandler handler in selectable.GetComponents<IPointerEnterHandler>())
                {
                    handler.OnPointerEnter(new PointerEventData(EventSystem.current));
                }
            });
        }

        private static void SetValue(string name, string value)
        {
            Slider slider = FindActive<Slider>(name);
            Dropdown dropdown = FindActive<Dropdown>(name);
            if (slider != null)
            {
                Engine.Run(() => slider.value = ParseFloat(value));
            }
            else if (dropdown != null)
            {
                // The text is parsed as a float and cast to int, which truncates toward zero, so
                // "set Quality 2.9" selects index 2.
                Engine.Run(() => dropdown.value = (int)ParseFloat(value));
            }
            else
            {
                s_out.WriteLine("no active slider or dropdown named " + name);
            }
        }

        private static void OnLog(string condition, string stackTrace, LogType type)
        {
            // Plain Log messages get no prefix, and other types are prefixed with their name, such
            // as "Warning: ...". The stack trace is dropped.
            string kind = type == LogType.Log ? string.Empty : type + ": ";
            Print(kind + condition);
        }

        private static void Print(string message)
        {
            // Timestamp in unscaled seconds with two decimals, so pausing through timeScale does
            // not freeze it. An example is "[3.50] scene loaded: Hall".
            s_out.WriteLine("[" + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture) + "] " + message);
        }

        public static string PathOf(GameObject go)
        {
            // Walks up the parents, prepending each name, so "Drone" under "R1L1" gives
            // "R1L1/Drone".
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        /// <summary>What the screen and the speakers show now.</summary>
        public static string Look()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("--- at " + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture) + " s");
            // One line per active object: path, world position, then each component's fragment in
            // GetComponents order. Inactive objects are left out entirely.
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                text.Append(PathOf(go)).Append(' ').Append(go.transform.position);
                foreach (Component component in go.GetComponents<Component>())
                {
                    text.Append(Describe(component));
                }
                text.AppendLine();
            }
            text.AppendLine("scenes: " + string.Join(", ", Engine.loadedScenes));
            text.AppendLine("time scale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
            text.AppendLine("cursor: " + Cursor.lockState + (Cursor.visible ? ", shown" : ", hidden"));
            text.AppendLine("resolution: " + Screen.currentResolution + (Screen.fullScreen ? ", fullscreen" : ", windowed"));
            // The fog line appears only while fog is on.
            if (RenderSettings.fog)
            {
                text.AppendLine("fog: " + RenderSettings.fogMode + ", colour " + RenderSettings.fogColor + ", density " + RenderSettings.fogDensity.ToString(CultureInfo.InvariantCulture));
            }
            if (Audio.mixer != null)
            {
                List<string> volumes = new List<string>();
                foreach (string parameter in Audio.mixer.exposedParameters)
                {
                    float value;
                    Audio.mixer.GetFloat(parameter, out value);
                    // "0.##" keeps at most two decimals and drops trailing zeros, so -80 prints
                    // "-80" and 0.505 prints "0.51".
                    volumes.Add(parameter + "=" + value.ToString("0.##", CultureInfo.InvariantCulture));
                }
                text.AppendLine("mixer: " + string.Join(" ", volumes));
            }
            return text.ToString();
        }

        /// <summary>
        /// Tests run in a fixed order and the first match returns a single fragment that starts
        /// with a space. A component matching nothing adds an empty string.
        /// </summary>
        private static string Describe(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            // A disabled Behaviour shows as "Name off" before any type-specific detail. Renderers
            // are not Behaviours, so their hidden state is reported further down.
            if (behaviour != null && !behaviour.enabled)
            {
                return " " + component.GetType().Name + " off";
            }
            LineRenderer line = component as LineRenderer;
            if (line != null)
            {
                List<string> points = new List<string>();
                for (int i = 0; i < line.positionCount; i++)
                {
                    points.Add(line.GetPosition(i).ToString());
                }
                return " line=" + string.Join(" ", points);
            }
            VectorObject3D vector = component as VectorObject3D;
            if (vector != null)
            {
                List<string> points = new List<string>();
                for (int i = 0; i < vector.vectorLine.points3.Count; i++)
                {
                    string colour = i < vector.vectorLine.colors.Count ? vector.vectorLine.colors[i].ToString() : "white";
                    // Each point except the last is followed by the colour of the segment after
                    // it, or "white" when colors is shorter. For example, 3 points and 1 colour
                    // give "p0 -c0- p1 -white- p2".
                    points.Add(vector.vectorLine.points3[i] + (i + 1 < vector.vectorLine.points3.Count ? " -" + colour + "-" : string.Empty));
                }
                return " points=" + string.Join(" ", points);
            }
            Renderer renderer = component as Renderer;
            // Only mesh renderers with a material are described, and a disabled one is marked
            // "(hidden)" here.
            if (renderer is MeshRenderer && renderer.sharedMaterial != null)
            {
                return " material=" + renderer.sharedMaterial.name + (renderer.enabled ? string.Empty : " (hidden)");
            }
            Animation animation = component as Animation;
            if (animation != null && animation.isPlaying)
            {
                return " animation=" + animation.clip.name + (animation.playedSpeed < 0f ? " backwards" : string.Empty);
            }
            Text label = component as Text;
            if (label != null && label.enabled && label.text.Length > 0)
            {
                // Newlines are escaped so each object stays on one output line. The colour is
                // shown only when it is not white.
                return " text=\"" + label.text.Replace("\n", "\\n") + "\"" + (label.color != Color.white ? " colour=" + label.color : string.Empty);
            }
            Image image = component as Image;
            if (image != null && image.enabled)
            {
                return " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + " colour=" + image.color;
            }
            AudioSource source = component as AudioSource;
            if (source != null && source.isPlaying && source.clip != null)
            {
                return " playing=" + source.clip.name + " volume=" + source.volume.ToString("0.##", CultureInfo.InvariantCulture);
            }
            Slider slider = component as Slider;
            if (slider != null)
            {
                // Slider, toggle and dropdown return here first, so a non-interactable one never
                // reaches the "(not interactable)" test at the end.
                return " value=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
            }
            Toggle toggle = component as Toggle;
            if (toggle != null)
            {
                return " isOn=" + toggle.isOn;
            }
            Dropdown dropdown = component as Dropdown;
            if (dropdown != null)
            {
                return " value=" + dropdown.value + " of " + string.Join(" | ", dropdown.options.ConvertAll(option => option.text));
            }
            Animator animator = component as Animator;
            if (animator != null)
            {
                // Reads the private m_parameters dictionary and keeps only names whose value is a
                // boxed bool true. Numbers and false are left out.
                List<string> on = ((Dictionary<string, object>)Engine.GetField(animator, "m_parameters")).Where(parameter => true.Equals(parameter.Value)).Select(parameter => parameter.Key).ToList();
                return (animator.currentState.Length > 0 ? " state=" + animator.currentState : string.Empty) + (on.Count > 0 ? " on=" + string.Join(",", on) : string.Empty);
            }
            Light light = component as Light;
            if (light != null)
            {
                return " light=" + light.color;
            }
            Camera camera = component as Camera;
            if (camera != null)
            {
                return " fov=" + camera.fieldOfView.ToString("0.#", CultureInfo.InvariantCulture);
            }
            ProBuilder2.Common.pb_Object cube = component as ProBuilder2.Common.pb_Object;
            if (cube != null)
            {
                // Repeated colours are listed once, in first-seen order.
                return " colours=" + string.Join(" ", cube.colors.Distinct());
            }
            Selectable selectable = component as Selectable;
            if (selectable != null && !selectable.interactable)
            {
                return " (not interactable)";
            }
            return string.Empty;
        }
    }
}
