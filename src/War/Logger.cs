/*
 * Gives the War namespace a static logging front with rich-text colour format strings, though the
 * three log methods have empty bodies, so calls produce no output.
 */
using UnityEngine;

namespace War
{
    /// <summary>
    /// Logger extension for preventing and highlight log color
    /// </summary>
    public static class Logger
    {
        public const string COLOR_NORMAL = "<color=#0092cc>1943 Log: {0}</color>";
        public const string COLOR_WARNING = "<color=#ffae42>1943 Log: {0}</color>";
        public const string COLOR_ERROR = "<color=#cc3333>1943 Log: {0}</color>";

        public static void Log(object message)
        {
        }

        public static void LogWarning(object message)
        {
        }

        public static void LogError(object message)
        {
        }
    }
}
