// Stand-in for the Android side of the engine (com.unity3d.player.UnityPlayer): the activity and the
// Java-to-game message bridge.
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static object currentActivity = "UnityPlayerActivity";

        public static void UnitySendMessage(string objectName, string methodName, string arg)
        {
            GameObject go = GameObject.Find(objectName);
            if (go != null)
                go.SendMessage(methodName, arg);
        }
    }
}
