// Stands in for BriGiDLib.VirfitServiceInterface, the COM automation interface of the Virfit 3-D viewer.
// It shows nothing: it records the robots, joints, tool offsets and simulation state it is told to show,
// with only the members VirfitInterfaceLibrary calls. Every created service is kept in Created for the tests.
using System.Collections.Generic;

namespace BriGiDLib
{
    public class VirfitServiceInterface
    {
        public class Robot
        {
            public string Library;
            public double[] Placement;      // x, y, z, rotX, rotY, rotZ
            public double[] Joints = new double[0];
            public uint SimTime;
            public int JointUpdates;
            public double[] ToolOffset;     // x, y, z, rotZ
        }

        public static readonly List<VirfitServiceInterface> Created = new List<VirfitServiceInterface>();
        public readonly List<Robot> Robots = new List<Robot>();
        public readonly List<string> Log = new List<string>();   // calls other than joint updates, in order
        public bool Connected = true;
        public bool Simulating;
        private int traceInterval = 10, capTraceMax = 10000;

        public VirfitServiceInterface() { lock (Created) Created.Add(this); }

        public int CheckServiceAvailable() { return Connected ? 0 : -1; }

        public int DisconnectVirfit() { lock (this) { Connected = false; Log.Add("Disconnect"); } return 0; }

        public int ReadRobotLibrary(string path, double x, double y, double z, double rx, double ry, double rz, ref int robotId)
        {
            lock (this)
            {
                robotId = Robots.Count;
                Robots.Add(new Robot { Library = path, Placement = new[] { x, y, z, rx, ry, rz } });
                Log.Add("ReadRobotLibrary " + robotId + " " + path);
            }
            return 0;
        }

        public int Positioning(int robotId) { return Has(robotId) ? 0 : -1; }

        public int PositioningByParam(int robotId, double x, double y, double z, double rx, double ry, double rz)
        {
            lock (this) { if (!Has(robotId)) return -1; Robots[robotId].Placement = new[] { x, y, z, rx, ry, rz }; }
            return 0;
        }

        public int StartSimulation() { lock (this) { Simulating = true; Log.Add("StartSimulation"); } return 0; }

        public int EndSimulation() { lock (this) { Simulating = false; Log.Add("EndSimulation"); } return 0; }

        public int IsSimulation() { return Simulating ? 1 : 0; }

        public int UpdateStructureJoint(int robotId, uint simTime, uint count, double[] values)
        {
            lock (this)
            {
                if (!Has(robotId) || values.Length < count) return -1;
                Robot r = Robots[robotId];
                r.Joints = new double[count];
                System.Array.Copy(values, r.Joints, count);
                r.SimTime = simTime;
                r.JointUpdates++;
            }
            return 0;
        }

        public int SetTraceInfo(int interval, int capMax) { traceInterval = interval; capTraceMax = capMax; return 0; }

        public int GetTraceInfo(ref int interval, ref int capMax, ref object nums)
        {
            interval = traceInterval; capMax = capTraceMax;
            lock (this) { int[] n = new int[Robots.Count]; for (int i = 0; i < n.Length; i++) n[i] = Robots[i].JointUpdates; nums = n; }
            return 0;
        }

        public int SetToolOffset(int robotId, double x, double y, double z, double rotZ)
        {
            lock (this) { if (!Has(robotId)) return -1; Robots[robotId].ToolOffset = new[] { x, y, z, rotZ }; }
            return 0;
        }

        private bool Has(int robotId) { return Connected && robotId >= 0 && robotId < Robots.Count; }
    }
}
