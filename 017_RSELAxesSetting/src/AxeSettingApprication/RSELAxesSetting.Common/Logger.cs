/*
 * Returns the log4net logger named RunningLogger; every call asks LogManager for that same name.
 */
using log4net;

namespace RselAxesSetting.Common
{
    /// <summary>
    /// 共通ログ(RSEL 通信ライブラリと同じロガーを使う)
    /// </summary>
    public static class Logger
    {
        public static ILog GetLogger()
        {
            return LogManager.GetLogger("RunningLogger");
        }
    }
}
