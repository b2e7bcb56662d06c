// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject): one stand-in
// activity that logs and records each call in AndroidJavaObject.Calls and never answers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className)
        {
        }

        // "currentActivity" gives the shared stand-in activity; anything else the type's default.
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)AndroidJavaObject.activity;
            }
            return default;
        }
    }

    public class AndroidJavaObject
    {
        internal static readonly AndroidJavaObject activity = new AndroidJavaObject();

        // Host handle: every call asked of the phone, in order (method name, arguments).
        public static readonly List<(string method, object[] args)> Calls = new List<(string method, object[] args)>();

        AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("[phone] " + methodName + "(" + string.Join(", ", args) + ")");
            Calls.Add((methodName, args));
        }
    }
}
