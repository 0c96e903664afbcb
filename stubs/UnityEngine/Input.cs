// Stand-in for UnityEngine.Input, KeyCode and the touch screen (the Unity engine is not to be had here): keys and
// touches come from the host (EngineHost.PressKey / ReleaseKey, EngineHost.TouchScreen / ReleaseTouch); a key
// press is "down" during the next frame only; one finger touches the screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, D, Q, S, W, LeftArrow, RightArrow, Escape, Home,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    /// <summary>A finger on the screen (position in pixels from the bottom left).</summary>
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        static bool touchPending, touchHold, touchRelease;
        static Vector2 touchAt;
        static Touch[] current = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }

        /// <summary>The fingers on the screen this frame.</summary>
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        public static int touchCount { get { return current.Length; } }

        public static Touch GetTouch(int index) { return current[index]; }

        /// <summary>The left button (0) goes down this frame: a touch beginning, as Unity sends touches as the mouse on a phone.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began;
        }

        internal static void Press(KeyCode key, bool hold)
        {
            pressed.Add(key);
            if (hold) held.Add(key);
        }

        internal static void Release(KeyCode key) { held.Remove(key); }

        internal static void TouchDown(Vector2 position, bool hold)
        {
            touchPending = true;
            touchAt = position;
            touchHold = hold;
        }

        internal static void TouchUp() { touchRelease = true; }

        /// <summary>
        /// At the start of a frame: the keys pressed since the last frame are down for this one. A touch begins in
        /// the frame after the host's TouchScreen; a tap ends in the frame after that, a held touch stays (Stationary)
        /// until ReleaseTouch and ends in the frame after it; an ended touch is gone in the next frame.
        /// </summary>
        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();

            if (current.Length > 0)
            {
                Touch t = current[0];
                if (t.phase == TouchPhase.Ended) current = new Touch[0];
                else
                {
                    t.phase = touchRelease || !touchHold ? TouchPhase.Ended : TouchPhase.Stationary;
                    current = new[] { t };
                }
            }
            touchRelease = false;
            if (touchPending && current.Length == 0)
            {
                current = new[] { new Touch { fingerId = 0, position = touchAt, phase = TouchPhase.Began } };
                touchPending = false;
            }
        }

        /// <summary>Lets go of every key and touch (EngineHost.Reset).</summary>
        internal static void Clear()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
            touchPending = touchHold = touchRelease = false;
            current = new Touch[0];
        }
    }
}
