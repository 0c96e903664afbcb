// Stand-ins for the device side of UnityEngine (Screen, SystemInfo; the Unity engine is not to be had here):
// a phone-sized screen and a phone's memory.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize = 2048;
        public static string deviceModel = "Android phone";
        public static string deviceUniqueIdentifier = "0000-stand-in-device";
    }
}
