/*
 * Hands out the log4net logger named RunningLogger and can flush buffered log output on demand.
 */
using log4net;
using log4net.Appender;

namespace NamedPipeClient
{
	public  class Logger
	{
		public ILog log { get; private set; } = null;

		public Logger()
		{
			this.log = Logger.GetLogger();
		}

		public static ILog GetLogger()
		{
			return LogManager.GetLogger("RunningLogger");
		}

		/// <summary>
		/// Flushes every buffering appender in the default repository, not only the ones attached
		/// to RunningLogger.
		/// </summary>
		public void Commit()
		{
			if (log != null)
			{
				// flush log data  
				foreach (var appender in LogManager.GetRepository().GetAppenders())
				{
					var buffered = appender as BufferingAppenderSkeleton;
					if (buffered != null)
					{
						buffered.Flush();
					}
				}
			}
		}
	}
}
