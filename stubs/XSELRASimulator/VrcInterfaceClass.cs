// Stands in for XSELRASimulator.VrcInterfaceClass, the virtual robot controller (VRC) that IXASimulator animates.
// A device: it gives one sample per millisecond since StartVRCTimer (simTime counts the samples); in each sample the
// joints of both robots (8 values, 1/1000 deg or mm) move one step toward the position they are commanded to
// (MoveTo), and the tool offsets (x, y, z, rotZ per robot, 1/1000) are the ones set with SetToolOffset.
// GetAnimationData returns 0 with a sample, or 1 with the last sample again when none is due.
using System;
using System.Diagnostics;

namespace XSELRASimulator
{
    public static class VrcInterfaceClass
    {
        public const int StepPerSample = 200;
        private static readonly object sync = new object();
        private static readonly Stopwatch clock = new Stopwatch();
        private static int samples;
        private static readonly int[] joints = { 90000, 0, 0, -90000, 90000, 0, 0, -90000 };
        private static readonly int[] target = (int[])joints.Clone();
        private static readonly int[] toolOffset = new int[8];

        // Commands robot 0 or 1 to move its 4 axes to the given position.
        public static void MoveTo(int robot, params int[] axes)
        {
            lock (sync) Array.Copy(axes, 0, target, robot * 4, 4);
        }

        // Sets the tool offset x, y, z, rotZ of robot 0 or 1.
        public static void SetToolOffset(int robot, params int[] xyzRotZ)
        {
            lock (sync) Array.Copy(xyzRotZ, 0, toolOffset, robot * 4, 4);
        }

        public static void StartVRCTimer()
        {
            lock (sync) { samples = 0; clock.Restart(); }
        }

        public static int GetAnimationData(out int simTime, out int[] jointValue, out int[] toolOffsetValue)
        {
            lock (sync)
            {
                bool due = clock.IsRunning && samples < clock.ElapsedMilliseconds;
                if (due)
                {
                    samples++;
                    for (int i = 0; i < 8; i++)
                        joints[i] += Math.Max(-StepPerSample, Math.Min(StepPerSample, target[i] - joints[i]));
                }
                simTime = samples;
                jointValue = (int[])joints.Clone();
                toolOffsetValue = (int[])toolOffset.Clone();
                return due ? 0 : 1;
            }
        }
    }
}
