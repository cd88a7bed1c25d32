// Stand-in for the RSEL controller side that RselAxesSetting (part 017, through part 018's Command) talks to:
// the driver units present (SYSTEM ISLC), their actuators (SYSTEM IACT NN), the axis-group (type 3) and axis (type 4)
// parameters (PARA DSP / PARA CHG 3|4), and the save steps (MEM CLR, PARA SSVE, FROM WRT, CONTROLLER RSET).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ControllerStandIn
{
    /// <summary>One actuator on a driver unit axis, as SYSTEM IACT reports it (15 fields).</summary>
    public sealed class RselAxis
    {
        public uint TypeCode { get; set; } = 0x00000001;   // 8 hex digits; the low 4 are std1
        public ushort Std2 { get; set; }
        public int Book { get; set; }
        public int MaxLoad { get; set; }
        public int UnitType { get; set; }                  // 0 none, 1 wrist unit, 2 ZR
        public int UnitAxisNo { get; set; }
        public int RobotType { get; set; }
        public int RobotAxisNo { get; set; }
        public int SynchroType { get; set; }               // 0 none, 1 master, 2 slave
        public int MultiSliderTotal { get; set; }
        public int MultiSliderNo { get; set; }
        public int MSOverApproachPlus { get; set; }
        public int MSOverApproachMinus { get; set; }
        public string Serial { get; set; } = "0000000000000000";
    }

    /// <summary>One RSEL driver unit (slave): controller code and up to 8 axes (RselAxesSetting uses axes 0 and 1).</summary>
    public sealed class RselUnit
    {
        public ushort ControllerCode { get; set; } = 0xAC3C;   // AC
        public RselAxis[] Axes { get; } = new RselAxis[8];
    }

    public partial class ControllerState
    {
        /// <summary>Driver units by slave number - 1 (null = not present).</summary>
        public RselUnit[] RselUnits { get; } = new RselUnit[8];

        /// <summary>Type 3/4 parameters written: (type, group, axis, parameter no) → value.</summary>
        public Dictionary<(int Type, int Group, int Axis, int No), int> RselParameters { get; } = new Dictionary<(int, int, int, int), int>();

        /// <summary>MEM CLR requests (select, group), PARA SSVE count, FROM WRT selections, CONTROLLER RSET count.</summary>
        public List<(int Select, int Group)> RselMemoryClears { get; } = new List<(int, int)>();
        public int RselParameterSaves { get; private set; }
        public List<int> RselRomWrites { get; } = new List<int>();
        public int RselResets { get; private set; }

        partial void RegisterRselCommands()
        {
            TextHandlers["SYSTEM ISLC"] = args => string.Concat(RselUnits.Select(u => u != null ? '1' : '0'));
            TextHandlers["SYSTEM IACT"] = RselIact;
            TextHandlers["PARA DSP 3"] = args => RselParaDsp(3, args);
            TextHandlers["PARA DSP 4"] = args => RselParaDsp(4, args);
            TextHandlers["PARA CHG 3"] = args => RselParaChg(3, args);
            TextHandlers["PARA CHG 4"] = args => RselParaChg(4, args);
            TextHandlers["MEM CLR"] = args =>
            {
                if (args.Length != 2 || !int.TryParse(args[0], out int sel) || !int.TryParse(args[1], out int g)) return RselError;
                RselMemoryClears.Add((sel, g));
                return "OK";
            };
            TextHandlers["PARA SSVE"] = args => { RselParameterSaves++; return "OK"; };
            TextHandlers["FROM WRT"] = args =>
            {
                if (args.Length != 1 || !int.TryParse(args[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int sel)) return RselError;
                RselRomWrites.Add(sel);
                return "OK";
            };
            TextHandlers["CONTROLLER RSET"] = args => { RselResets++; return "OK"; };
        }

        private const string RselError = "ERROR-0C1A parameter error";

        /// <summary>"SYSTEM IACT NN": code, axis bitmask (hex), then 15 fields for each of the 8 axes.</summary>
        private string RselIact(string[] args)
        {
            if (args.Length != 1 || !int.TryParse(args[0], out int slave) || slave < 1 || slave > RselUnits.Length || RselUnits[slave - 1] == null)
                return RselError;
            var unit = RselUnits[slave - 1];
            var fields = new List<string> { unit.ControllerCode.ToString("X4") };
            int mask = 0;
            for (int i = 0; i < 8; i++) if (unit.Axes[i] != null) mask |= 1 << i;
            fields.Add(mask.ToString("X"));
            foreach (var a in unit.Axes)
            {
                if (a == null) { fields.AddRange(Enumerable.Repeat("0", 15)); continue; }
                // the controller sends each 4-character group of the serial reversed
                string serial = string.Concat(Enumerable.Range(0, a.Serial.Length / 4).Select(k => new string(a.Serial.Substring(k * 4, 4).Reverse().ToArray())));
                fields.AddRange(new[]
                {
                    a.TypeCode.ToString("X8"), "0", a.Std2.ToString("X4"), a.Book.ToString(), a.MaxLoad.ToString("X2"),
                    a.UnitType.ToString(), a.UnitAxisNo.ToString(), a.RobotType.ToString(), a.RobotAxisNo.ToString(), a.SynchroType.ToString(),
                    a.MultiSliderTotal.ToString(), a.MultiSliderNo.ToString(), a.MSOverApproachPlus.ToString(), a.MSOverApproachMinus.ToString(), serial,
                });
            }
            return string.Join(",", fields);
        }

        /// <summary>"PARA DSP t group axis no(hex) count(hex)" → count hex values from no on.</summary>
        private string RselParaDsp(int type, string[] args)
        {
            if (!RselParseHead(args, 4, out int group, out int axis, out int no)
                || !int.TryParse(args[3], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int count) || count < 1)
                return RselError;
            return string.Join(",", Enumerable.Range(no, count).Select(n =>
                (RselParameters.TryGetValue((type, group, axis, n), out int v) ? v : 0).ToString("X8")));
        }

        /// <summary>"PARA CHG t group axis no(hex) value(hex)..." → stores the values from no on.</summary>
        private string RselParaChg(int type, string[] args)
        {
            if (args.Length < 4 || !RselParseHead(args, args.Length, out int group, out int axis, out int no)) return RselError;
            var values = new List<int>();
            foreach (var s in args.Skip(3))
            {
                if (!uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return RselError;
                values.Add(unchecked((int)v));
            }
            for (int i = 0; i < values.Count; i++) RselParameters[(type, group, axis, no + i)] = values[i];
            return "OK";
        }

        private static bool RselParseHead(string[] args, int length, out int group, out int axis, out int no)
        {
            group = axis = no = 0;
            return args.Length == length
                && int.TryParse(args[0], out group) && group >= 0 && group <= 32
                && int.TryParse(args[1], out axis) && axis >= 0 && axis <= 8
                && int.TryParse(args[2], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out no);
        }
    }
}
