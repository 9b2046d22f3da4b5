// Stand-in for Unity's engine: Debug, whose log lines go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        static void Write(string level, object message)
        {
            Console.Error.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }
    }
}
