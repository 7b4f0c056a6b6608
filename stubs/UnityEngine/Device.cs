// A stand-in for the Unity engine: the input device, the clock and the screen. The host sets the
// device's state between frames; named buttons and mouse axes come from the project's input settings
// (ProjectSettings/InputManager.json beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldLastFrame = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static Vector3 mouse, mouseLastFrame;
        static Dictionary<string, InputAxis> axes;

        class InputAxis
        {
            public string name { get; set; }
            public string positiveButton { get; set; }
            public float sensitivity { get; set; } = 1;
        }

        public static Vector3 mousePosition => mouse;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key) && !heldLastFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldLastFrame.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetButton(string name) => GetKey(ButtonKey(name));
        public static bool GetButtonDown(string name) => GetKeyDown(ButtonKey(name));
        public static bool GetButtonUp(string name) => GetKeyUp(ButtonKey(name));

        /// <summary>"Mouse X" and "Mouse Y": this frame's mouse movement times the axis' sensitivity.</summary>
        public static float GetAxis(string name)
        {
            InputAxis axis = Axis(name);
            Vector3 moved = mouse - mouseLastFrame;
            // Only the two mouse axes give a value. Any other axis that is set up, such as one
            // bound to keys, gives 0 here, unlike Unity, which drives it from its buttons.
            return name == "Mouse X" ? moved.x * axis.sensitivity : name == "Mouse Y" ? moved.y * axis.sensitivity : 0;
        }

        static InputAxis Axis(string name)
        {
            if (axes == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.json");
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
                axes = doc.RootElement.GetProperty("axes").Deserialize<InputAxis[]>().ToDictionary(a => a.name);
            }
            return axes.TryGetValue(name, out InputAxis axis) ? axis : throw new ArgumentException($"Input axis {name} is not set up");
        }

        static KeyCode ButtonKey(string name)
        {
            string button = Axis(name).positiveButton;
            // Only the axis' positive button is read. Unity's named buttons also answer to the
            // alternative positive button.
            return button.StartsWith("mouse ") ? KeyCode.Mouse0 + int.Parse(button.Substring(6)) : Enum.Parse<KeyCode>(button, true);
        }

        /// <summary>Host side: moves the mouse to a screen point.</summary>
        public static void SetMousePosition(Vector3 position) => mouse = position;

        /// <summary>Host side: presses or releases a key or mouse button (KeyCode.Mouse0 is the left button).</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { held.Add(key); pressed.Add(key); }
            else held.Remove(key);
        }

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
            pressed.Clear();
            mouseLastFrame = mouse;
        }

        internal static void Reset()
        {
            held.Clear(); heldLastFrame.Clear(); pressed.Clear();
            mouse = mouseLastFrame = Vector3.zero;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This is read-only in this stub, unlike Unity, where scripts may set the fixed step.
        /// </summary>
        public static float fixedDeltaTime => EngineHost.FixedStep;
        /// <summary>Real seconds since the start (the last Reset), whatever length the frames had.</summary>
        public static float realtimeSinceStartup => (float)sinceStartup.Elapsed.TotalSeconds;
        static readonly System.Diagnostics.Stopwatch sinceStartup = System.Diagnostics.Stopwatch.StartNew();
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float seconds)
        {
            frameCount++;
            time += seconds;
            deltaTime = seconds;
        }

        internal static void Reset() { time = deltaTime = 0; frameCount = 0; sinceStartup.Restart(); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The fullscreen argument is ignored and the size changes at once, unlike Unity, which
        /// applies a resolution change when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}

namespace UnityEngine.XR
{
    public static class InputTracking
    {
        /// <summary>No headset here: nothing to recenter.</summary>
        public static void Recenter() { }
    }
}
