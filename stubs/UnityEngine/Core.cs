// Stand-in for the Unity engine's static services: Time, Input and KeyCode, Application, Screen,
// Cursor, RenderSettings, Debug, Resources and SceneManager. Nothing is shown or opened: what the
// engine would do is kept as state the host can read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host drives each frame. Time.BeginFrame advances both clocks by the given seconds, the
    /// scaled one times timeScale. Input.BeginFrame turns queued key changes into the held, down
    /// and up sets and queued buttons into pressed ones. Input.EndFrame clears the per-frame sets
    /// and queues the release of keys pressed once, so such a key is held for one frame and
    /// released at the next. Each Reset returns its class to a fresh start.
    /// </summary>
    public static class Time
    {
        private static double s_time;
        private static double s_unscaledTime;
        private static float s_deltaTime;
        private static float s_unscaledDeltaTime;
        private static float s_timeScale = 1f;
        private static float s_fixedDeltaTime = 0.02f;
        private static int s_frameCount;
        internal static bool s_inFixedStep;

        public static float time
        {
            get { return (float)s_time; }
        }

        public static float unscaledTime
        {
            get { return (float)s_unscaledTime; }
        }

        // The scaled clock at full precision, so waits end on the frame they are due.
        internal static double timeAsDouble
        {
            get { return s_time; }
        }

        public static float deltaTime
        {
            get { return s_inFixedStep ? s_fixedDeltaTime : s_deltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_unscaledDeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return s_fixedDeltaTime; }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }

        public static int frameCount
        {
            get { return s_frameCount; }
        }

        internal static void BeginFrame(float seconds)
        {
            s_frameCount++;
            s_unscaledDeltaTime = seconds;
            s_unscaledTime += (double)(decimal)seconds;
            s_deltaTime = seconds * s_timeScale;
            s_time += (double)(decimal)seconds * s_timeScale;
        }

        internal static void Reset()
        {
            s_time = 0f;
            s_unscaledTime = 0f;
            s_deltaTime = 0f;
            s_unscaledDeltaTime = 0f;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_frameCount = 0;
            s_inFixedStep = false;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106,
        K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116,
        U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260,
        Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287,
        F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333,
        JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337,
        JoystickButton8 = 338, JoystickButton9 = 339
    }

    public static class Input
    {
        private static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        private static List<KeyValuePair<KeyCode, bool>> s_queued = new List<KeyValuePair<KeyCode, bool>>();
        private static List<KeyCode> s_pressedOnce = new List<KeyCode>();
        private static HashSet<string> s_buttonsDown = new HashSet<string>();
        internal static List<string> s_queuedButtons = new List<string>();
        internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();
        internal static Vector3 s_mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return s_held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return axisName != null && s_axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>
        /// Returns the same value as GetAxis, whereas Unity's raw axis skips the smoothing its
        /// input settings apply.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return s_buttonsDown.Contains(buttonName);
        }

        public static bool anyKeyDown
        {
            get { return s_down.Count > 0 || s_buttonsDown.Count > 0; }
        }

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        internal static void Queue(KeyCode key, bool down, bool once)
        {
            s_queued.Add(new KeyValuePair<KeyCode, bool>(key, down));
            if (once)
            {
                s_pressedOnce.Add(key);
            }
        }

        internal static void BeginFrame()
        {
            foreach (KeyValuePair<KeyCode, bool> change in s_queued)
            {
                if (change.Value && s_held.Add(change.Key))
                {
                    s_down.Add(change.Key);
                }
                else if (!change.Value && s_held.Remove(change.Key))
                {
                    s_up.Add(change.Key);
                }
            }
            s_queued.Clear();
            foreach (string button in s_queuedButtons)
            {
                s_buttonsDown.Add(button);
            }
            s_queuedButtons.Clear();
        }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
            s_buttonsDown.Clear();
            foreach (KeyCode key in s_pressedOnce)
            {
                s_queued.Add(new KeyValuePair<KeyCode, bool>(key, false));
            }
            s_pressedOnce.Clear();
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_down.Clear();
            s_up.Clear();
            s_queued.Clear();
            s_pressedOnce.Clear();
            s_buttonsDown.Clear();
            s_queuedButtons.Clear();
            s_axes.Clear();
            s_mousePosition = Vector3.zero;
        }
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static string s_persistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    // A fixed folder under the user's local application data, unlike Unity, which
                    // builds the path from the company and product names.
                    s_persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity-standin");
                }
                return s_persistentDataPath;
            }
        }

        public static bool isEditor
        {
            // Always false, even where Unity would report running in the editor.
            get { return false; }
        }

        public static string loadedLevelName
        {
            get { return World.s_activeScene; }
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return World.RequestLoad(levelName, false);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return World.RequestLoad(levelName, true);
        }

        public static void Quit()
        {
            // Reports the quit to the host instead of closing the player.
            Engine.OnQuit();
        }

        public static void OpenURL(string url)
        {
            // The host is told the address; nothing is opened.
            Engine.OnOpenUrl(url);
        }

        internal static void CallLog(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(condition, stackTrace, type);
            }
        }

        internal static void Reset()
        {
            logMessageReceived = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Messages reach only logMessageReceived handlers, while Unity also writes them to the
            // player log.
            Application.CallLog(Format(message), string.Empty, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.CallLog(Format(message), string.Empty, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.CallLog(Format(message), string.Empty, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.CallLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
        }

        /// <summary>
        /// Empty here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        private static string Format(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }

        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        private static Resolution[] s_resolutions;
        private static Resolution s_current;
        private static bool s_fullScreen;

        static Screen()
        {
            Reset();
        }

        /// <summary>The modes the monitor offers.</summary>
        public static Resolution[] resolutions
        {
            get { return (Resolution[])s_resolutions.Clone(); }
        }

        public static Resolution currentResolution
        {
            get { return s_current; }
        }

        public static bool fullScreen
        {
            get { return s_fullScreen; }
        }

        /// <summary>
        /// Takes effect at once, where Unity applies the change at the end of the frame; a
        /// preferredRefreshRate of 0 keeps the current rate.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Resolution resolution = new Resolution();
            resolution.width = width;
            resolution.height = height;
            resolution.refreshRate = preferredRefreshRate == 0 ? s_current.refreshRate : preferredRefreshRate;
            s_current = resolution;
            s_fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            // A fixed list of three 60 Hz modes, starting full screen at 1920 x 1080, whatever the
            // real display offers.
            s_resolutions = new Resolution[]
            {
                Make(1280, 720), Make(1600, 900), Make(1920, 1080)
            };
            s_current = s_resolutions[2];
            s_fullScreen = true;
        }

        private static Resolution Make(int width, int height)
        {
            Resolution resolution = new Resolution();
            resolution.width = width;
            resolution.height = height;
            resolution.refreshRate = 60;
            return resolution;
        }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }

    public static class Cursor
    {
        /// <summary>
        /// These only store values, while Unity locks and hides the real cursor.
        /// </summary>
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }

    public enum FogMode
    {
        ExponentialSquared = 3
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }

        public static FogMode fogMode { get; set; }

        public static Color fogColor { get; set; }

        public static float fogDensity { get; set; }

        public static Color ambientSkyColor { get; set; }

        internal static void Reset()
        {
            fog = false;
            fogMode = FogMode.ExponentialSquared;
            fogColor = Color.gray;
            fogDensity = 0.01f;
            ambientSkyColor = Color.gray;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (!World.s_resources.TryGetValue(path, out asset))
            {
                return null;
            }
            if (asset is T)
            {
                return (T)asset;
            }
            GameObject go = asset as GameObject;
            return go != null ? go.GetComponent(typeof(T)) as T : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Finishes at once, while Unity's unloading runs over later frames.
            AsyncOperation operation = new AsyncOperation();
            operation.m_done = true;
            operation.m_progress = 1f;
            return operation;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            World.RequestLoad(sceneName, false);
        }
    }
}
