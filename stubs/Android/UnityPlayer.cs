// Stand-in for the Java class com.unity3d.player.UnityPlayer (the Android side is not to be had here): the app's
// activity, and UnitySendMessage, by which the Java side answers the game.
namespace Java
{
    public class Activity
    {
        public string getPackageName() { return "com.huaxue.game"; }
    }

    public static class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        /// <summary>Sends a message to the named game object, as the Java side does.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            UnityEngine.GameObject go = UnityEngine.GameObject.Find(objectName);
            if (go == null) UnityEngine.Debug.LogWarning("UnitySendMessage: no object " + objectName);
            else go.SendMessage(methodName, message);
        }
    }
}
