/*
 * Singleton logger that filters messages by level before passing them to Unity's Debug log. A
 * message is emitted only when the current level is at least the message's own level. The level
 * starts at ERROR, the enum's zero value, until setLogLevel changes it.
 */
using UnityEngine;

namespace Client.Utils
{
    public class LogManager : MonoSingleton<LogManager>
    {
        /// <summary>
        /// Higher values let more messages through. At PRINT, error, warning and print output
        /// appear but info does not, and NONE suppresses everything.
        /// </summary>
        public enum LOGLEVEL
        {
            NONE = -1,
            ERROR = 0,
            WARNING = 1,
            PRINT = 2,
            INFO = 3,
        }

        private LOGLEVEL loglevel;

        /// <summary>
        /// Holds the last formatted error message that passed the filter.
        /// </summary>
        public string errorText = string.Empty;

        public static LogManager GetInstance()
        {
            return Instance;
        }

        public void OutPut(string condition, string stackTrace, LogType type)
        {
            if (!Debug.isDebugBuild && !Application.isEditor)
            {
                return;
            }
        }

        public void setLogLevel(LOGLEVEL loglevel)
        {
            this.loglevel = loglevel;
        }

        public void error(string msg, params object[] args)
        {
            if (loglevel < LOGLEVEL.ERROR)
            {
                return;
            }
            // The message is formatted with string.Format, so msg uses {0}-style placeholders.
            errorText = string.Format(msg, args);
            Debug.LogError(errorText);
        }

        public void warning(string msg, params object[] args)
        {
            if (loglevel < LOGLEVEL.WARNING)
            {
                return;
            }
            Debug.LogWarning(string.Format(msg, args));
        }

        public void info(string msg, params object[] args)
        {
            if (loglevel < LOGLEVEL.INFO)
            {
                return;
            }
            Debug.Log(string.Format(msg, args));
        }

        public void print(string msg, params object[] args)
        {
            if (loglevel < LOGLEVEL.PRINT)
            {
                return;
            }
            MonoBehaviour.print(string.Format(msg, args));
        }
    }
}
