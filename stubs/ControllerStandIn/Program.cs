// Stand-in for the communication process: serves the controller stand-in on the named pipe given as the
// first argument (default "SELProgram", the program's default pipe name) until Enter (without an input stream: until the process is stopped).
// An optional second argument names a file of the RSEL driver units present (format and example: RselUnits.txt beside this file).
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ControllerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string pipeName = args.Length > 0 ? args[0] : "SELProgram";
            var state = new ControllerState();
            if (args.Length > 1) ReadRselUnits(state, args[1]);
            using (new PipeServer(pipeName, state))
            {
                Console.WriteLine("ControllerStandIn serving pipe " + pipeName + "; press Enter to stop.");
                if (Console.ReadLine() == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }

        /// <summary>"unit &lt;slave no&gt; &lt;code hex&gt;" and "axis &lt;no&gt; [field=value ...]" lines into state.RselUnits.</summary>
        private static void ReadRselUnits(ControllerState state, string path)
        {
            RselUnit unit = null;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                if (words[0] == "unit")
                {
                    state.RselUnits[int.Parse(words[1]) - 1] = unit = new RselUnit { ControllerCode = ushort.Parse(words[2], NumberStyles.HexNumber) };
                    continue;
                }
                if (words[0] != "axis" || unit == null) throw new InvalidDataException(path + ": " + line);
                var axis = unit.Axes[int.Parse(words[1])] = new RselAxis();
                foreach (string[] field in words.Skip(2).Select(w => w.Split('=')))
                {
                    var p = typeof(RselAxis).GetProperty(field[0]) ?? throw new InvalidDataException(path + ": " + line);
                    // TypeCode and Std2 in hex as SYSTEM IACT sends them, Serial as text, the others decimal
                    p.SetValue(axis, p.PropertyType == typeof(string) ? field[1] : p.PropertyType == typeof(int) ? int.Parse(field[1])
                        : Convert.ChangeType(uint.Parse(field[1], NumberStyles.HexNumber), p.PropertyType));
                }
            }
        }
    }
}
