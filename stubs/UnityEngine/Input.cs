// Stand-in for UnityEngine.Input and KeyCode (the Unity engine is not to be had here): keys are pressed by the host
// (EngineHost.PressKey / HoldKey / ReleaseKey); a press is "down" during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, D, Q, S, W, LeftArrow, RightArrow, Escape, Home,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }

        internal static void Press(KeyCode key, bool hold)
        {
            pressed.Add(key);
            if (hold) held.Add(key);
        }

        internal static void Release(KeyCode key) { held.Remove(key); }

        /// <summary>At the start of a frame: the keys pressed since the last frame are down for this one.</summary>
        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }
}
