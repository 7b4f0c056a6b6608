using UnityEngine;

namespace WELVIZO
{
    /// <summary>
    /// Shorthand for writing messages to the Unity console.
    /// </summary>
    public static class ConsoleLog
    {
        public static void Print(object message)
        {
            Debug.Log(message);
        }

        public static void PrintWarning(object message)
        {
            Debug.LogWarning(message);
        }

        public static void PrintError(object message)
        {
            Debug.LogError(message);
        }
    }
}
