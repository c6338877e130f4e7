// Stand-in for Unity's Debug (UnityEngine): the log goes to standard output, errors prefixed with "ERROR: ".
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }
}
