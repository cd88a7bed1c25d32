// Stand-in for the controller's answers to the protocol "1" text commands that SelCommand (part 012) sends:
// CONTROLLER CNCT / ERST, SYSTEM IBCM, PRG CHG / COMP, SYMBOL DSP / CHG / DEL / REST, PARA DSP (all types but 3 and 4).
// SYSTEM ISLC / IACT, PARA DSP 3|4 and FROM WRT are answered by RselCommands.cs from the same state.
// Every answer comes from the state below; tests and other stand-in files may change it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ControllerStandIn
{
    public partial class ControllerState
    {
        public const string ErrParameter = "ERROR-0C02 PARAMETER ERROR";
        public const string ErrSymbol = "ERROR-0C03 SYMBOL DUPLICATED";

        /// <summary>Whether the controller is connected to the communication process (CONTROLLER CNCT).</summary>
        public bool Connected { get; set; } = true;

        /// <summary>FENROREX protocol buffer sizes (SYSTEM IBCM).</summary>
        public uint SendableByteNum { get; set; } = 1024;
        public uint ReceivableByteNum { get; set; } = 1024;

        /// <summary>Current controller error number (0 = none); CONTROLLER ERST clears it.</summary>
        public int ErrorCode { get; set; }

        /// <summary>Programs: number → steps, each step the fields of one PRG CHG line without quotes.</summary>
        public Dictionary<int, List<string[]>> Programs { get; } = new Dictionary<int, List<string[]>>();
        private readonly Dictionary<int, List<string[]>> pendingPrograms = new Dictionary<int, List<string[]>>();

        /// <summary>Symbols: (symbol type, program scope, number) → name. Program symbols are type 7, scope 0.</summary>
        public Dictionary<(int type, int prg, int no), string> Symbols { get; } = new Dictionary<(int, int, int), string>();
        public int SymbolCapacity { get; set; } = 1000;

        /// <summary>Parameters: (type, axis group, axis, number) → value; unset ones read 0 (one store with RselCommands.cs).</summary>
        public Dictionary<(int Type, int Group, int Axis, int No), int> Parameters => RselParameters;

        partial void RegisterTextCommands()
        {
            TextHandlers["CONTROLLER CNCT"] = a => Connected ? "1" : "0";
            TextHandlers["CONTROLLER ERST"] = a => { ErrorCode = 0; return "OK"; };
            TextHandlers["SYSTEM IBCM"] = a => SendableByteNum + "," + ReceivableByteNum;
            TextHandlers["PRG CHG"] = ProgramChange;
            TextHandlers["PRG COMP"] = a => a.Length == 2 && int.TryParse(a[0], out int prg)
                ? (Programs.ContainsKey(prg) && string.Equals(ProgramHash(Programs[prg]), a[1], StringComparison.OrdinalIgnoreCase) ? "1" : "0")
                : ErrParameter;
            TextHandlers["SYMBOL DSP"] = SymbolDisplay;
            TextHandlers["SYMBOL CHG"] = SymbolChange;
            TextHandlers["SYMBOL DEL"] = SymbolDelete;
            TextHandlers["SYMBOL REST"] = a => Math.Max(0, SymbolCapacity - Symbols.Count).ToString("D4");
            TextHandlers["PARA DSP"] = ParameterDisplay;
        }

        /// <summary>PRG CHG prg step continuation count line...; continuation 0 ends the program.</summary>
        private string ProgramChange(string[] a)
        {
            if (a.Length < 5 || !int.TryParse(a[0], out int prg) || prg < 1 || prg > 255 || a[1] != "1"
                || (a[2] != "0" && a[2] != "1") || !int.TryParse(a[3], out int count) || count < 1 || count > 10)
                return ErrParameter;
            var steps = new List<string[]>();
            int i = 4;
            while (i < a.Length)
            {
                int n = a[i] == "0" ? 9 : a[i] == "1" ? 2 : -1;
                if (n < 0 || i + n > a.Length) return ErrParameter;
                steps.Add(a.Skip(i).Take(n).Select(Unquote).ToArray());
                i += n;
            }
            if (steps.Count != count) return ErrParameter;
            if (!pendingPrograms.TryGetValue(prg, out List<string[]> program))
                pendingPrograms[prg] = program = new List<string[]>();
            program.AddRange(steps);
            if (a[2] == "0")
            {
                Programs[prg] = program;
                pendingPrograms.Remove(prg);
            }
            return "OK";
        }

        /// <summary>SHA-512 (UTF-16LE, hex) of ext+not+condition+command+operand1+operand2+pst per step, a space after each step.</summary>
        public static string ProgramHash(List<string[]> steps)
        {
            var sb = new StringBuilder();
            foreach (string[] step in steps)
            {
                if (step[0] == "0") sb.Append(string.Concat(step.Skip(1).Take(7)));
                sb.Append(' ');
            }
            using (var sha = SHA512.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.Unicode.GetBytes(sb.ToString()))).Replace("-", "");
        }

        /// <summary>SYMBOL DSP type start count prg → up to count symbols numbered from start on, "name,no,...", or OK when there is none.</summary>
        private string SymbolDisplay(string[] a)
        {
            if (a.Length != 4 || !int.TryParse(a[0], out int type) || !int.TryParse(a[1], out int start)
                || !int.TryParse(a[2], out int count) || !int.TryParse(a[3], out int prg) || count < 1)
                return ErrParameter;
            var found = Symbols.Where(s => s.Key.type == type && s.Key.prg == prg && s.Key.no >= start)
                .OrderBy(s => s.Key.no).Take(count).Select(s => s.Value + "," + s.Key.no).ToList();
            return found.Count == 0 ? "OK" : string.Join(",", found);
        }

        /// <summary>SYMBOL CHG type name no prg; a name already given to another number of the same kind is refused.</summary>
        private string SymbolChange(string[] a)
        {
            if (a.Length != 4 || !int.TryParse(a[0], out int type) || !int.TryParse(a[2], out int no) || !int.TryParse(a[3], out int prg))
                return ErrParameter;
            if (Symbols.Any(s => s.Key.type == type && s.Key.prg == prg && s.Key.no != no && s.Value == a[1])) return ErrSymbol;
            if (!Symbols.ContainsKey((type, prg, no)) && Symbols.Count >= SymbolCapacity) return ErrParameter;
            Symbols[(type, prg, no)] = a[1];
            return "OK";
        }

        /// <summary>SYMBOL DEL type name no: removes that symbol; one that is not there is not an error.</summary>
        private string SymbolDelete(string[] a)
        {
            if (a.Length != 3 || !int.TryParse(a[0], out int type) || !int.TryParse(a[2], out int no)) return ErrParameter;
            foreach (var key in Symbols.Where(s => s.Key.type == type && s.Key.no == no && s.Value == a[1]).Select(s => s.Key).ToList())
                Symbols.Remove(key);
            return "OK";
        }

        /// <summary>PARA DSP type group axis noHex countHex → count hex values.</summary>
        private string ParameterDisplay(string[] a)
        {
            if (a.Length != 5 || !int.TryParse(a[0], out int type) || !int.TryParse(a[1], out int group) || !int.TryParse(a[2], out int axis)
                || !int.TryParse(a[3], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int no)
                || !int.TryParse(a[4], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int count) || count < 1 || count > 64)
                return ErrParameter;
            return string.Join(",", Enumerable.Range(no, count).Select(n =>
                ((uint)(Parameters.TryGetValue((type, group, axis, n), out int v) ? v : 0)).ToString("X")));
        }
    }
}
