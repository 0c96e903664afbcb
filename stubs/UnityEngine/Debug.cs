// Stand-in for UnityEngine.Debug (the Unity engine is not to be had here): the log goes to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
        public static void LogException(Exception e) { Console.WriteLine("[exception] " + e); }
    }
}
