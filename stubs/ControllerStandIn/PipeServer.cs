// Stand-in for the communication process's named-pipe server: UTF-16LE messages "<protocol id><payload>",
// one reply per request, reconnects accepted.
using System;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace ControllerStandIn
{
    public sealed class PipeServer : IDisposable
    {
        private readonly string pipeName;
        private readonly ControllerState state;
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        private readonly Thread thread;

        public PipeServer(string pipeName, ControllerState state)
        {
            this.pipeName = pipeName;
            this.state = state;
            thread = new Thread(Serve) { IsBackground = true, Name = "PipeServer " + pipeName };
            thread.Start();
        }

        private void Serve()
        {
            while (!cts.IsCancellationRequested)
            {
                var pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                try
                {
                    pipe.WaitForConnectionAsync(cts.Token).GetAwaiter().GetResult();
                    // each client on its own thread: one process may hold two connections (IoOutputSetting: 018 Command and 007 frames)
                    new Thread(() => ServeClient(pipe)) { IsBackground = true, Name = "PipeServer client " + pipeName }.Start();
                }
                catch (OperationCanceledException) { pipe.Dispose(); }
                catch (Exception) { pipe.Dispose(); if (!cts.IsCancellationRequested) Thread.Sleep(50); }
            }
        }

        private void ServeClient(NamedPipeServerStream client)
        {
            var buf = new byte[65536];
            {
                try
                {
                    using (var pipe = client)
                    {
                        while (pipe.IsConnected && !cts.IsCancellationRequested)
                        {
                            int n = pipe.ReadAsync(buf, 0, buf.Length, cts.Token).GetAwaiter().GetResult();
                            if (n <= 0) break;
                            // a text command ends with CR LF: read on until it is whole
                            while (buf[0] == '1' && buf[1] == 0 && !EndsWithCrLf(buf, n) && n < buf.Length)
                            {
                                int more = pipe.ReadAsync(buf, n, buf.Length - n, cts.Token).GetAwaiter().GetResult();
                                if (more <= 0) break;
                                n += more;
                            }
                            int delay = state.ReplyDelayMs;
                            string reply = state.Handle(Encoding.Unicode.GetString(buf, 0, n & ~1));
                            if (delay > 0) Thread.Sleep(delay);
                            byte[] outBytes = Encoding.Unicode.GetBytes(reply);
                            pipe.Write(outBytes, 0, outBytes.Length);
                            pipe.Flush();
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        private static bool EndsWithCrLf(byte[] b, int n)
        {
            return n >= 4 && b[n - 4] == '\r' && b[n - 3] == 0 && b[n - 2] == '\n' && b[n - 1] == 0;
        }

        public void Dispose()
        {
            cts.Cancel();
            thread.Join(2000);
        }
    }
}
