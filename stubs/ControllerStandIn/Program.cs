// Stand-in for the communication process: serves the controller stand-in on the named pipe given as the
// first argument (default "SELProgram", the program's default pipe name) until Enter (without an input stream: until the process is stopped).
using System;

namespace ControllerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string pipeName = args.Length > 0 ? args[0] : "SELProgram";
            using (new PipeServer(pipeName, new ControllerState()))
            {
                Console.WriteLine("ControllerStandIn serving pipe " + pipeName + "; press Enter to stop.");
                if (Console.ReadLine() == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
