/*
 * Runs a background thread that polls animation samples from XSELRASimulator.VrcInterfaceClass and
 * pushes joint and tool-offset values through ExternalInterfaceClass. The constructor starts the
 * thread immediately. StopSimulation clears the volatile flag and waits up to three seconds.
 * ReStartSimulation creates a new thread only when the old one has ended. On each pass the thread
 * measures the milliseconds elapsed since the last pass, drains that many samples plus one, and
 * uses only the last one. It converts that sample from thousandths to doubles and updates robot 0,
 * and robot 1 when ControllerType is 2.
 */
using System;
using System.Threading;

namespace IXASimulator
{
    class SimulationEngine
    {
        private const int JoinTime = 3000;
		/// <summary>
		/// Caps the milliseconds handled per pass; larger gaps are clamped to 19999, giving at most
		/// 20000 reads.
		/// </summary>
		private const int MaxDataSize = 20000;
        /// <summary>
        /// Samples whose simTime is at or below this are read but not drawn.
        /// </summary>
        private const int DataAbandanCount = 80;
        /// <summary>
        /// Volatile so that the loop on the engine thread sees the value cleared from another
        /// thread by StopSimulation.
        /// </summary>
        private volatile bool m_excute ;
        private Thread engineThread;

        private int m_StartTickCount = 0;
        private int m_CurrentTickCount = 0;
        private int m_CycleTime = 0;
        private int m_OldCycleTime = 0;

        private ProjectClass m_prjClass;
        private RobotDataClass m_robotDtaClass;
        /// <summary>
        /// Tool offsets of the last drawn sample, so SetToolOffset is sent only when a value
        /// changes.
        /// </summary>
        private int[] m_previousToolOffsert;
        private ExternalInterfaceClass m_extInterface;

        public SimulationEngine(ProjectClass prjClass, ExternalInterfaceClass extClass, RobotDataClass robotDataClass)
        {
            m_prjClass = prjClass;
            m_extInterface = extClass;
            m_robotDtaClass = robotDataClass;

            // Masking with Int32.MaxValue keeps the tick count non-negative after
            // Environment.TickCount wraps to negative values.
            m_StartTickCount = Environment.TickCount & Int32.MaxValue;
            engineThread = new Thread(this.Run);
            engineThread.Name = "EngineThread";
            m_excute = true;
            engineThread.Priority = System.Threading.ThreadPriority.AboveNormal;
            engineThread.Start();
        }

        ~SimulationEngine()
        {
            m_excute = false;
        }

		public void StopSimulation()
		{
			if(engineThread.IsAlive)
			{
            	m_excute = false;
            	// Join can time out after JoinTime with the thread still running; its result is
            	// not checked.
            	engineThread.Join(JoinTime);
			}
		}
		
		public void ReStartSimulation()
		{
			// Only a finished thread is replaced; a new Thread object is created because a Thread
			// can't be started twice.
			if(!engineThread.IsAlive)
			{
        	    m_excute = true;
            	m_StartTickCount = Environment.TickCount & Int32.MaxValue;
	            engineThread = new Thread(this.Run);
	            engineThread.Name = "EngineThread";
	            m_excute = true;
	            engineThread.Priority = System.Threading.ThreadPriority.AboveNormal;
	            engineThread.Start();
			}
		}
		
        private void Run()
        {
            // Animation starts on the engine thread before the loop and ends at the bottom of Run,
            // once the flag is cleared.
            m_extInterface.StartAnimation();
            double[] ANIM_VALUE  = new double[8];
            int[] JointValue = new int[8];
            int[] ToolOffsetValue = new int[8];
            m_previousToolOffsert = new int[8];

            m_StartTickCount = Environment.TickCount & Int32.MaxValue;

            XSELRASimulator.VrcInterfaceClass.StartVRCTimer();

            while (m_excute)
            {
                this.UpdateCycleTime();

                if (m_CycleTime > 0)
                {
                    int simTime;
                    // Milliseconds since the previous pass; for example, m_CycleTime 1500 after
                    // 1497 gives 3, so up to 4 reads follow.
                    int cycleTime = m_CycleTime - m_OldCycleTime;
                    m_OldCycleTime = m_CycleTime;
                    if (cycleTime != 0)
                    {
						if(cycleTime > MaxDataSize)
						{
							cycleTime = MaxDataSize -1;
						}
						
						// Checks the flag again so that no samples are read after a stop has been
						// requested.
						if(m_excute)
						{
						int retVal;
						bool isSuccess = false;
	                        simTime = 0;
	                        // Each successful read overwrites simTime and the out arrays, so only
	                        // the last sample is used; a nonzero return ends the draining early.
	                        for (int i = 0; i <= cycleTime; i++)
							{
	                            retVal = XSELRASimulator.VrcInterfaceClass.GetAnimationData(out simTime, out JointValue, out ToolOffsetValue);
	                            if (retVal != 0)
								{
	                                break;
								}

	                            isSuccess = true;
							}
						
	                        if (isSuccess && simTime > DataAbandanCount)
							{
	                            //  Drive the animation engine.
	
	                            for (int m = 0; m < 8; m++)
								{
	                                    // Raw values are in thousandths, so 90000 becomes 90.0.
	                                    ANIM_VALUE[m] = (double)JointValue[m] / 1000;
								}
	                            if (m_robotDtaClass.GetAxisOfNumber(m_prjClass.RobotModel1) == 1)
								{
	                                // For a model with GetAxisOfNumber equal to 1, axis 4 becomes
	                                // -(axis1 + axis2); for example 30000 and 45000 give -75000,
	                                // or -75.0.
	                                JointValue[3] = -90000 - (JointValue[0] + JointValue[1] - 90000);
	                                ANIM_VALUE[3] = (double)JointValue[3] / 1000;
								}
	                            if ((m_prjClass.ControllerType == 2) && m_robotDtaClass.GetAxisOfNumber(m_prjClass.RobotModel2) == 1)
								{
	                                JointValue[7] = -90000 - (JointValue[4] + JointValue[5] - 90000);
	                                ANIM_VALUE[7] = (double)JointValue[7] / 1000;
	                            }
	                            // Stores the integer thousandths on every drawn sample, whatever
	                            // the controller type: slots 0-3 for robot 1 and slots 4-7 for
	                            // robot 2.
	                            for (int m = 0; m < 4; m++)
								{
	                                m_prjClass.RobotInitialPosition1[m] = JointValue[m];
	                                m_prjClass.RobotInitialPosition2[m] = JointValue[m + 4];
								}
	                            for (int m = 0; m < 4; m++)
								{
	                                if (m_previousToolOffsert[m] != ToolOffsetValue[m])
									{
	                                    // Any change in slots 0-3 sends all four values once, with
	                                    // Z negated; for example 5000 becomes -5.0.
	                                    m_extInterface.SetToolOffset(0, (double)ToolOffsetValue[0] / 1000, (double)ToolOffsetValue[1] / 1000, (double)ToolOffsetValue[2] * (-1) / 1000, (double)ToolOffsetValue[3] / 1000);
	                                    break;
	                                }
	                            }
	                            // When the model has a second-slide Z offset (not -1), slot 4
	                            // temporarily becomes Z minus that offset, clamped at 0. For
	                            // example, 120.0 with offset 50 gives 70.0, and 30.0 gives 0. It
	                            // is restored afterwards because robot 1's update reads slot 4.
	                            if (m_robotDtaClass.GetAmountOfAxisZOffsetAt2ndSlide(m_prjClass.RobotModel1) != -1)
								{
	                                double BackupZCoordinate = ANIM_VALUE[4];
	                                ANIM_VALUE[4] = ANIM_VALUE[2] - m_robotDtaClass.GetAmountOfAxisZOffsetAt2ndSlide(m_prjClass.RobotModel1);
	                                if (ANIM_VALUE[4] < 0)
									{
	                                    ANIM_VALUE[4] = 0;
	                                }
	                                // Sends five axes from the eight-element array.
	                                m_extInterface.UpdateStructureJoint(0, (uint)simTime, 5, ANIM_VALUE);
	                                ANIM_VALUE[4] = BackupZCoordinate;
								}
								else
								{
	                                m_extInterface.UpdateStructureJoint(0, (uint)simTime, ANIM_VALUE[0], ANIM_VALUE[1], ANIM_VALUE[2], ANIM_VALUE[3]);
								}
	
	                            if (m_prjClass.ControllerType == 2)
								{
	                                for (int m = 4; m < 8; m++)
									{
	                                    if (m_previousToolOffsert[m] != ToolOffsetValue[m])
										{
	                                        m_extInterface.SetToolOffset(1, (double)ToolOffsetValue[4] / 1000, (double)ToolOffsetValue[5] / 1000, (double)ToolOffsetValue[6] * (-1) / 1000, (double)ToolOffsetValue[7] / 1000);
	                                        break;
	                                    }
	                                }
	                                m_extInterface.UpdateStructureJoint(1, (uint)simTime, ANIM_VALUE[4], ANIM_VALUE[5], ANIM_VALUE[6], ANIM_VALUE[7]);
	                            }
								
	                            // Copied only after both robots are checked, so the comparisons
	                            // above see the previous drawn sample.
	                            for (int m = 0; m < 8; m++)
								{
	                                m_previousToolOffsert[m] = ToolOffsetValue[m];
								}
	                        }
						}
						// Yields the rest of the time slice without a fixed delay after a pass
						// that had elapsed time.
						Thread.Sleep(0);
                    }
                    else
                    {
                        // Sleeps 1 ms when no time has elapsed since the previous pass.
                        Thread.Sleep(1);
                    }
                }
            }

            m_extInterface.EndAnimation();

        }

        private void UpdateCycleTime()
        {
            this.m_CurrentTickCount = Environment.TickCount & Int32.MaxValue;
            // The mask keeps the elapsed time correct across a wrap: start 2147483000 and masked
            // current 352 give 1000 ms.
            this.m_CycleTime = (this.m_CurrentTickCount - this.m_StartTickCount) & Int32.MaxValue;
        }

    }

}
