// Stand-in for UnityEngine.Application (the Unity engine is not to be had here). The platform is Android, the
// game's target (never an editor platform); scene loads happen at the end of the frame (Engine.cs).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The stand-in's phone has no internet: every server the game names points at this machine.</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

        /// <summary>Where PlayerPrefs are saved; the host may point it elsewhere (EngineHost.Reset).</summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        /// <summary>Quitting saves PlayerPrefs, as Unity does.</summary>
        public static void Quit() { PlayerPrefs.Save(); }

        public static void LoadLevel(string name)
        {
            Engine.pendingScene = name;
            Engine.pendingLoad = null;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.pendingScene = name;
            Engine.pendingLoad = op;
            return op;
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }

        internal void Finish()
        {
            isDone = true;
            progress = 1f;
        }
    }
}
