// Stand-in for the Unity engine's Debug: messages go to the console one line each; nothing is drawn.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[warning] ", message);
        public static void LogError(object message) => Write("[error] ", message);

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " "));
        }
    }
}
