/*
 * Hands out the log4net logger named RunningLogger, so every caller gets the same named logger.
 */
using log4net;

namespace Common
{
    /// <summary>
    /// アプリケーション共通のロガー（NamedPipeClient.Logger と同じ形）
    /// </summary>
    public class Logger
    {
        public static ILog GetLogger()
        {
            return LogManager.GetLogger("RunningLogger");
        }
    }
}
