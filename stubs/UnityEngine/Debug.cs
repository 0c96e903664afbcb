// Stand-in for UnityEngine.Debug (the Unity engine is not to be had here): the log goes to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Null prints a blank line here; Unity logs "Null".
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
        public static void LogException(Exception e) { Console.WriteLine("[exception] " + e); }

        /// <summary>Pauses the editor: there is no editor here, so the game runs on (as in a built player).</summary>
        public static void Break() { }

        /// <summary>A line in the editor's scene view: nothing is drawn.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }
}
