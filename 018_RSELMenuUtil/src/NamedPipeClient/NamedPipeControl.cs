/*
 * Sends text requests to a pipe server on the local machine and returns its reply. Connect opens
 * the client stream. SendAndReceiveData reconnects when needed, prefixes the protocol id, writes
 * the text as UTF-16, waits for one reply, checks and strips the id, and removes trailing CR/LF
 * for CommandFormat. The stream and the mutex that serializes exchanges are static, so every
 * instance shares them. Disconnect closes that shared stream and disposes the mutex, which the
 * next send recreates.
 */
using System;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using log4net;

namespace NamedPipeClient
{
    public class NamedPipeControl
    {
		private ILog _log = Logger.GetLogger();
        private const int pipeBufSize = 4096;            // pipe Buffer size

        /// <summary>
        /// The mutex is unnamed, so it only serializes exchanges among threads of this process.
        /// </summary>
        private static Mutex pipeMutex = null;
        private string pipeName;
        private static NamedPipeClientStream pipeClient = null;
        private int fatalErrTimeout = 30000;             // Timeout time (mSec)
        private int fatalErrTimeoutLong = 120000;        // Timeout time (mSec)

        public string PipeName
        {
            set
            {
                pipeName = value;
            }
        }
        public int FatalErrTimeout
        {
            get
            {
                return fatalErrTimeout;
            }
            set
            {
                fatalErrTimeout = value;
            }
        }
        public int FatalErrTimeoutLong
        {
            get
            {
                return fatalErrTimeoutLong;
            }
            set
            {
                fatalErrTimeoutLong = value;
            }
        }
        public NamedPipeClientStream PipeClient
        {
            get
            {
                return pipeClient;
            }
            set
            {
                pipeClient = value;
            }
        }

        public NamedPipeControl()
        {
            if (pipeMutex == null)
            {
                pipeMutex = new Mutex();
            }
        }
        /**
			Pipe communication connect method
		*/
        public bool Connect()
        {
			_log.Debug("IN");
			bool ret = true;

             if (pipeClient != null && pipeClient.IsConnected == true )
            {
				_log.Debug("already connected.");
				return ret;
            }
			try
            {
                // The Asynchronous option lets the send and receive use WriteAsync and ReadAsync
                // with a bounded wait; Connect(500) gives up after 500 ms if no server pipe is
                // available.
                pipeClient = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
				pipeClient.Connect(500);
            }
            catch (Exception ex)
            {
                ret = false;
                // Clearing the static stream makes the next SendAndReceiveData try to connect
                // again.
                pipeClient = null;
				_log.Error(String.Format("Connect fail: {0}", ex.Message));
			}

			_log.Debug("OUT");
			return ret;
        }

        /**
			Pipe communication disconnect method
		*/
        public void Disconnect()
        {
			if (pipeClient != null)
			{
				pipeClient.Close();
			}
            if (pipeMutex != null)
            {
                pipeMutex.Dispose();
                pipeMutex = null;
            }
        }

        /**
		    Send and receive string data at once
		*/
        public bool SendAndReceiveData(string protocolId, string sendData, out string receiveData, out bool isFatal)
        {
			receiveData = string.Empty;
			isFatal = false;
			// Uses FatalErrTimeout, 30000 ms unless changed, for both the write wait and the read
			// wait.
			return SendAndReceiveData(protocolId, sendData, FatalErrTimeout, out receiveData , out isFatal);
		}

		/**
			Send and receive string data
		*/
		public bool SendAndReceiveData(string protocolId, string sendData,int timeout, out string receiveData , out bool isFatal)
        {
			_log.Debug("IN");
			bool ret = true;
			receiveData = string.Empty;
			isFatal = false;

            if (pipeClient == null || pipeClient.IsConnected == false)
            {
                if (Connect() == false)
                {
                    return false;
                }
                if(pipeClient == null)
                {
                    return false;
                }
			}

			if (protocolId == Constants.CommandFormat)
			{
				// For example, protocol id 1 with data ABC goes out as 1ABC\r\n, which is 12 bytes
				// in UTF-16.
				sendData = sendData + "\r\n";
			}

			if (pipeMutex == null)
			{
				pipeMutex = new Mutex();
			}
			pipeMutex.WaitOne();

			try
			{
				string str = protocolId + sendData;           // Send ProtocolID + String
				_log.Debug(string.Format("Send data={0}", str));			

				byte[] sendStrBytes = Encoding.Unicode.GetBytes(str);

				// If the write does not finish within the timeout, isFatal is set and the
				// exception thrown below is caught further down, so the caller sees false with an
				// empty reply. On Windows the code also waits until the server has read the bytes.
				if (pipeClient.WriteAsync(sendStrBytes, 0, sendStrBytes.Length).Wait(timeout))
				{
						if (Environment.OSVersion.Platform == PlatformID.Win32NT) pipeClient.WaitForPipeDrain();   // Windows のみ(他では未対応)
				}
				else
				{
					isFatal = true;
					throw new Exception("Send data timeout");
				}

				string revStr = string.Empty;
				// A single read of up to 4096 bytes, at most 2048 characters, is taken as the
				// whole reply.
				byte[] dataStrBytes = new byte[pipeBufSize];

				var readTask = pipeClient.ReadAsync(dataStrBytes, 0, dataStrBytes.Length);
				if (readTask.Wait(timeout))
				{
					revStr = Encoding.Unicode.GetString(dataStrBytes, 0, readTask.Result);

					// The reply must hold the id plus at least one more character. A reply that is
					// only the id, or that starts with a different id, gives false with isFatal
					// still false.
					if (revStr.Length > 1 && revStr.Substring(0, 1) == protocolId)          // Protocol Id Check
					{
						// Protocol id strip 
						receiveData = revStr.Substring(1);
					}
					else
					{
						// Protocol error
						ret = false;
						receiveData = string.Empty;
						_log.Error("Protocol id mismatch");
					}
				}
				else
				{
					isFatal = true;
					throw new Exception("Receive data timeout");
				}

				_log.Debug(string.Format("receive data={0}", revStr));

			}
			catch (System.Exception ex)
			{
				ret = false;
				receiveData = string.Empty;
				_log.Error(ex.Message);
			}
			finally
			{
                // Released in finally so that a timeout or a protocol failure does not leave the
                // mutex held by this thread.
                pipeMutex.ReleaseMutex();
            }

			if (protocolId == Constants.CommandFormat )
			{
				// CR+LF is removed
				char[] separator = {'\r','\n','\0' };
				// A reply of 1OK\r\n becomes OK after the id strip and this trim; on failure the
				// empty string is left as it is.
				receiveData = receiveData.TrimEnd(separator);
			}

			_log.Debug("OUT");
            return ret;
        }

    } //class

}  // namespace NamedPipeClient
