using UnityEngine;

namespace Garvedex
{
    public static class MyDebug
    {
        /// <summary>
        /// A log line in that colour (rich text).
        /// </summary>
        public static void msg(string text, string colour)
        {
            Debug.Log("<color=" + colour + ">" + text + "</color>");
        }
    }
}
