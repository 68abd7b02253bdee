using UnityEngine;

namespace Common.Base
{
    /// <summary>
    /// Tagged log lines. Level 1 is information, 2 is detail.
    /// </summary>
    public static class GLogger
    {
        public static void LogError(string tag, object message)
        {
            Debug.LogError("[" + tag + "] " + message);
        }

        public static void LogInformation(int level, string tag, object message)
        {
            Debug.Log("[" + tag + ":" + level + "] " + message);
        }
    }
}
