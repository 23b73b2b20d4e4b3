// Stand-in for Unity's UnityEngine.Input (engine not available here): the host or a test sets the state; Down/Up flags last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[10], buttonsDown = new bool[10], buttonsUp = new bool[10];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Vector3 lastMousePosition;
        /// <summary>
        /// This array is always empty, so touchCount is always 0 and GetTouch throws for every
        /// index. Unity reports the device's current touches.
        /// </summary>
        static readonly Touch[] currentTouches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => currentTouches.Length;
        public static Touch[] touches => (Touch[])currentTouches.Clone();

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetMouseButtonUp(int button) => buttonsUp[button];
        public static Touch GetTouch(int index) => currentTouches[index];

        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float value))
                return value;
            if (axisName == "Mouse X")
                return (mousePosition.x - lastMousePosition.x) * 0.1f;
            if (axisName == "Mouse Y")
                return (mousePosition.y - lastMousePosition.y) * 0.1f;
            // An axis that was never set gives 0 here. Unity instead throws ArgumentException for
            // an axis name that is not set up in the Input Manager.
            return 0f;
        }

        public static void SetMousePosition(Vector3 position) // host/test only
        {
            mousePosition = position;
        }

        public static void SetMouseButton(int button, bool down) // host/test only
        {
            if (buttons[button] == down)
                return;
            buttons[button] = down;
            (down ? buttonsDown : buttonsUp)[button] = true;
        }

        public static void SetKey(KeyCode key, bool down) // host/test only
        {
            if (down ? keys.Add(key) : keys.Remove(key))
                (down ? keysDown : keysUp).Add(key);
        }

        // "Mouse ScrollWheel" (and "Mouse X"/"Mouse Y" if set here) last one frame; other axes keep their value.
        public static void SetAxis(string axisName, float value) // host/test only
        {
            axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            for (int i = 0; i < buttons.Length; i++)
                buttonsDown[i] = buttonsUp[i] = false;
            axes.Remove("Mouse ScrollWheel");
            axes.Remove("Mouse X");
            axes.Remove("Mouse Y");
            lastMousePosition = mousePosition;
        }

        internal static void Reset()
        {
            EndFrame();
            keys.Clear();
            axes.Clear();
            for (int i = 0; i < buttons.Length; i++)
                buttons[i] = false;
            mousePosition = lastMousePosition = Vector3.zero;
        }
    }
}
