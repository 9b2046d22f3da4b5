// Stand-in for Unity's engine: Input, a virtual device the host sets (keys, axes, mouse, one touch) and the scripts read.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        JoystickButton0 = 330
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedSinceFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releasedSinceFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();
        static Vector3 mouse;
        static bool touching, touchBeganPending, touchReleasePending;
        static Vector2 touchPosition, lastTouchPosition;
        static Touch[] currentTouches = System.Array.Empty<Touch>();

        /// <summary>
        /// The flag is only stored: this device reports at most one touch whatever its value,
        /// whereas Unity reports every finger when multi-touch is on.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition { get { return mouse; } }

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        public static int touchCount { get { return currentTouches.Length; } }

        /// <summary>
        /// An axis name that was never set gives 0 here, whereas Unity throws an ArgumentException
        /// for an axis that is not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return downThisFrame.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return upThisFrame.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // Host API: what the device reports.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
                pressedSinceFrame.Add(key);
            else if (!down && held.Remove(key))
                releasedSinceFrame.Add(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static void SetMousePosition(Vector3 position)
        {
            mouse = position;
        }

        public static void SetTouch(Vector2 position)
        {
            if (!touching)
            {
                touching = true;
                touchBeganPending = true;
                lastTouchPosition = position;
            }
            touchPosition = position;
        }

        public static void ReleaseTouch()
        {
            if (touching)
                touchReleasePending = true;
        }

        // Called by Engine.Frame at the start of each frame: edges seen since the last frame become this frame's.
        internal static void BeginFrame()
        {
            downThisFrame.Clear();
            downThisFrame.UnionWith(pressedSinceFrame);
            upThisFrame.Clear();
            upThisFrame.UnionWith(releasedSinceFrame);
            pressedSinceFrame.Clear();
            releasedSinceFrame.Clear();

            if (!touching)
            {
                currentTouches = System.Array.Empty<Touch>();
                return;
            }
            Touch touch = new Touch();
            touch.position = touchPosition;
            if (touchBeganPending)
            {
                touch.phase = TouchPhase.Began;
                touchBeganPending = false;
            }
            else if (touchReleasePending)
            {
                touch.phase = TouchPhase.Ended;
                touching = false;
                touchReleasePending = false;
            }
            else
                touch.phase = touchPosition == lastTouchPosition ? TouchPhase.Stationary : TouchPhase.Moved;
            lastTouchPosition = touchPosition;
            currentTouches = new Touch[] { touch };
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            pressedSinceFrame.Clear();
            releasedSinceFrame.Clear();
            downThisFrame.Clear();
            upThisFrame.Clear();
            mouse = Vector3.zero;
            touching = touchBeganPending = touchReleasePending = false;
            currentTouches = System.Array.Empty<Touch>();
            multiTouchEnabled = true;
        }
    }
}
