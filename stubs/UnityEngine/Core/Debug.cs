// Stand-in for Unity's UnityEngine.Debug (engine not available here): messages go to standard output; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static List<string> Errors = new List<string>(); // host/test only

        static string Text(object message) => message?.ToString() ?? "Null";

        public static void Log(object message) => Console.WriteLine(Text(message));

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));

        public static void LogError(object message)
        {
            Errors.Add(Text(message));
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Errors.Add(exception.ToString());
            Console.WriteLine("Exception: " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }
    }
}
