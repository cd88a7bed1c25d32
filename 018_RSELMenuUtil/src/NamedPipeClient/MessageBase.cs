/*
 * Base for message classes that talk over a NamedPipeControl. Set PipeName first, call Initialize
 * to connect, and call Termination to disconnect; Termination returns false instead of throwing if
 * closing fails.
 */
namespace NamedPipeClient
{
	public class MessageBase
	{
		public string PipeName
		{
			set 
			{
				if(pipeControl != null)
				pipeControl.PipeName = value; 
			}
		}

		public int FatalErrTimeout
		{
			set 
			{
				if(pipeControl != null)
				pipeControl.FatalErrTimeout = value; 
			}
			get
			{
				return pipeControl.FatalErrTimeout;
			}
		}

		public int FatalErrTimeoutLong
		{
			set
			{
				if (pipeControl != null)
					pipeControl.FatalErrTimeoutLong = value;
			}
			get
			{
				return pipeControl.FatalErrTimeoutLong;
			}
		}
		
		/// <summary>
		/// Each instance creates its own NamedPipeControl, but that class keeps the pipe stream and
		/// the mutex in static fields, so all instances share one connection.
		/// </summary>
		protected NamedPipeControl pipeControl = new NamedPipeControl();

		protected const string FENROREXProtocolFormat = "0";
		protected const string CommandFormat = "1";
		protected const string SendDelimiter = " ";
		protected const char ReceiveDelimiter = ',';

		public MessageBase()
		{
		}
		
		public virtual bool Initialize()
		{
			return pipeControl.Connect();
		}

		public virtual bool Termination()
		{
			try
			{
				pipeControl.Disconnect();
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
