namespace Fenrorex.Sel.Common
{
    /// <summary>
    /// StepDataGenerator が使うロガー（Common.Logger と同じもの）
    /// </summary>
    public static class Logger
    {
        public static log4net.ILog GetLogger()
        {
            // Forwards to Common.Logger.GetLogger, so both class names give the same logger.
            return global::Common.Logger.GetLogger();
        }
    }
}
