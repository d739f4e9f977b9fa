/*
 * Wraps static calls into Java classes on Android and checks which platform is running. Each call
 * helper returns an object array whose first item is a success flag. On success the generic form
 * adds the Java method's return value as the second item, and the other form adds nothing. On
 * failure the second item is a message string.
 */
using UnityEngine;

namespace JalmeVan
{
    public class Util
    {
        internal static object[] TryCallStaticJavaMethod<ReturnType>(string className, string methodName, params object[] args)
        {
            // Any other platform fails without touching Java, returning false and a message.
            if (Application.platform == RuntimePlatform.Android)
            {
                using AndroidJavaClass jc = new AndroidJavaClass(className);

                if (jc == null)
                    return new object[] { false, string.Format("Java class not found:%s", className) };

                // A null argument list is replaced by an empty one before the call.
                if (args == null)
                {
                    args = new object[] { };
                }

                var obj = jc.CallStatic<ReturnType>(methodName, args);
                return new object[] {true, obj};
            }
            else
            {
                return new object[] { false, "this method can only be called on Android platform" };
            }
        }

        internal static object[] TryCallStaticJavaMethod(string className, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using AndroidJavaClass jc = new AndroidJavaClass(className);

                if (jc == null)
                    return new object[] { false, string.Format("Java class not found:%s", className) };

                if (args == null)
                {
                    args = new object[] { };
                }

                jc.CallStatic(methodName, args);
                return new object[] {true};
            }
            else
            {
                return new object[] { false, "this method can only be called on Android platform" };
            }
        }

        public static bool IsPlatformWindows()
        {
            // True in the Windows editor or in a Windows player build.
            return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer;
        }
    }

}
