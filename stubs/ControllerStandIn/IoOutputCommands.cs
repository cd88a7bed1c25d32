// Stand-in for the controller's answers to what IoOutputSetting (part 014, through 018 Command) sends besides the
// commands other files answer (PARA DSP and SYSTEM IBCM: TextCommands.cs; PARA DSP 3, FROM WRT and CONTROLLER RSET:
// RselCommands.cs; its monitor reads are port reads answered by IFRegFrames.cs from PortsOn):
//   PARA CHG 1 0 0 <no hex> <value hex>   I/O parameter write into Parameters
//   PARA WRT                              edited parameters sent to the controller (counted)
//   SYSTEM IPSU                           number of power supply units (decimal)
//   SYSTEM IRSV <axis bits hex>           reserved ports of the present axes (decimal list, OK when none)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ControllerStandIn
{
    public partial class ControllerState
    {
        /// <summary>Number of power supply units (SYSTEM IPSU).</summary>
        public int PowerSupplyUnits { get; set; } = 1;

        /// <summary>Reserved output/input ports per axis bit ((group - 1) * 8 + axis - 1), SYSTEM IRSV.</summary>
        public Dictionary<int, int[]> ReservedPortsByAxisBit { get; } = new Dictionary<int, int[]>();

        /// <summary>How many times PARA WRT sent the edited parameters to the controller.</summary>
        public int ParameterTransfers { get; private set; }

        partial void RegisterIoOutputCommands()
        {
            TextHandlers["PARA CHG 1"] = IoParameterChange;
            TextHandlers["PARA WRT"] = a => { ParameterTransfers++; return "OK"; };
            TextHandlers["SYSTEM IPSU"] = a => PowerSupplyUnits.ToString(CultureInfo.InvariantCulture);
            TextHandlers["SYSTEM IRSV"] = a =>
            {
                if (a.Length != 1 || !ulong.TryParse(a[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ulong bits)) return ErrParameter;
                var ports = ReservedPortsByAxisBit.Where(r => (bits >> r.Key & 1) != 0).SelectMany(r => r.Value).Distinct().OrderBy(p => p).ToList();
                return ports.Count == 0 ? "OK" : string.Join(",", ports);
            };
        }

        /// <summary>PARA CHG 1 group axis noHex valueHex...: stores the I/O parameters from no on.</summary>
        private string IoParameterChange(string[] a)
        {
            if (a.Length < 4 || !int.TryParse(a[0], out int group) || !int.TryParse(a[1], out int axis)
                || !int.TryParse(a[2], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int no))
                return ErrParameter;
            var values = new List<int>();
            foreach (string s in a.Skip(3))
            {
                if (!uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return ErrParameter;
                values.Add(unchecked((int)v));
            }
            for (int i = 0; i < values.Count; i++) Parameters[(1, group, axis, no + i)] = values[i];
            return "OK";
        }

        /// <summary>The controller puts a monitor value on 'bits' output ports from 'port' (bit 0 = the first port).</summary>
        public void SetMonitorValue(int port, int bits, uint value)
        {
            lock (Sync)
                for (int i = 0; i < bits; i++)
                    if ((value >> i & 1) != 0) PortsOn.Add(port + i); else PortsOn.Remove(port + i);
        }
    }
}
