/*
 * Wraps a Virfit simulation service object behind int-returning calls, where -1 means failure and
 * other values come from the service. ConnectVirfit sets the bConnect flag only after isStartup
 * finds the service reachable, and every robot, animation and trace call first requires both a
 * non-null VirfitInterface and bConnect. Exceptions from the service are caught and turned into -1
 * (0 for IsSimulation). Some methods also drop the VirfitInterface reference when they catch one,
 * so every guarded call fails until it is assigned again. ReleaseInterface resets the reference,
 * Handle and bConnect together.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using BriGiDLib;


namespace VirfitInterfaceLibrary
{
     public partial class VirfitInterfaceManager
    {
        public delegate void ShutDownEventHandler();
        /// <summary>
        /// Each constructor call overwrites this static, so it refers to the most recently created
        /// manager.
        /// </summary>
        public static VirfitInterfaceManager Instance = null;
        private VirfitServiceInterface VirfitInterface = null;
        public bool bConnect;
        public event ShutDownEventHandler VirfitShutDown;
        /// <summary>
        /// -1 marks no handle, and ReleaseInterface restores this value.
        /// </summary>
        public IntPtr Handle = new IntPtr(-1);

        public VirfitInterfaceManager()
        {
            Instance = this;
            bConnect = false;
        }

        /// <summary>
        /// Returns true only when the service reports 0 from CheckServiceAvailable. An exception
        /// clears VirfitInterface, so later guarded calls return -1.
        /// </summary>
        public bool isStartup()
        {
            bool result = false;
            try
            {
                if (VirfitInterface != null && VirfitInterface.CheckServiceAvailable() == 0)
                {
                    result = true;
                }
            }
            catch
            {
                VirfitInterface = null;
            }
            return result;
        }

        public bool isConnected()
        {
            return bConnect;
        }

        /// <summary>
        /// Contacts the service only through isStartup. For example, if CheckServiceAvailable
        /// returns 1, this returns -1 and leaves bConnect false; if it returns 0, this returns 0
        /// even when already connected.
        /// </summary>
        public int ConnectVirfit()
        {
            int result = -1;
            if (!isStartup())
            {
                bConnect = false;
                return result;
            }
            result = 0;
            if (!bConnect)
            {
                bConnect = true;
            }
            return result;
        }

        /// <summary>
        /// Asks the service to disconnect whenever a reference exists, even if bConnect is already
        /// false, and always returns 0.
        /// </summary>
        public int DisconnectVirfit()
        {
            int result = 0;
            if (VirfitInterface != null)
            {
                VirfitInterface.DisconnectVirfit();
            }
            if (bConnect)
            {
                bConnect = false;
            }
            return result;
        }

        public int ReadRobotLibrary(string RobotXmlPath, double moveX, double moveY, double moveZ, double RotX, double RotY, double RotZ, ref int RobotId)
        {
            int result = -1;
            try
            {
                if (VirfitInterface == null || !bConnect)
                {
                    return result;
                }
                // Bounds are inclusive. A translation of 9999999.9 or a rotation of exactly 180
                // passes, while 10000000.0 or 180.5 returns -1 without calling the service.
                // RobotId is left unchanged on any rejection.
                if (string.IsNullOrEmpty(RobotXmlPath)
                    || moveX < -9999999.9 || moveX > 9999999.9
                    || moveY < -9999999.9 || moveY > 9999999.9
                    || moveZ < -9999999.9 || moveZ > 9999999.9
                    || RotX < -180d || RotX > 180d
                    || RotY < -180d || RotY > 180d
                    || RotZ < -180d || RotZ > 180d)
                {
                    return result;
                }
                result = VirfitInterface.ReadRobotLibrary(RobotXmlPath, moveX, moveY, moveZ, RotX, RotY, RotZ, ref RobotId);
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// RobotId is passed through unchecked. Range validation is left to the service.
        /// </summary>
        public int Positioning(int RobotId)
        {
            int result = -1;
            if (VirfitInterface == null || !bConnect)
            {
                return result;
            }
            try
            {
                result = VirfitInterface.Positioning(RobotId);
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }

        public int PositioningByParam(int RobotId, double moveX, double moveY, double moveZ, double RotX, double RotY, double RotZ)
        {
            int result = -1;
            try
            {
                if (VirfitInterface == null || !bConnect)
                {
                    return result;
                }
                // Same bounds as ReadRobotLibrary: translations must lie within ±9999999.9 and
                // rotations within ±180 degrees.
                if (moveX < -9999999.9 || moveX > 9999999.9
                    || moveY < -9999999.9 || moveY > 9999999.9
                    || moveZ < -9999999.9 || moveZ > 9999999.9
                    || RotX < -180d || RotX > 180d
                    || RotY < -180d || RotY > 180d
                    || RotZ < -180d || RotZ > 180d)
                {
                    return result;
                }
                result = VirfitInterface.PositioningByParam(RobotId, moveX, moveY, moveZ, RotX, RotY, RotZ);
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }

        public int StartAnimation()
        {
            int result = -1;
            if (VirfitInterface == null || !bConnect)
            {
                return result;
            }
            try
            {
                result = VirfitInterface.StartSimulation();
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Returns 0 once EndSimulation completes without throwing. Unlike StartAnimation, it
        /// reports no service result.
        /// </summary>
        public int EndAnimation()
        {
            int result = -1;
            if (VirfitInterface == null || !bConnect)
            {
                return result;
            }
            try
            {
                VirfitInterface.EndSimulation();
                result = 0;
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }

        public int UpdateStructureJoint(int RobotId, uint SimTime, uint JointValueCnt, double[] JointValues)
        {
            int result = -1;
            try
            {
                // A null array is rejected before the connection check. JointValueCnt is not
                // compared with the array length here.
                if (JointValues == null)
                {
                    return result;
                }
                if (VirfitInterface == null || !bConnect)
                {
                    return result;
                }
                result = VirfitInterface.UpdateStructureJoint(RobotId, SimTime, JointValueCnt, JointValues);
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }

        public int SetTraceInfo(int TraceInterval, int CapTraceMax)
        {
            int result = -1;
            try
            {
                if (VirfitInterface == null || !bConnect)
                {
                    return result;
                }
                // Out-of-range values are replaced with defaults instead of rejected. For example,
                // TraceInterval 0 or 45 becomes 10, and CapTraceMax 50000 becomes 10000, so the
                // call still reaches the service.
                if (TraceInterval < 1 || TraceInterval > 30)
                {
                    TraceInterval = 10;
                }
                if (CapTraceMax < 1 || CapTraceMax > 30000)
                {
                    CapTraceMax = 10000;
                }
                result = VirfitInterface.SetTraceInfo(TraceInterval, CapTraceMax);
            }
            catch (Exception)
            {
                // Unlike the robot and animation calls, a failure here also discards the interface
                // reference.
                VirfitInterface = null;
                result = -1;
            }
            return result;
        }

        public int GetTraceInfo(ref int TraceInterval, ref int CapTraceMax, ref int[] pNums)
        {
            int result = -1;
            if (VirfitInterface == null || !bConnect)
            {
                return result;
            }
            try
            {
                // The service fills locals, including an object for the number array. The caller's
                // ref arguments are written only after the call returns, so an exception leaves
                // them untouched.
                int interval = 0;
                int capMax = 0;
                object nums = null;
                result = VirfitInterface.GetTraceInfo(ref interval, ref capMax, ref nums);
                TraceInterval = interval;
                CapTraceMax = capMax;
                // Yields null if the returned object is not an int array.
                pNums = nums as int[];
            }
            catch (Exception)
            {
                VirfitInterface = null;
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Validates all six offsets with the same bounds as the positioning calls before
        /// forwarding to the service.
        /// </summary>
        public int SetToolOffset(int RobotId, double OffsetX, double OffsetY, double OffsetZ, double OffsetRotX, double OffsetRotY, double OffsetRotZ)
        {
            int result = -1;
            try
            {
                if (VirfitInterface == null || !bConnect)
                {
                    return result;
                }
                if (OffsetX < -9999999.9 || OffsetX > 9999999.9
                    || OffsetY < -9999999.9 || OffsetY > 9999999.9
                    || OffsetZ < -9999999.9 || OffsetZ > 9999999.9
                    || OffsetRotX < -180d || OffsetRotX > 180d
                    || OffsetRotY < -180d || OffsetRotY > 180d
                    || OffsetRotZ < -180d || OffsetRotZ > 180d)
                {
                    return result;
                }
                result = VirfitInterface.SetToolOffset(RobotId, OffsetX, OffsetY, OffsetZ, OffsetRotZ);
            }
            catch (Exception)
            {
                VirfitInterface = null;
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// 0 is returned both when the manager is not connected and when the service throws, so
        /// callers cannot tell those cases from a 0 reply.
        /// </summary>
        public int IsSimulation()
        {
            int result = 0;
            if (VirfitInterface == null || !bConnect)
            {
                return result;
            }
            try
            {
                result = VirfitInterface.IsSimulation();
            }
            catch (Exception)
            {
                VirfitInterface = null;
            }
            return result;
        }

        private void VirfitShutdown(string xmlViewFullPath)
        {
            // Copying the event into a local first means a handler unsubscribed between the null
            // check and the call cannot cause a null invocation. Handlers take no arguments, so
            // xmlViewFullPath is not passed on.
            ShutDownEventHandler handler = VirfitShutDown;
            if (handler != null)
            {
                handler();
            }
        }

        private void ReleaseInterface()
        {
            // Blocks the calling thread for 500 ms before any release happens.
            Thread.Sleep(500);
            if (VirfitInterface != null)
            {
                if (Marshal.IsComObject(VirfitInterface)) Marshal.ReleaseComObject(VirfitInterface); // the stand-in in stubs/ is no COM object
                VirfitInterface = null;
                // Handle and bConnect are reset only when a reference existed. If VirfitInterface
                // is already null, both keep their current values.
                Handle = new IntPtr(-1);
                bConnect = false;
            }
        }
    }
}
