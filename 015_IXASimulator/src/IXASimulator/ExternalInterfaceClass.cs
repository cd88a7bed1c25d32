/*
 * Wraps one VirfitInterfaceManager and forwards robot loading, animation, joint, trace,
 * tool-offset and positioning calls to it, returning its integer status codes. VirfitStart has to
 * succeed first: it starts up and connects, and it subscribes to the manager's shutdown event only
 * when both steps return 0. When that event fires, OnVirfitShutDown sets a flag under a lock and
 * then calls the registered ShutDownCallBack. Of the forwarding methods, only EndAnimation checks
 * the flag; after shutdown it returns -1 instead of calling the manager.
 */
using System;

namespace IXASimulator
{
    public class ExternalInterfaceClass
    {
        #region Fields


        private VirfitInterfaceLibrary.VirfitInterfaceManager m_virfitInteface;

        #endregion

        #region Constructor

        public ExternalInterfaceClass()
        {
            m_virfitInteface = new VirfitInterfaceLibrary.VirfitInterfaceManager();
        }


        #endregion

        #region Method

        /// <summary>
        /// Returns 0 only when both startup and connect return 0; a nonzero startup code is
        /// returned without trying to connect.
        /// </summary>
        public int VirfitStart(ref IntPtr handle)
        {
            int result = m_virfitInteface.StartupVirfit(ref handle);
            
            if (result == 0)
            {
                result = m_virfitInteface.ConnectVirfit();
                if (result != 0)
                {
                    // Undoes the successful startup when connect fails; the connect error code is
                    // still what gets returned.
                    m_virfitInteface.TerminateVirfit();
                }
                else
                {
                    // Each successful call on this instance adds another subscription to the
                    // shutdown event.
                    m_virfitInteface.VirfitShutDown += new VirfitInterfaceLibrary.VirfitInterfaceManager.ShutDownEventHandler(OnVirfitShutDown);
                }
            }

            return result;
        }

        public int TerminateVirfit()
        {
            int result;

            result = m_virfitInteface.DisconnectVirfit();
            // Terminate runs even if disconnect fails, and OR-ing gives 0 only when both return 0;
            // for example 1 | 2 gives 3, so the separate codes can't be told apart.
            result |= m_virfitInteface.TerminateVirfit();
            return result;
        }

        public int ReadRobotLibrary(string filePath, double moveX, double moveY, double moveZ, double rotX, double rotY, double rotZ, ref int robotId)
        {
            int result;

            result = m_virfitInteface.ReadRobotLibrary(filePath, moveX, moveY, moveZ, rotX, rotY, rotZ, ref robotId);
            return result;
        }

        public int StartAnimation()
        {
            int result;

            result = m_virfitInteface.StartAnimation();
            return result;
        }

        public int EndAnimation()
        {
            int result;

            // Takes the same lock as OnVirfitShutDown, so the flag can't change between the check
            // and the call.
            lock (lockObject)
            {
                if (!isShutdown)
                    result = m_virfitInteface.EndAnimation();
                else
                    result = (int)-1;
            }
            
            return result;
        }

        public int UpdateStructureJoint(int robotId, uint simTime, double axis1, double axis2, double axis3, double axis4)
        {
            int result;
            double[] jointValue = new double[4];

            jointValue[0] = axis1;
            jointValue[1] = axis2;
            jointValue[2] = axis3;
            jointValue[3] = axis4;

            // The four axis values are packed into a new array and sent with a fixed axis count of
            // 4.
            result = m_virfitInteface.UpdateStructureJoint(robotId, simTime, 4, jointValue);

            return result;
        }

        public int UpdateStructureJoint(int robotId, uint simTime, uint axisCount, double[] jointValue)
        {
            int result;

            result = m_virfitInteface.UpdateStructureJoint(robotId, simTime, axisCount, jointValue);

            return result;
        }

        public int SetTraceInfo(int traceInterval, int capTraceMax)
        {
            int result;

            result = m_virfitInteface.SetTraceInfo(traceInterval, capTraceMax);

            return result;
        }

        public int SetToolOffset(int robotId, double offsetX, double offsetY, double offsetZ, double offsetRotZ)
        {
            int result;

            // Only rotation about Z is exposed; rotation about X and Y is always sent as 0.
            result = m_virfitInteface.SetToolOffset(robotId, offsetX, offsetY, offsetZ, 0, 0, offsetRotZ);

            return result;
        }

        public int Positioning(int robotId)
        {
            int result;

            result = m_virfitInteface.Positioning(robotId);

            return result;
        }

        public int PositioningByParam(int robotId, double moveX, double moveY, double moveZ, double RotX, double RotY, double RotZ)
        {
            int result;

            result = m_virfitInteface.PositioningByParam(robotId, moveX, moveY, moveZ, RotX, RotY, RotZ);

            return result;
        }

        #endregion

        #region Private Method

        private void OnVirfitShutDown()
        {
            lock (lockObject)
            {
                isShutdown = true;
            }
            // Runs after the lock is released; with no callback registered, only the flag is set.
            if (callBackAddr != null)
                callBackAddr();
        }

        #endregion

        public delegate void CallBack();
        private CallBack callBackAddr;

        public CallBack ShutDownCallBack
        {
            get { return callBackAddr; }
            set { callBackAddr = value;}
        }

        /// <summary>
        /// Guards isShutdown, which starts false, is set by the shutdown event and is never reset
        /// here.
        /// </summary>
        private object lockObject = new Object();
        private bool isShutdown;
    }
}
