using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NamedPipeClient;
using SelCommon.Models;
using SelCommon.Constants;
using System.IO;
using FENROREX.TransferValueToName;
using System.Collections.ObjectModel;
using Fenrorex.Sel.SelFunctionBlock;
using System.Security.Cryptography;
using System.Globalization;
using Microsoft.VisualBasic;

namespace SelCommand
{
    /// <summary>
    /// Class for performing communication processing with ASSIST.
    /// </summary>
    public class SelCommand : MessageBase
    {
        /// <summary>
        /// Send command priority
        /// </summary>
        private static readonly Dictionary<CommandType, Priority> CommandPriority = new Dictionary<CommandType, Priority>
        {
            { CommandType.SymbolChgControllerCommand, Priority.CommandLevelMid },
            { CommandType.SymbolChgAxisGroupCommand, Priority.CommandLevelMid },
            { CommandType.SymbolChgAxisGroupPatternCommand, Priority.CommandLevelMid },
            { CommandType.SymbolDspControllerCommand, Priority.CommandLevelMid },
            { CommandType.SymbolDspAxisGroupCommand, Priority.CommandLevelMid },
            { CommandType.SymbolDspAxisGroupPatternCommand, Priority.CommandLevelMid },
            { CommandType.SymbolDelControllerCommand, Priority.CommandLevelMid },
            { CommandType.SymbolDelAxisGroupPatternCommand, Priority.CommandLevelMid },
            { CommandType.SymbolRestCommand, Priority.CommandLevelMid },
            { CommandType.ParaChgAxisGroupCommand, Priority.CommandLevelMid },
            { CommandType.ParaDspAxisGroupCommand, Priority.CommandLevelMid },
            { CommandType.ParaDspMaintenanceCommand, Priority.CommandLevelMid },
            { CommandType.FromWrtCommand, Priority.CommandLevelMid },
            { CommandType.MemClrPositionCommand, Priority.CommandLevelMid },
            { CommandType.ControllerRsetCommand, Priority.CommandLevelMid },
            { CommandType.ControllerErstCommand, Priority.CommandLevelMid },
            { CommandType.PcWindowOpenCommand, Priority.CommandLevelMid },

            { CommandType.SystemImscCommand, Priority.CommandLevelMid },
            { CommandType.SystemIslcCommand, Priority.CommandLevelMid },
            { CommandType.SystemIactCommand, Priority.CommandLevelMid },
            { CommandType.SystemIbcmCommand, Priority.CommandLevelMid },
            { CommandType.ControllerCnctCommand, Priority.CommandLevelMid },

            // SEL Program
            { CommandType.ProgramChgCommand, Priority.CommandLevelMid },
            { CommandType.ProgramDelCommand, Priority.CommandLevelMid },
            { CommandType.SymbolChgProgramCommand, Priority.CommandLevelMid },
            { CommandType.SymbolDspProgramCommand, Priority.CommandLevelMid },
            { CommandType.SymbolDelProgramCommand, Priority.CommandLevelMid },
            { CommandType.ParaDspIoCommand, Priority.CommandLevelMid },
            { CommandType.ParaDspAxisGroupParaCommand, Priority.CommandLevelMid },
            { CommandType.ParaDspAxisCommand, Priority.CommandLevelMid },
            { CommandType.ParaDspActuator, Priority.CommandLevelMid },
            { CommandType.ProgramCompare, Priority.CommandLevelMid },
            { CommandType.SymbolDspVariableCommand, Priority.CommandLevelMid },
        };

        // Command string
        private static readonly int MaxCommandLength = 4096;
        /// <summary>
        /// Command keywords begin each request. Their arguments follow, separated by SendDelimiter.
        /// </summary>
        private static readonly string ControllerCnctCommand = "CONTROLLER CNCT";
        private static readonly string ProgramChangeCommand = "PRG CHG";
        private static readonly string ProgramCompareCommand = "PRG COMP";
        private static readonly string SymbolChangeCommand = "SYMBOL CHG";
        private static readonly string SymbolDisplayCommand = "SYMBOL DSP";
        private static readonly string SymbolDeleteCommand = "SYMBOL DEL";
        private static readonly string ParameterDisplayCommand = "PARA DSP";
        /// <summary>
        /// Public const values are compiled into any assembly that reads them, so changing one
        /// needs those assemblies rebuilt too.
        /// </summary>
        public const string SymbolRestCommand = "SYMBOL REST";
        public const string FromWrtCommand = "FROM WRT";
        public const string MemClrCommand = "MEM CLR";
        public const string ControllerRsetCommand = "CONTROLLER RSET";
        public const string ControllerErstCommand = "CONTROLLER ERST";
        public const string PcWindowOpenCommand = "PC OPEN";
        public const string SystemImscCommand = "SYSTEM IMSC";
        public const string SystemIslcCommand = "SYSTEM ISLC";
        public const string SystemIactCommand = "SYSTEM IACT";
        public const string SystemIbcmCommand = "SYSTEM IBCM";
        public const string ParameterChangeCommand = "PARA CHG";

        // Response string
        private static readonly string OKResponse = "OK";
        /// <summary>
        /// This prefix is six characters long. GetErrorResponseData depends on that when it cuts
        /// the error code out with Substring(6, ...).
        /// </summary>
        private static readonly string ErrorResponse = "ERROR-";
        /// <summary>
        /// CompareProgram counts only this exact reply as a match. Any other reply, an error reply
        /// included, leaves isMatch false and still returns success.
        /// </summary>
        private static readonly string ResultMatch = "1";

        // Delimiter
        private static readonly string SendDelimiter = " ";  // Send
        /// <summary>
        /// Every multi-field reply is split on this character. No quoting is handled, so a field
        /// cannot contain a comma.
        /// </summary>
        private static readonly char ReceiveDelimiter = ',';   // Receive

        // Exception
        private static readonly string UnknownActuatorTypeName = "----";

        /// <summary>
        /// Each row holds two flags chosen by ControllerIndex: index 0 for non-RSEL controllers and
        /// index 1 for RSEL. A parameter number missing from the table makes IsType1ParamAssign
        /// throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Type1ParameterNo, bool[]> Type1ParameterAssign = new Dictionary<Type1ParameterNo, bool[]>()
        {
            { Type1ParameterNo.ParamNoInputSelType,        new bool[] { true, true}},
            { Type1ParameterNo.ParamNoInputPortNo,         new bool[] { true, true}},
            { Type1ParameterNo.ParamNoOutputSelType,       new bool[] { true, true}},
            { Type1ParameterNo.ParamNoOutputPortNo,        new bool[] { true, true}},
            { Type1ParameterNo.ParamNoOutputSelTypeArea2,  new bool[] { true, true}},
            { Type1ParameterNo.ParamNoOutputPortNoArea2,   new bool[] { true, true}},
            { Type1ParameterNo.ParamNoAllocationType,      new bool[] { true, true}},
            { Type1ParameterNo.ParamNoModuleIoType,        new bool[] { true, true}},
            { Type1ParameterNo.ParamNoModule1IoPort,       new bool[] { true, true}},
            { Type1ParameterNo.ParamNoNodeAddress1,        new bool[] { true, true}},
            { Type1ParameterNo.ParamNoModule2IoPort,       new bool[] { true, false}},
            { Type1ParameterNo.ParamNoNodeAddress2,        new bool[] { true, false}},
            { Type1ParameterNo.ParamNoExtIoPort,           new bool[] { true, false}},
            { Type1ParameterNo.ParamNoPioPort,             new bool[] { false, true}},
            { Type1ParameterNo.ParamNoIoOutSetting,        new bool[] { false, true}},
        };

        /// <summary>
        /// Uses the same two-column layout as Type1ParameterAssign. The push torque and overload
        /// warning rows come in pairs so that exactly one of each pair is enabled per column.
        /// </summary>
        private static readonly Dictionary<Type4ParameterNo, bool[]> Type4ParameterAssign = new Dictionary<Type4ParameterNo, bool[]>()
        {
            { Type4ParameterNo.ParamNoVlmx,                 new bool[] { true, true}},
            { Type4ParameterNo.ParamNoAcmx,                 new bool[] { true, true}},
            { Type4ParameterNo.ParamNoPushTorqueLimit,      new bool[] { true, false}},
            { Type4ParameterNo.ParamNoPushTorqueLimitRsel,  new bool[] { false, true}},
            { Type4ParameterNo.ParamNoZone,                 new bool[] { true, true}},
            { Type4ParameterNo.ParamNoOutAxis,              new bool[] { true, false}},
            { Type4ParameterNo.ParamNoOutAxis2,             new bool[] { true, false}},
            { Type4ParameterNo.ParamNoOlWarning,            new bool[] { true, false}},
            { Type4ParameterNo.ParamNoOlWarningRsel,        new bool[] { false, true}},
        };

        /// <summary>
        /// Uses the same two-column layout. Only the PBND initial value has separate non-RSEL and
        /// RSEL rows.
        /// </summary>
        private static readonly Dictionary<Type5ParameterNo, bool[]> Type5ParameterAssign = new Dictionary<Type5ParameterNo, bool[]>()
        {
            { Type5ParameterNo.ParamNoSoftLimit,            new bool[] { true, true}},
            { Type5ParameterNo.ParamNoAvdMax,               new bool[] { true, true}},
            { Type5ParameterNo.ParamNoAvdInitial,           new bool[] { true, true}},
            { Type5ParameterNo.ParamNoPushTorqueLimitMax,   new bool[] { true, true}},
            { Type5ParameterNo.ParamNoPbndInitial,          new bool[] { true, false}},
            { Type5ParameterNo.ParamNoPbndInitialRsel,      new bool[] { false, true}},
        };

        /// <summary>
        /// Upper bound of every groupNo check in the axis-group getters; groups are numbered from
        /// 1.
        /// </summary>
        public int MaxGroupNum { get; } = (int)StaticConstants.ControllerData.MaxQuantityAxisGroup;
        /// <summary>
        /// FatalTimeOutLong is in seconds and is converted to milliseconds, e.g. 30 gives 30000.
        /// Only FROM WRT and PRG CHG pass this longer timeout.
        /// </summary>
        public int FatalErrTimeoutLongInterval = StartupData.FatalTimeOutLong * 1000;

        /// <summary>
        /// IAMOTION is tested first, so it gets column 0 even if IsRSEL were also true. Only RSEL
        /// gets column 1.
        /// </summary>
        private int ControllerIndex = StartupData.IsIAMOTION() ? 0 : StartupData.IsRSEL() ? 1 : 0;

        // Logger
        private readonly log4net.ILog _log = Common.Logger.GetLogger();

        /// <summary>
        /// Static, so every instance sees the value set by the last two-argument constructor call
        /// that had a non-null pipe name. Until then it is 0, and GetProgramSymbol sends no request
        /// and returns an empty array.
        /// </summary>
        private static int MaxProgramSymbolNum;

        /// <summary>
        /// Default constructor
        /// </summary>
        public SelCommand()
        {
        }

        /// <summary>
        /// Set Pipe name and FatalTimeout
        /// </summary>
        /// <param name="pipeName"></param>
        /// <param name="fatalTimeout">Fatal error timeout(s)</param>
        public SelCommand(string pipeName, int fatalTimeout)
        {
            // A null pipe name leaves the pipe settings and MaxProgramSymbolNum unchanged. The log
            // line below still runs.
            if (pipeName != null)
            {
                this.pipeControl.PipeName = pipeName;
                // The argument is in seconds and the pipe expects milliseconds, e.g. 10 becomes
                // 10000.
                this.pipeControl.FatalErrTimeout = fatalTimeout * 1000;
                MaxProgramSymbolNum = StaticConstants.ProgramCount;
            }
            _log.Info($"PipeName={pipeName} FatalErrTimeout={fatalTimeout * 1000}");
        }

        /// <summary>
        /// (Change of definition) Abstract method in MessageBase override
        /// </summary>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public override bool Initialize()
        {
            return base.Initialize();
        }

        /// <summary>
        /// (Change of definition) Abstract method in MessageBase override
        /// </summary>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public override bool Termination()
        {
            return base.Termination();
        }

        /// <summary>
        ///  Gets axis group data.
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetAxisGroupData(int groupNo, out AxisGroupData axisGroupData, out ErrorData errData)
        {
            // A failed call returns this empty object. A successful call for an undefined group
            // returns null instead.
            axisGroupData = new AxisGroupData();
            errData = null;

            // Group numbers are 1-based; 0 is rejected here even though GetParameterData accepts
            // it.
            if ((groupNo < 1) || (groupNo > MaxGroupNum))
            {
                errData = new ErrorData(CommandType.ParaDspAxisGroupParaCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            // Non-RSEL controllers return nine words: eight axis words plus a ninth that tells
            // whether the group exists. RSEL controllers return only the eight axis words.
            int maxParamsValue = 9;
            if(StartupData.IsRSEL())
            {
                maxParamsValue = 8;
            }
            // Gets axis group parameter related to Axis group data.
            Collection<uint> paramList;
            bool ret = GetParameterData(
                CommandType.ParaDspAxisGroupParaCommand,
                ParameterType.ParamTypeAxisGroup, 
                groupNo, 
                0, 
                1, 
                maxParamsValue, 
                out paramList, 
                out errData);
            
            if(ret)
            {
                // RSEL: no axis group data if all received parameters are zero
                if(StartupData.IsRSEL() && !paramList.Any(param => param != 0))
                {
                    // Returns true with null data, so callers must check for null as well as the
                    // return value.
                    axisGroupData = null;
                    return ret;
                }
                // Others: no axis group data if the ninth parameter is zero
                else if(!StartupData.IsRSEL() && paramList[8] == 0)
                {
                    axisGroupData = null;
                    return ret;
                }

                // Only the eight axis words are decoded; the ninth word is used only for the
                // existence test above.
                for (int axisIdx = 0; axisIdx < 8; axisIdx++)
                {
                    // Example: the word 0x00030201 gives assignment 1, unit 2, axis 3. Bits 4-7
                    // and 24-31 are ignored.
                    uint actuatorAssignment = paramList[axisIdx] & 0x0F;        // Actuator assignment
                    uint unitNumber         = (paramList[axisIdx] & 0xFF00) >> 8;   // Unit number
                    uint axisNumber         = (paramList[axisIdx] & 0xFF0000) >> 16;    // Axis number

                    // Only assignments 1 and 2 mark the axis as present. The unit and axis numbers
                    // below are stored for all eight slots, absent ones included.
                    if ((actuatorAssignment == 0x01) || (actuatorAssignment == 0x02))
                    {
                        axisGroupData.AxisPattern[axisIdx] = true;
                    }

                    axisGroupData.SlaveUnit[axisIdx] = (int)unitNumber;
                    axisGroupData.UnitAxis[axisIdx]  = (int)axisNumber;
                }
            }
            return ret;
        }

        /// <summary>
        /// Gets VLMX value.
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetVlmxValue(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData)
        {
            errData = null;

            // Null data is rejected because the loop writes into its arrays.
            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            // Axes without the pattern flag are skipped and keep their previous values. Each
            // present axis costs one request.
            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                // axisIdx is sent as is, so axes are 0-based on the wire while groups are 1-based.
                bool ret = GetParameterData(
                    CommandType.ParaDspAxisCommand,
                    ParameterType.ParamTypeAxis, 
                    groupNo, 
                    axisIdx, 
                    (int)Type4ParameterNo.ParamNoVlmx, 
                    1, 
                    out paramList, 
                    out errData);
                
                // The first failed axis ends the call. Axes read before it already hold their new
                // values.
                if (ret != true)
                {
                    return false;
                }
                axisGroupData.VlmxValue[axisIdx] = paramList[0];
            }
            return true;
        }

        /// <summary>
        /// Gets ACMX value.
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetAcmxValue(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData)
        {
            errData = null;

            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                // Eight values are read per axis, as four max/min pairs.
                bool ret = GetParameterData(
                    CommandType.ParaDspAxisCommand,
                    ParameterType.ParamTypeAxis, 
                    groupNo, 
                    axisIdx, 
                    (int)Type4ParameterNo.ParamNoAcmx, 
                    8, 
                    out paramList, 
                    out errData);

                if (ret != true)
                {
                    return false;
                }

                // Even indices are maxima and odd indices are minima: [0] max1, [1] min1, through
                // [6] max4, [7] min4.
                axisGroupData.AcmxMaxValue1[axisIdx] = paramList[0];
                axisGroupData.AcmxMaxValue2[axisIdx] = paramList[2];
                axisGroupData.AcmxMaxValue3[axisIdx] = paramList[4];
                axisGroupData.AcmxMaxValue4[axisIdx] = paramList[6];
                axisGroupData.AcmxMinValue1[axisIdx] = paramList[1];
                axisGroupData.AcmxMinValue2[axisIdx] = paramList[3];
                axisGroupData.AcmxMinValue3[axisIdx] = paramList[5];
                axisGroupData.AcmxMinValue4[axisIdx] = paramList[7];
            }
            return true;
        }

        /// <summary>
        /// Gets push torque limit.
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <param name="paramNo">Parameter number</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetPushTorqueLimit(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData, Type4ParameterNo paramNo)
        {
            errData = null;

            // The caller picks the RSEL or non-RSEL parameter number through paramNo; this method
            // does not check which one fits the controller.
            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                bool ret = GetParameterData(
                    CommandType.ParaDspAxisCommand,
                    ParameterType.ParamTypeAxis, 
                    groupNo, axisIdx, 
                    (int)paramNo, 
                    1, 
                    out paramList, 
                    out errData);
                
                if (ret != true)
                {
                    return false;
                }
                axisGroupData.PushTorqueLimit[axisIdx] = paramList[0];
            }
            return true;
        }
        
        /// <summary>
        /// Gets Zone value.
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetZoneValue(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData)
        {
            errData = null;

            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                // Twelve values are read per axis, as four zones of three values each.
                bool ret = GetParameterData(
                    CommandType.ParaDspAxisCommand,
                    ParameterType.ParamTypeAxis, 
                    groupNo, axisIdx, 
                    (int)Type4ParameterNo.ParamNoZone, 
                    12, 
                    out paramList, 
                    out errData);
                
                if (ret != true)
                {
                    return false;
                }

                // Each zone is a max, min, out triple: zone n uses indices 3(n-1), 3(n-1)+1 and
                // 3(n-1)+2.
                axisGroupData.ZoneMax1[axisIdx] = paramList[0];
                axisGroupData.ZoneMin1[axisIdx] = paramList[1];
                axisGroupData.ZoneOut1[axisIdx] = paramList[2];
                axisGroupData.ZoneMax2[axisIdx] = paramList[3];
                axisGroupData.ZoneMin2[axisIdx] = paramList[4];
                axisGroupData.ZoneOut2[axisIdx] = paramList[5];
                axisGroupData.ZoneMax3[axisIdx] = paramList[6];
                axisGroupData.ZoneMin3[axisIdx] = paramList[7];
                axisGroupData.ZoneOut3[axisIdx] = paramList[8];
                axisGroupData.ZoneMax4[axisIdx] = paramList[9];
                axisGroupData.ZoneMin4[axisIdx] = paramList[10];
                axisGroupData.ZoneOut4[axisIdx] = paramList[11];
            }
            return true;
        }
        
        /// <summary>
        ///  Gets output port outdt
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetOutPortOutdt(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData)
        {
            errData = null;

            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            // Both lists get one entry for every one of the eight slots, so the list index equals
            // the axis number. The lists are appended to and never cleared, so they must be empty
            // on entry.
            for (int axisNo = 0; axisNo < 8; axisNo++)
            {
                axisGroupData.OutPortOutdt.Add(new Collection<int>());
                axisGroupData.OutPortOutdtArea2.Add(new Collection<int>());

                if (axisGroupData.AxisPattern[axisNo] != true)
                {
                    // -1 as the only element marks an absent axis in both port lists.
                    axisGroupData.OutPortOutdt[axisNo].Add(-1);
                    axisGroupData.OutPortOutdtArea2[axisNo].Add(-1);
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                bool ret = GetParameterData(
                    CommandType.ParaDspAxisCommand,
                    ParameterType.ParamTypeAxis, 
                    groupNo, axisNo, 
                    (int)Type4ParameterNo.ParamNoOutAxis, 
                    2, 
                    out paramList, 
                    out errData);
                
                // If this request fails the method returns at once, leaving this axis and later
                // ones without entries.
                if (ret != true)
                {
                    return false;
                }
                // The first value is the start port and the second is the count in units of eight
                // ports. Example: start 300 and count 2 give ports 300 to 315.
                int startNo = paramList[0];
                int maxCnt  = paramList[1] * 8;
                
                for (int port = 0; port < maxCnt; port++)
                {
                    int outPortNo = startNo++;
                    axisGroupData.OutPortOutdt[axisNo].Add(outPortNo);
                }

                // The area 2 range is read the same way. If it fails, area 1 of this axis has
                // already been filled.
                ret = GetParameterData(
                    CommandType.ParaDspAxisCommand,
                    ParameterType.ParamTypeAxis, 
                    groupNo, axisNo, 
                    (int)Type4ParameterNo.ParamNoOutAxis2, 
                    2, 
                    out paramList, 
                    out errData);
                
                if (ret != true)
                {
                    return false;
                }
                int startNoArea2 = paramList[0];
                // Example: a count of 0 leaves the area 2 list of this axis empty, which differs
                // from the -1 entry of an absent axis.
                int maxCntArea2  = paramList[1] * 8;
                
                for (int port = 0; port < maxCntArea2; port++)
                {
                    int outPortNo = startNoArea2++;
                    axisGroupData.OutPortOutdtArea2[axisNo].Add(outPortNo);
                }
            }
            return true;
        }
        
        /// <summary>
        /// Gets overload warning value.
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <param name="paramNo">Parameter number/param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetOverLoadWarning(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData, Type4ParameterNo paramNo)
        {
            errData = null;

            // As in GetPushTorqueLimit, the caller chooses the RSEL or non-RSEL parameter number.
            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                bool ret = GetParameterData(
                    CommandType.ParaDspAxisCommand,
                    ParameterType.ParamTypeAxis, 
                    groupNo, axisIdx, 
                    (int)paramNo, 
                    1, 
                    out paramList, 
                    out errData);
                
                if (ret != true)
                {
                    return false;
                }
                axisGroupData.OverLoadWrn[axisIdx] = paramList[0];
            }
            return true;
        }
        
        /// <summary>
        /// Gets soft limit.
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetSoftLimit(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData)
        {
            errData = null;

            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                // Soft limits are actuator parameters, so the actuator command and parameter type
                // are used, not the axis ones.
                bool ret = GetParameterData(
                    CommandType.ParaDspActuator,
                    ParameterType.ParamTypeActuator, 
                    groupNo, 
                    axisIdx, 
                    (int)Type5ParameterNo.ParamNoSoftLimit, 
                    2, 
                    out paramList, 
                    out errData);
                
                if (ret != true)
                {
                    return false;
                }
                // [0] is the maximum and [1] the minimum.
                axisGroupData.SoftLimitMax[axisIdx] = paramList[0];
                axisGroupData.SoftLimitMin[axisIdx] = paramList[1];
            }
            return true;
        }
        
        /// <summary>
        /// Gets AVD maximum value.
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetAvdMaxValue(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData)
        {
            errData = null;

            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                // Three values per axis: velocity, acceleration and deceleration, in that order.
                bool ret = GetParameterData(
                    CommandType.ParaDspActuator,
                    ParameterType.ParamTypeActuator, 
                    groupNo, 
                    axisIdx, 
                    (int)Type5ParameterNo.ParamNoAvdMax, 
                    3, 
                    out paramList, 
                    out errData);
                
                if (ret != true)
                {
                    return false;
                }
                axisGroupData.AvdMaxVelocity[axisIdx]      = paramList[0];
                axisGroupData.AvdMaxAcceleration[axisIdx]  = paramList[1];
                axisGroupData.AvdMaxDeceleration[axisIdx]  = paramList[2];
            }
            return true;
        }
        
        /// <summary>
        /// Gets AVD initial value. 
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetAvdInitialValue(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData)
        {
            errData = null;

            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                // Only two values are read per axis: [0] velocity and [1] acceleration.
                bool ret = GetParameterData(
                    CommandType.ParaDspActuator,
                    ParameterType.ParamTypeActuator, 
                    groupNo, 
                    axisIdx, 
                    (int)Type5ParameterNo.ParamNoAvdInitial, 
                    2, 
                    out paramList, 
                    out errData);
                
                if (ret != true)
                {
                    return false;
                }
                axisGroupData.AvdInitVelocity[axisIdx]      = paramList[0];
                axisGroupData.AvdInitAcceleration[axisIdx]  = paramList[1];
                axisGroupData.AvdInitDeceleration[axisIdx]  = paramList[1];
            }
            return true;
        }
        
        /// <summary>
        /// Gets push torque limit maximum value
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetPushTorqueLimitMax(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData)
        {
            errData = null;

            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                bool ret = GetParameterData(
                    CommandType.ParaDspActuator,
                    ParameterType.ParamTypeActuator, 
                    groupNo, 
                    axisIdx, 
                    (int)Type5ParameterNo.ParamNoPushTorqueLimitMax, 
                    1, 
                    out paramList, 
                    out errData);
                
                if (ret != true)
                {
                    return false;
                }
                axisGroupData.PushTorqueLimitMax[axisIdx] = paramList[0];
            }
            return true;
        }
        
        /// <summary>
        /// Gets PBNDinitial value.
        /// </summary>
        /// <param name="groupNo">Axis group number (1 to 32)</param>
        /// <param name="axisGroupData">Information about one axis group</param>
        /// <param name="errData">Error information</param>
        /// <param name="paramNo">Parameter number</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetPbndInitialValue(int groupNo, ref AxisGroupData axisGroupData, out ErrorData errData, Type5ParameterNo paramNo)
        {
            errData = null;

            if ((groupNo < 1) || (groupNo > MaxGroupNum) || (axisGroupData == null))
            {
                errData = new ErrorData(CommandType.ParaDspAxisCommand, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo}");
                return false;
            }

            for (int axisIdx = 0; axisIdx < 8; axisIdx++)
            {
                if (axisGroupData.AxisPattern[axisIdx] != true)
                {
                    continue;
                }

                // Gets axis parameter.
                Collection<int> paramList;
                // paramNo picks the RSEL or non-RSEL PBND number and comes from the caller.
                bool ret = GetParameterData(
                    CommandType.ParaDspActuator,
                    ParameterType.ParamTypeActuator, 
                    groupNo, axisIdx, 
                    (int)paramNo, 
                    1, 
                    out paramList, 
                    out errData);
                
                if (ret != true)
                {
                    return false;
                }
                axisGroupData.PbndInitialValue[axisIdx] = paramList[0];
            }
            return true;
        }
        
        /// <summary>
        /// Gets the REST value of the program symbol.
        /// </summary>
        /// <param name="symbolRest">The REST value of the program symbol</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetSymbolRest(out int symbolRest, out ErrorData errData)
        {
            bool ret = true;
            errData = null;

            CommandType commandType = CommandType.SymbolRestCommand;
            symbolRest = 0;
            
            // Sets send string
            string sendString = SymbolRestCommand;
            
            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            // One request and one reply, with no paging.
            if (pipeControl.SendAndReceiveData("1", sendString, this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
            {
                // The reply must be exactly four decimal digits, e.g. "0123" gives 123. Anything
                // else goes through error reply parsing.
                if (IsValidSymbolRest(receiveString))
                {
                    // Cannot throw, because IsValidSymbolRest has already allowed only four ASCII
                    // digits.
                    symbolRest = int.Parse(receiveString);
                    _log.Debug($"GetSymbolRest: {symbolRest}");
                }
                else
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
            }
            
            return ret;
        }
        
        /// <summary>
        /// Check the validity of symbol REST value
        /// </summary>
        /// <param name="symbolRest">The REST value of the program symbol</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        private bool IsValidSymbolRest(string symbolRest)
        {
            bool ret = true;

            // Only four characters, each '0' to '9', pass. Signs, spaces and non-ASCII digits
            // fail.
            if (symbolRest.Length != 4)
            {
                return false;
            }

            for (int i = 0; i < 4; i++)
            {
                if (symbolRest[i] < '0' || symbolRest[i] > '9')
                {
                    ret = false;
                    break;
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Performs Flash ROM write processing.
        /// </summary>
        /// <param name="program">Whether or not to write program data </param>
        /// <param name="symbol">Whether or not to write symbol data</param>
        /// <param name="position">Whether or not to write position data</param>
        /// <param name="parameter">Whether or not to write parameter data</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool FlashRomWrite(bool program, bool symbol, bool position, bool parameter, out ErrorData errData)
        {
            _log.Debug($"FlashRomWrite: program={program} symbol={symbol} position={position} parameter={parameter}");

            bool ret = true;
            errData = null;

            // With no flag set nothing is sent and the call reports success with null errData.
            if ((program == false)
                && (symbol == false)
                && (position == false)
                && (parameter == false))
            {
                // Nop
                return ret;
            }
            
            // Sets command type
            CommandType commandType = CommandType.FromWrtCommand;

            // Sets DataType
            int dataType = 0;
            // Bit flags: program 1, symbol 2, position 4, parameter 8. Example: program and symbol
            // give 0x3, sent as "FROM WRT 3".
            if (program == true)
            {
                dataType |= 0x0001;
            }
            if (symbol == true)
            {
                dataType |= 0x0002;
            }
            if (position == true)
            {
                dataType |= 0x0004;
            }
            if (parameter == true)
            {
                dataType |= 0x0008;
            }
            
            // Sets send string
            StringBuilder sendStrings = new StringBuilder(MaxCommandLength);
            sendStrings.Append(FromWrtCommand).Append(SendDelimiter);
            // One hex digit is enough because the flags add up to at most 0xF.
            sendStrings.Append(string.Format("{0:X1}", dataType));

            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;

            // Uses the long timeout in place of the pipe's default.
            if (pipeControl.SendAndReceiveData("1", sendStrings.ToString(), this.GetPriority(commandType), this.FatalErrTimeoutLongInterval, out receiveString, out isFatal, out isCancel))
            {
                // Only an exact "OK" counts as success. Any other text is parsed as an error
                // reply.
                if (receiveString != OKResponse)
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
            }

            return ret;
        }

        /// <summary>
        /// Performs the controller error reset process.
        /// </summary>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool ControllerErrorReset(out ErrorData errData)
        {
            bool ret = true;
            errData = null;

            // Sets command type
            CommandType commandType = CommandType.ControllerErstCommand;

            // Sets send string
            string sendString = ControllerErstCommand;

            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            if (pipeControl.SendAndReceiveData("1", sendString, this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
            {
                if (receiveString != OKResponse)
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
            }

            return ret;
        }
        
        /// <summary>
        /// Acquires the target of the target.
        /// </summary>
        /// <param name="slaveImplementation">Target of subcontroller(1: Yes, 0: No)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetSlaveControllerInfo(out string slaveImplementation, out ErrorData errData)
        {
            bool ret = true;
            errData = null;

            // Sets command type
            CommandType commandType = CommandType.SystemIslcCommand;
            slaveImplementation = null;
            
            // Sets send string
            string sendString = SystemIslcCommand;
            
            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            if (pipeControl.SendAndReceiveData("1", sendString, this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
            {
                // Any all-digit string is accepted, and an empty reply also passes and is returned
                // as an empty string.
                if (IsValidSlaveImplementation(receiveString))
                {
                    slaveImplementation = receiveString;
                }
                else
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                }
            }
            else
            {
                ret = false;
                errData= this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
            }
                    
            return ret;
        }
        
        /// <summary>
        /// Checks the validity of the target.
        /// </summary>
        /// <param name="slaveImplementation">Target of subcontroller(1: Yes, 0: No)</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        private bool IsValidSlaveImplementation(string slaveImplementation)
        {
            bool ret = true;
            
            // No length limit; only the characters are checked.
            for (int i = 0; i < slaveImplementation.Length; i++)
            {
                if (slaveImplementation[i] < '0' || slaveImplementation[i] > '9')
                {
                    ret = false;
                    break;
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Performs Slave actuator mounting information acquisition processing.
        /// </summary>
        /// <param name="slaveNo">Slave controller unit number (1 - 99) </param>
        /// <param name="slaveInfo">Slave controller type</param>
        /// <param name="actuatorList">Actuator information list</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetActuatorImplementation(int slaveNo, out SlaveControllerData slaveInfo, out List<ActuatorData> actuatorList, out ErrorData errData)
        {
            bool ret = true;
            errData = null;

            // Sets command type
            CommandType commandType = CommandType.SystemIactCommand;
            slaveInfo = new SlaveControllerData(slaveNo);
            actuatorList = new List<ActuatorData>();
            
            // RangeCheck
            if (slaveNo < 1 || slaveNo > 99)
            {
                errData = new ErrorData(commandType, ErrorType.ParameterError);
                return false;
            }

            // Sets send string
            StringBuilder sendString = new StringBuilder(MaxCommandLength);
            sendString.Append(SystemIactCommand).Append(SendDelimiter);
            // D2 pads with zeros, e.g. 5 becomes "05".
            sendString.Append(string.Format("{0:D2}", slaveNo));
            
            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            if (pipeControl.SendAndReceiveData("1", sendString.ToString(), this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
            {
                string[] receiveStrings = receiveString.Split(ReceiveDelimiter);
                // Seven fields are needed: controller code, axis mask, and the five fields of one
                // axis.
                if (receiveStrings.Length >= 7)
                {
                    try
                    {
                        int index = 0;
                        // SubControllerType: Divide the lower ControllerCode type 4 by 4 to be compatible with controller types (5 digits or more).
                        // Currently, they are only at the SCON level.
                        string ctrlCode = receiveStrings[index++];
                        // Codes of five or more digits lose their last four, e.g. "1A2B0001"
                        // becomes "1A2B". Shorter codes are parsed whole.
                        if (ctrlCode.Length >= 5)
                        {
                            ctrlCode = ctrlCode.Substring(0, ctrlCode.Length - 4);
                        }
                        // Parsed as hex. A value above FFFF fails and is reported as WrongData.
                        if (ushort.TryParse(ctrlCode, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ushort controllerCode))
                        {
                            slaveInfo.ControllerCode = controllerCode;
                            // A missing code table shows up as FileNotFoundException, which the
                            // first catch below reports as FileNotFound.
                            slaveInfo.ControllerType = TransferCodeToControllerName.GetControllerName((ushort)slaveInfo.ControllerCode);
                            this._log.DebugFormat("SlaveControllerType: {0} ({1:X4}h)", slaveInfo.ControllerType, slaveInfo.ControllerCode);

                            // Hex mask where bit n means slave axis n is present, e.g. "05" means
                            // axes 0 and 2. Text that will not parse throws and becomes WrongData.
                            uint axisConnect = uint.Parse(receiveStrings[index++], System.Globalization.NumberStyles.AllowHexSpecifier);
                            for (int axisNo = 0; axisNo < 8; axisNo++)
                            {
                                // A flagged axis whose five fields are not all in the reply is
                                // treated like an absent one.
                                if ((((axisConnect >> axisNo) & 0x01) == 0x01) && (receiveStrings.Length >= (index + 5)))
                                {
                                    ActuatorData actuatorData = new ActuatorData(slaveNo);
                                    {
                                        actuatorData.SlaveAxisNo = axisNo;

                                        string actCode;
                                        ushort std1;
                                        string driverType;
                                        // A failed decode still adds the axis, with an empty type
                                        // name and default std1 and driver type.
                                        if (this.GetActuatorTypeName(receiveStrings, index, out actCode, out std1, out driverType))
                                        {
                                            _log.Debug("actuatorTypeName: " + actCode + " driverType: " + driverType);
                                            actuatorData.ActuatorTypeName = actCode;
                                            actuatorData.std1 = std1;
                                            actuatorData.DriverType = driverType;
                                        }
                                        else
                                        {
                                            actuatorData.ActuatorTypeName = string.Empty;
                                        }
                                        actuatorList.Add(actuatorData);
                                    }
                                }
                                else
                                {
                                    // The list always ends with eight entries, null for absent
                                    // axes, so the index equals the slave axis number.
                                    actuatorList.Add(null);
                                }
                                // Every slot takes five fields whether it is present or not, so
                                // the index moves on in both branches.
                                index += 5;
                            }
                        }
                        else
                        {
                            ret = false;
                            errData = new ErrorData(commandType, ErrorType.WrongData);
                        }
                    }
                    catch (FileNotFoundException fnfe)  // Code management table not found
                    {
                        ret = false;
                        errData = new ErrorData(commandType ,ErrorType.FileNotFound);
                        _log.Error($"{fnfe.Message}");
                    }
                    catch (Exception)
                    {
                        ret = false;
                        errData = new ErrorData(commandType ,ErrorType.WrongData);
                    }
                }
                else
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
            }
            
            return ret;
        }
        
        /// <summary>
        /// Performs Slave actuator mounting information acquisition processing. 
        /// (actuator attribute list supported)
        /// </summary>
        /// <param name="slaveNo">Slave controller unit number (1 - 99) </param>
        /// <param name="slaveInfo">Slave controller type</param>
        /// <param name="actuatorList">Actuator information list</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        /// <remarks>
        /// (Change of definition)
        /// Since a response to a PC/TP request is received, an error response when not supported is removed.
        /// </remarks>
        public bool GetActuatorImplementation2(int slaveNo, out SlaveControllerData slaveInfo, out List<ActuatorData2> actuatorList, out ErrorData errData)
        {
            bool ret = true;
            errData = null;

            // Sets command type
            CommandType commandType = CommandType.SystemIactCommand;
            slaveInfo = new SlaveControllerData(slaveNo);
            actuatorList = new List<ActuatorData2>();
            
            // RangeCheck
            if (slaveNo < 1 || slaveNo > 99)
            {
                errData = new ErrorData(commandType, ErrorType.ParameterError);
                return false;
            }

            // Sets send string
            StringBuilder sendString = new StringBuilder(MaxCommandLength);
            sendString.Append(SystemIactCommand).Append(SendDelimiter);
            sendString.Append(string.Format("{0:D2}", slaveNo));
            
            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            if (pipeControl.SendAndReceiveData("1", sendString.ToString(), this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
            {
                string[] receiveStrings = receiveString.Split(ReceiveDelimiter);
                // Seventeen fields are needed: two header fields plus the fifteen fields of one
                // axis.
                if (receiveStrings.Length >= 17)
                {
                    try
                    {
                        int index = 0;
                        // SubControllerType: Divide the lower ControllerCode type 4 by 4 to be compatible with controller types (5 digits or more).
                        // Currently, they are only at the SCON level.
                        string ctrlCode = receiveStrings[index++];
                        if (ctrlCode.Length >= 5)
                        {
                            ctrlCode = ctrlCode.Substring(0, ctrlCode.Length - 4);
                        }
                        if (ushort.TryParse(ctrlCode, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ushort controllerCode))
                        {
                            slaveInfo.ControllerCode = controllerCode;
                            slaveInfo.ControllerType = TransferCodeToControllerName.GetControllerName((ushort)slaveInfo.ControllerCode);
                            this._log.DebugFormat("SlaveControllerType: {0} ({1:X4}h)", slaveInfo.ControllerType, slaveInfo.ControllerCode);

                            uint axisConnect = uint.Parse(receiveStrings[index++], System.Globalization.NumberStyles.AllowHexSpecifier);
                            for (int axisNo = 0; axisNo < 8; axisNo++)
                            {
                                // Fifteen fields per axis: the five type fields read by
                                // GetActuatorTypeName, then ten attribute fields.
                                if ((((axisConnect >> axisNo) & 0x01) == 0x01) && (receiveStrings.Length >= (index + 15)))
                                {
                                    ActuatorData2 actuatorData = new ActuatorData2(slaveNo);
                                    {
                                        actuatorData.SlaveAxisNo = axisNo;

                                        string actCode;
                                        ushort std1;
                                        string driverType;
                                        if (this.GetActuatorTypeName(receiveStrings, index, out actCode, out std1, out driverType))
                                        {
                                            _log.Debug("actuatorTypeName: " + actCode + " driverType: " + driverType);
                                            actuatorData.ActuatorTypeName = actCode;
                                            actuatorData.std1 = std1;
                                            actuatorData.DriverType = driverType;
                                        }
                                        else
                                        {
                                            actuatorData.ActuatorTypeName = string.Empty;
                                        }

                                        // Runs even when the type name failed to decode, so the
                                        // attributes are filled in either way.
                                        this.GetSpecialActuatorData(receiveStrings, index, ref actuatorData);
                                        actuatorList.Add(actuatorData);
                                    }
                                }
                                else
                                {
                                    actuatorList.Add(null);
                                }
                                // The stride is fifteen here and five in
                                // GetActuatorImplementation; the two reply layouts differ.
                                index += 15;
                            }
                        }
                        else
                        {
                            ret = false;
                            errData = new ErrorData(commandType, ErrorType.WrongData);
                        }
                    }
                    catch (Exception)
                    {
                        ret = false;
                        errData = new ErrorData(commandType, ErrorType.WrongData);
                    }
                }
                else
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
            }
            
            return ret;
        }

        /// <summary>
        /// Gets the actuator type name from the received fields.
        /// </summary>
        /// <param name="receiveStrings">Received fields</param>
        /// <param name="index">Index of the first field of the axis</param>
        /// <param name="actuatorTypeName">Actuator type name</param>
        /// <param name="std1">Lower word of the actuator code</param>
        /// <param name="typeofDriver">Driver type</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        private bool GetActuatorTypeName(string[] receiveStrings, int index, out string actuatorTypeName, out ushort std1, out string typeofDriver)
        {
            actuatorTypeName = string.Empty;
            std1 = 0;
            typeofDriver = string.Empty;

            // Actuator code
            string actCodeStr = receiveStrings[index++];
            // The code must be eight hex digits. The last four become std1, e.g. "0012ABCD" gives
            // std1 0xABCD and the code 0x0012ABCD.
            if (actCodeStr.Length != 8)
            {
                return false;
            }
            string std1Str = actCodeStr.Substring(4);
            if (!ushort.TryParse(std1Str, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ushort std1Value))
            {
                _log.Error($"parse error {std1Str}");
                return false;
            }
            std1 = std1Value;
            // Eight hex digits always fit in a uint, so this fails only on non-hex characters.
            if (!uint.TryParse(actCodeStr, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint actCode))
            {
                _log.Error($"parse error {actCodeStr}");
                return false;
            }

            // Unused field
            _ = receiveStrings[index++];

            // Second code (upper word if 8 digits)
            string secondCodeStr = receiveStrings[index++];
            // For eight digits only the first four are kept, e.g. "ABCD0012" becomes "ABCD". Other
            // lengths are parsed whole and must fit in a ushort.
            if (secondCodeStr.Length == 8)
            {
                secondCodeStr = secondCodeStr.Substring(0, 4);
            }
            if (!ushort.TryParse(secondCodeStr, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ushort secondCode))
            {
                _log.Error("parse error");
                return false;
            }

            // Flag (0 or 1)
            string flagStr = receiveStrings[index++];
            // The flag must be exactly "0" or "1"; any other text fails the decode.
            if (flagStr.Length != 1)
            {
                return false;
            }
            uint flag;
            if (flagStr == "0")
            {
                flag = 0;
            }
            else if (flagStr == "1")
            {
                flag = 1;
            }
            else
            {
                return false;
            }

            // Attribute (2 hex digits, at most 100)
            string attributeStr = receiveStrings[index++];
            // Two hex digits with a value of at most 100 decimal. Example: "64" (100) passes and
            // "65" (101) fails.
            if (attributeStr.Length != 2)
            {
                return false;
            }
            if (!uint.TryParse(attributeStr, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint attribute))
            {
                return false;
            }
            if (attribute > 100)
            {
                return false;
            }

            TransferStnToTypeName.TypeOfDriver driver = default;
            actuatorTypeName = TransferStnToTypeName.GetActuatorTypeName(actCode, secondCode, flag, attribute, ref driver);
            // An unknown combination gets the "----" placeholder, and the decode still counts as a
            // success.
            if (actuatorTypeName == string.Empty)
            {
                actuatorTypeName = UnknownActuatorTypeName;
            }
            // The enum name is stored as text. default stays when the lookup does not set a
            // driver.
            typeofDriver = driver.ToString();
            _log.DebugFormat("GetActuatorTypeName: {0:X}h {1:X}h {2:X}h {3:X}h {4}", actCode, secondCode, flag, attribute, typeofDriver);
            return true;
        }

        /// <summary>
        /// Gets the actuator attribute data from the received fields.
        /// </summary>
        /// <param name="receiveStrings">Received fields</param>
        /// <param name="index">Index of the first field of the axis</param>
        /// <param name="actData">Actuator information</param>
        /// <returns>Always true</returns>
        private bool GetSpecialActuatorData(string[] receiveStrings, int index, ref ActuatorData2 actData)
        {
            // Skips the five type fields. The ten attribute fields follow in this fixed order.
            index += 5;

            // These fields are decimal, unlike the hex fields before them. A field that does not
            // parse leaves its property at its default without failing.
            if (int.TryParse(receiveStrings[index++], out int unitType))
            {
                actData.UnitType = (UnitPairType)unitType;
            }
            if (int.TryParse(receiveStrings[index++], out int unitAxisNo))
            {
                actData.UnitAxisNo = unitAxisNo;
            }
            if (int.TryParse(receiveStrings[index++], out int robotType))
            {
                actData.RobotType = (CombiRobotType)robotType;
            }
            if (int.TryParse(receiveStrings[index++], out int robotAxisNo))
            {
                actData.RobotAxisNo = robotAxisNo;
            }
            if (int.TryParse(receiveStrings[index++], out int syncroAxisType))
            {
                actData.SyncroAxisType = (SynchroAxisType)syncroAxisType;
            }
            if (int.TryParse(receiveStrings[index++], out int multiSliderTotal))
            {
                actData.MultiSliderTotal = multiSliderTotal;
            }
            if (int.TryParse(receiveStrings[index++], out int multiSliderNo))
            {
                actData.MultiSliderNo = multiSliderNo;
            }
            if (int.TryParse(receiveStrings[index++], out int overApproachPlus))
            {
                actData.MSOverApproachPlus = overApproachPlus;
            }
            if (int.TryParse(receiveStrings[index++], out int overApproachMinus))
            {
                actData.MSOverApproachMinus = overApproachMinus;
            }

            // The tenth attribute field holds the serial number, stored after block reversal.
            string serial = receiveStrings[index++];
            actData.ActuatorSerial = ConvertSerialString(serial);
            // Always returns true; a bad attribute field only leaves its property unset.
            return true;
        }

        /// <summary>
        /// Converts the serial number string (reverses every 4 characters).
        /// </summary>
        /// <param name="serial">Received serial number</param>
        /// <returns>Serial number</returns>
        private string ConvertSerialString(string serial)
        {
            // Only 16-character serials are converted. Every other length, empty included, is
            // returned as received.
            if (serial.Length != 16)
            {
                return serial;
            }

            string result = string.Empty;
            // Each four-character block is reversed in place, e.g. "ABCDEFGHIJKLMNOP" becomes
            // "DCBAHGFELKJIPONM".
            for (int i = 0; i < serial.Length; i += 4)
            {
                char[] block = serial.Substring(i, 4).ToCharArray();
                Array.Reverse(block);
                result = $"{result}{new string(block)}";
            }
            return result;
        }

        /// <summary>
        /// Convert actuator mounting information acquisition processing results.
        /// (Conversion from List<ActuatorData2> to List<ActuatorData>)
        /// </summary>
        /// <param name="actuatorList2">Actuator information list</param>
        /// <param name="actuatorList">Actuator information list</param>
        public void ConvertActuatorList(List<ActuatorData2> actuatorList2, out List<ActuatorData> actuatorList)
        {
            // Null entries are copied as null so the index still equals the axis number. Only the
            // type fields carry over; attribute fields are dropped.
            actuatorList = new List<ActuatorData>();

            foreach(ActuatorData2 act2 in actuatorList2)
            {
                ActuatorData act = null;
                if(act2 != null)
                {
                    act = new ActuatorData(act2.SlaveUnitNo)
                    {
                        SlaveAxisNo = act2.SlaveAxisNo,
                        ActuatorTypeName = act2.ActuatorTypeName,
                        DriverType = act2.DriverType,
                        std1 = act2.std1,
                    };
                }
                actuatorList.Add(act);
            }

            _log.Debug("ConvertActuatorList result...");
            for(int i=0; i<actuatorList.Count; i++)
            {
                ActuatorData act = actuatorList.ElementAt(i);
                if(act != null)
                {
                    _log.Debug(" " + i + ": "
                        + "SlaveAxisNo=" + act.SlaveAxisNo + " "
                        + "ActuatorTypeName=" + act.ActuatorTypeName + " "
                        + "DriverType=" + act.DriverType + " "
                        + "std1=" + act.std1);
                }
            }
        }

        /// <summary>
        /// Processes the acquisition of the FENROREX protocol receivable byte.
        /// </summary>
        /// <param name="sendableByte">Number of sendable bytes</param>
        /// <param name="receivableByte">Number of receivable bytes</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetFENROREXProtocolReceivableByteNum(out uint sendableByte ,out uint receivableByte ,out ErrorData errData)
        {
            bool ret = true;
            errData = null;

            // Sets command type
            CommandType commandType = CommandType.SystemIbcmCommand;
            sendableByte = 0;
            receivableByte = 0;

            // Sets send string
            string sendString = SystemIbcmCommand;
            
            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            
            if (pipeControl.SendAndReceiveData("1", sendString, this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
            {
                string[] receiveStrings = receiveString.Split(ReceiveDelimiter);
                // Exactly two fields are expected. Any other count is parsed as an error reply.
                if (receiveStrings.Length == 2)
                {
                    // Decimal parse. If the first value fails, the second is not attempted and
                    // stays 0; a failed TryParse also sets its own output to 0.
                    if (!(uint.TryParse(receiveStrings[0], out sendableByte)) || !(uint.TryParse(receiveStrings[1], out receivableByte)))
                    {
                        ret = false;
                        errData = new ErrorData(commandType, ErrorType.WrongData);
                    }
                }
                else
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
            }
                    
            return ret;
        }
        
        /// <summary>
        /// Gets send command priority
        /// </summary>
        /// <param name="type">Command type</param>
        /// <returns>Send command priority</returns>
        public Priority GetPriority(CommandType type)
        {
            Priority priority;
            // Types missing from the table get the middle level. Every listed type is also the
            // middle level, so at present all commands share one priority.
            if (!CommandPriority.TryGetValue(type, out priority))
            {
                priority = Priority.CommandLevelMid;
            }
            return priority;
        }
        
        /// <summary>
        /// Gets input selection type.
        /// </summary>
        /// <param name="inputSelectionTypeList">Input selection type list (16 pieces)</param>
        /// <param name="errData">Error informatio</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetInputSelectionType(out Collection<int> inputSelectionTypeList, out ErrorData errData)
        {
            inputSelectionTypeList = new Collection<int>();
            errData = null;

            // Sixteen values, one per selection entry.
            return this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoInputSelType, 16, out inputSelectionTypeList, out errData);
        }
        
        /// <summary>
        /// Gets input port number.
        /// </summary>
        /// <param name="inputPortNoList">Input port number list (16 pieces)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetInputPortNo(out Collection<int> inputPortNoList, out ErrorData errData)
        {
            inputPortNoList = new Collection<int>();
            errData = null;

            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoInputPortNo, 16, out inputPortNoList, out errData);
            if (ret == true)
            {
                for (int inputPortIdx = 0; inputPortIdx < inputPortNoList.Count; inputPortIdx++)
                {
                    // -1 means the default: the entry's own index becomes its port number, e.g.
                    // entry 3 gives port 3.
                    if (inputPortNoList[inputPortIdx] == -1)
                    {
                        inputPortNoList[inputPortIdx] = inputPortIdx;
                    }
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Gets Output selection type.
        /// </summary>
        /// <param name="outputSelectionTypeList">Output selection type list(16 pieces)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetOutputSelectionType(out Collection<int> outputSelectionTypeList, out ErrorData errData)
        {
            outputSelectionTypeList = new Collection<int>();
            errData = null;

            return this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoOutputSelType, 16, out outputSelectionTypeList, out errData);
        }
        
        /// <summary>
        /// Gets Output port number.
        /// </summary>
        /// <param name="outputPortNoList">Output port number list (16 pieces)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetOutputPortNo(out Collection<int> outputPortNoList, out ErrorData errData)
        {
            outputPortNoList = new Collection<int>();
            errData = null;

            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoOutputPortNo, 16, out outputPortNoList, out errData);
            if (ret == true)
            {
                for (int outputPortIdx = 0; outputPortIdx < outputPortNoList.Count; outputPortIdx++)
                {
                    if (outputPortNoList[outputPortIdx] == 0)
                    {
                        // 0 means the default: 300 plus the index, e.g. entry 5 gives port 305.
                        outputPortNoList[outputPortIdx] = 300 + outputPortIdx;
                    }
                }
            }
            return ret;
        }
        
        /// <summary>
        ///  Gets Output selection type2.
        /// </summary>
        /// <param name="outputSelectionTypeList">Output selection type list(16 pieces)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetOutputSelectionTypeArea2(out Collection<int> outputSelectionTypeList, out ErrorData errData)
        {
            outputSelectionTypeList = new Collection<int>();
            errData = null;

            return this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoOutputSelTypeArea2, 16, out outputSelectionTypeList, out errData);
        }
        
        /// <summary>
        /// Gets Output port number2.
        /// </summary>
        /// <param name="outputPortNoList">Output port number list (16 piec)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetOutputPortNoArea2(out Collection<int> outputPortNoList, out ErrorData errData)
        {
            outputPortNoList = new Collection<int>();
            errData = null;

            return this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoOutputPortNoArea2, 16, out outputPortNoList, out errData);
        }
        
        /// <summary>
        /// Gets allocation type for SXEL_II/III/IV and PSEL controllers.
        /// </summary>
        /// <param name="allocationType">0:Fix 1:Free</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetAllocationType(out int allocationType, out ErrorData errData)
        {
            allocationType = 0;
            errData = null;

            Collection<int> paramList;
            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoAllocationType, 1, out paramList, out errData);
            if (ret == true)
            {
                // A single value: 0 means fixed allocation and 1 means free allocation, as passed
                // to the range getters.
                allocationType = paramList[0];
            }
            return ret;
        }
        
        /// <summary>
        /// Gets the first module type number and the second module type number
        /// for SXEL_II/III/IV and PSEL controllers.
        /// </summary>
        /// <param name="moduleType1">First module type</param>
        /// <param name="moduleType2">Second module type</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetModuleIoType(out int moduleType1, out int moduleType2, out ErrorData errData)
        {
            moduleType1 = 0;
            moduleType2 = 0;
            errData = null;

            Collection<uint> paramList;
            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoModuleIoType, 1, out paramList, out errData);
            if (ret == true)
            {
                uint module = paramList[0];
                // The low byte is module 1 and the next byte is module 2, e.g. 0x0203 gives 3 and
                // 2. Upper bytes are ignored.
                moduleType1 = (int)(module & 0x00FF);
                moduleType2 = (int)((module & 0xFF00) >> 8);
            }
            return ret;
        }
        
        /// <summary>
        /// Gets the I/O port range No.1 for SXEL_II/III/IV and PSEL controllers.
        /// </summary>
        /// <param name="allocationType">0:Fix 1:Free</param>
        /// <param name="isPio">Is PIO</param>
        /// <param name="inputRange">Input range of module</param>
        /// <param name="outputRange">Output range of module</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetIoPortRange1(int allocationType, bool isPio, out Collection<int> inputRange, out Collection<int> outputRange, out ErrorData errData)
        {
            inputRange = new Collection<int>();
            outputRange = new Collection<int>();
            errData = null;

            Collection<int> paramList;
            // Four values: [0] input count, [1] output count, [2] input start, [3] output start.
            // The starts are used only for fixed allocation.
            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoModule1IoPort, 4, out paramList, out errData);
            if (ret == true)
            {
                int startInNo;
                int startOutNo;

                int input;
                int output;

                // Without PIO the counts come from the controller. With PIO both are fixed at 16
                // and [0] and [1] are ignored.
                if (!isPio)
                {
                    if (allocationType == 0)
                    {
                        startInNo = paramList[2];
                        startOutNo = paramList[3];
                    }
                    else
                    {
                        // Free allocation always starts inputs at 0 and outputs at 300.
                        startInNo = 0;
                        startOutNo = 300;
                    }
                    input = paramList[0];
                    output = paramList[1];
                }
                else
                {
                    if (allocationType == 0)
                    {
                        startInNo = paramList[2];
                        startOutNo = paramList[3];
                    }
                    else
                    {
                        startInNo = 0;
                        startOutNo = 300;
                    }
                    input = 16;
                    output = 16;
                }

                for (int port = 0; port < input; port++)
                {
                    int inNo = startInNo++;
                    inputRange.Add(inNo);

                    // Input numbering jumps from 295 to 1000, e.g. start 290 with 10 ports gives
                    // 290 to 295, then 1000 to 1003.
                    if(startInNo == 296)
                    {
                        startInNo = 1000;
                    }
                }

                for (int port = 0; port < output; port++)
                {
                    int outNo = startOutNo++;
                    outputRange.Add(outNo);

                    // Output numbering jumps from 595 to 4000 in the same way.
                    if(startOutNo == 596)
                    {
                        startOutNo = 4000;
                    }
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Gets the Node address No.1 for SXEL_II/III/IV and PSEL controllers.
        /// </summary>
        /// <param name="nodeAddress">The Node address</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetNodeAddress1(out int nodeAddress, out ErrorData errData)
        {
            nodeAddress = 0;
            errData = null;

            Collection<int> paramList;
            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoNodeAddress1, 1, out paramList, out errData);
            if (ret == true)
            {
                nodeAddress = paramList[0];
            }
            return ret;
        }
        
        /// <summary>
        /// Gets the I/O port range No.2 for SXEL_II/III/IV and PSEL controllers.
        /// </summary>
        /// <param name="allocationType">0:Fix 1:Free</param>
        /// <param name="inputRange">Input range of module</param>
        /// <param name="outputRange">Output range of module</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetIoPortRange2(int allocationType, out Collection<int> inputRange, out Collection<int> outputRange, out ErrorData errData)
        {
            inputRange = new Collection<int>();
            outputRange = new Collection<int>();
            errData = null;

            Collection<int> paramList;
            // Same four-value layout as range 1, but with no PIO case.
            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoModule2IoPort, 4, out paramList, out errData);
            if (ret == true)
            {
                int startInNo;
                int startOutNo;

                if (allocationType == 0)
                {
                    startInNo = paramList[2];
                    startOutNo = paramList[3];
                }
                else
                {
                    // Free allocation puts module 2 at 1000 and 4000. This range has no jump.
                    startInNo = 1000;
                    startOutNo = 4000;
                }

                for (int port = 0; port < paramList[0]; port++)
                {
                    int inNo = startInNo++;
                    inputRange.Add(inNo);
                }

                for (int port = 0; port < paramList[1]; port++)
                {
                    int outNo = startOutNo++;
                    outputRange.Add(outNo);
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Gets the Node address No.
        /// </summary>
        /// <param name="nodeAddress">The Node address</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetNodeAddress2(out int nodeAddress, out ErrorData errData)
        {
            nodeAddress = 0;
            errData = null;

            Collection<int> paramList;
            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoNodeAddress2, 1, out paramList, out errData);
            if (ret == true)
            {
                nodeAddress = paramList[0];
            }
            return ret;
        }
        
        /// <summary>
        /// Gets the I/O port range for SXEL_II/III/IV and PSEL controllers.
        /// </summary>
        /// <param name="allocationType"> 0:Fix 1:Free</param>
        /// <param name="inPortNo">In port number of FixPortNo</param>
        /// <param name="outPortNo">Out port number of FixPortNo</param>
        /// <param name="inputRange">Input range of module(32 * num)</param>
        /// <param name="outputRange">Output range of module(32 * num)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetExtIoPortRange(int allocationType, int inPortNo, int outPortNo, out Collection<int> inputRange, out Collection<int> outputRange, out ErrorData errData)
        {
            inputRange = new Collection<int>();
            outputRange = new Collection<int>();
            errData = null;

            Collection<int> paramList;
            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoExtIoPort, 4, out paramList, out errData);
            if (ret == true)
            {
                int startInNo;
                int startOutNo;

                if (allocationType == 0)
                {
                    startInNo  = paramList[2];
                    startOutNo = paramList[3];
                }
                else
                {
                    // For free allocation the caller supplies the starts, usually the next free
                    // numbers after the earlier ranges.
                    startInNo  = inPortNo;
                    startOutNo = outPortNo;
                }

                // Counts come in units of 32 ports, e.g. 2 gives 64 numbers.
                int input  = paramList[0] * 32;
                int output = paramList[1] * 32;

                for (int port = 0; port < input; port++)
                {
                    int inNo = startInNo++;
                    inputRange.Add(inNo);
                }
                for (int port = 0; port < output; port++)
                {
                    int outNo = startOutNo++;
                    outputRange.Add(outNo);
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Gets the PIO unit port range for SXEL_II/III/IV and PSEL controllers.
        /// </summary>
        /// <param name="allocationType">0:Fix 1:Free</param>
        /// <param name="inPortNo">In port number of FixPortNo</param>
        /// <param name="outPortNo">Out port number of FixPortNo</param>
        /// <param name="inputRange">Input range of module(16 * num)</param>
        /// <param name="outputRange">Output range of module(16 * num)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetPioUnitPortRange(int allocationType, int inPortNo, int outPortNo, out Collection<int> inputRange, out Collection<int> outputRange, out ErrorData errData)
        {
            inputRange = new Collection<int>();
            outputRange = new Collection<int>();
            errData = null;

            Collection<int> paramList;
            // Three values: [0] number of units, [1] input start, [2] output start. Each unit has
            // 16 inputs and 16 outputs.
            bool ret = this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoPioPort, 3, out paramList, out errData);
            if (ret == true)
            {
                int startInNo;
                int startOutNo;

                if (allocationType == 0)
                {
                    startInNo  = paramList[1];
                    startOutNo = paramList[2];
                }
                else
                {
                    startInNo  = inPortNo;
                    startOutNo = outPortNo;
                }

                int input  = paramList[0];
                // Each unit adds the same number of outputs as inputs.
                int output = input;

                for (int usedNum = 0; usedNum < input; usedNum++)
                {
                    // A 16-port block that would reach 296 moves whole to 1000. Example: start 288
                    // moves to 1000, while start 280 (280 to 295) stays.
                    if (((startInNo <= 296)) && (startInNo + 16 > 296))
                    {
                        startInNo = 1000;
                    }
                    for (int portNum = 0; portNum < 16; portNum++)
                    {
                        int inNo = startInNo++;
                        inputRange.Add(inNo);
                    }
                }
                for (int usedNum = 0; usedNum < output; usedNum++)
                {
                    // The same whole-block rule applies to outputs at 596, moving to 4000.
                    if (((startOutNo <= 596) ) && (startOutNo + 16 > 596))
                    {
                        startOutNo = 4000;
                    }
                    for (int portNum = 0; portNum < 16; portNum++)
                    {
                        int outNo = startOutNo++;
                        outputRange.Add(outNo);
                    }
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Gets IoOutSetting
        /// </summary>
        /// <param name="ioOutSetting">IoOutSetting</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetDataIoOutSetting(out Collection<int> ioOutSetting, out ErrorData errData)
        {
            ioOutSetting = new Collection<int>();
            errData = null;

            bool ret = true;

            Collection<int> paramList;
            // Eighteen values, copied in order.
            if (this.GetParameterData(CommandType.ParaDspIoCommand, ParameterType.ParamTypeIO, 0, 0, (int)Type1ParameterNo.ParamNoIoOutSetting, 18, out paramList, out errData))
            {
                for (int i = 0; i < 18; i ++)
                {
                    ioOutSetting.Add(paramList[i]);
                }
            }
            else
            {
                ret = false;
            }
            return ret;
        }
        
        /// <summary>
        /// Get parameter assignment availability
        /// </summary>
        /// <param name="no">Parameter number</param>
        /// <returns>Parameter assignment except for UnSupport</returns>
        public bool IsType1ParamAssign(Type1ParameterNo no)
        {
            // Throws KeyNotFoundException for a number that is not in the table.
            return Type1ParameterAssign[no][ControllerIndex];
        }

        /// <summary>
        /// Get parameter assignment availability
        /// </summary>
        /// <param name="no">Parameter number</param>
        /// <returns>Parameter assignment except for UnSupport</returns>
        public bool IsType4ParamAssign(Type4ParameterNo no)
        {
            return Type4ParameterAssign[no][ControllerIndex];
        }

        /// <summary>
        /// Get parameter assignment availability
        /// </summary>
        /// <param name="no">Parameter number</param>
        /// <returns>Parameter assignment except for UnSupport</returns>
        public bool IsType5ParamAssign(Type5ParameterNo no)
        {
            return Type5ParameterAssign[no][ControllerIndex];
        }

        /// <summary>
        /// Get the number of parameter assignments
        /// </summary>
        /// <returns>Number of parameter allocations (excluding UnSupports)</returns>
        public int GetType1ParamAssignCount()
        {
            // Counts rows enabled for this controller: Type1 gives 13 for non-RSEL and 12 for
            // RSEL.
            return Type1ParameterAssign.Values.Where(n => n[ControllerIndex]).Count();
        }

        /// <summary>
        /// Get the number of parameter assignments
        /// </summary>
        /// <returns>Number of parameter allocations (excluding UnSupports)</returns>
        public int GetType4ParamAssignCount()
        {
            // Type4 gives 7 for non-RSEL and 5 for RSEL.
            return Type4ParameterAssign.Values.Where(n => n[ControllerIndex]).Count();
        }

        /// <summary>
        /// Get the number of parameter assignments
        /// </summary>
        /// <returns>Number of parameter allocations (excluding UnSupports)</returns>
        public int GetType5ParamAssignCount()
        {
            // Type5 gives 5 for both columns.
            return Type5ParameterAssign.Values.Where(n => n[ControllerIndex]).Count();
        }

        /// <summary>
        /// Convert the list of step data to data to be sent to the HP serial as the data of the SEL program
        /// </summary>
        /// <param name="stepDataList">List of step data</param>
        /// <param name="prgData">Data of SEL program</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        /// <remarks>
        /// Because it is necessary to escape double-quotes, escaped comments are finally sent to the HP serial.
        /// </remarks>
        public bool ConvertStepDataToProgram(Collection<StepData> stepDataList, out List<string> prgData)
        {
            // <0><.Ext><.Not><.Condition><.Command><.Operand1><.Operand2><.Pst> <"comment">
            prgData = new List<string>();
            foreach (StepData data in stepDataList)
            {
                StringBuilder strStep = new StringBuilder(1024);
                // A line comment is sent as 1 followed by the quoted text. Example: He said "hi"
                // becomes 1 "He said ""hi""".
                if (data.IsLineComment)
                {
                    // The length cut comes before escaping, so doubled quotes can make the sent
                    // text longer than the limit.
                    string cuteComment = Fenrorex.Common.SelFunctionBlock.SubData.ConvertStringData.CutStepCommentOverLength(data.LineComment, StaticConstants.MaxLineCommentLength);
                    string escapeComment  = cuteComment.Replace("\"", "\"\"");   // Escape of double-quotation
                    strStep.Append(1).Append(' ');
                    strStep.Append("\"").Append(escapeComment).Append("\"");
                }
                else
                {
                    string cuteComment = Fenrorex.Common.SelFunctionBlock.SubData.ConvertStringData.CutStepCommentOverLength(data.Comment, StaticConstants.MaxInlineCommentLength);
                    string escapeComment  = cuteComment.Replace("\"", "\"\"");   // Escape of double-quotation
                    // A step is 0 followed by eight quoted fields. Only the comment has its quotes
                    // doubled; the other fields are quoted as they are.
                    strStep.Append(0).Append(' ');
                    strStep.Append("\"").Append(data.Ext).Append("\"").Append(' ');
                    strStep.Append("\"").Append(data.Not).Append("\"").Append(' ');
                    strStep.Append("\"").Append(data.Condition).Append("\"").Append(' ');
                    strStep.Append("\"").Append(data.Command).Append("\"").Append(' ');
                    strStep.Append("\"").Append(data.Operand1).Append("\"").Append(' ');
                    strStep.Append("\"").Append(data.Operand2).Append("\"").Append(' ');
                    strStep.Append("\"").Append(data.Pst).Append("\"").Append(' ');
                    strStep.Append("\"").Append(escapeComment).Append("\"");
                }
                // One string per step, in step order and with no leading space. ProgramTransfer
                // adds the separator.
                prgData.Add(strStep.ToString());
            }
            return true;
        }

        /// <summary>
        /// Calculate the Hash value of the SEL program.
        /// </summary>
        /// <param name="stepDataList">List of step data(without comments)</param>
        /// <returns>Hash value</returns>
        public bool ConvertStepDataToHash(Collection<StepData> stepDataList, out string hashStr)
        {
            StringBuilder strProgram = new StringBuilder(1024);
            byte[] unicodeByte;
            byte[] hashValue;

            // <.Ext><.Not><.Condition><.Command><.Operand1><.Operand2><.Pst> <""if comment line>
            foreach (StepData data in stepDataList)
            {
                // A line comment adds only the delimiter, so it still shifts later steps in the
                // hashed text. Inline comments are left out. Example: step X, a line comment, step
                // Y give "X  Y ".
                if (!data.IsLineComment)
                {
                    strProgram.Append(data.Ext);
                    strProgram.Append(data.Not);
                    strProgram.Append(data.Condition);
                    strProgram.Append(data.Command);
                    strProgram.Append(data.Operand1);
                    strProgram.Append(data.Operand2);
                    strProgram.Append(data.Pst);
                }
                strProgram.Append(SendDelimiter);
            }
            _log.Debug(string.Format("program string: \"{0}\"", strProgram.ToString()));
            
            // UTF-16 little-endian bytes. The controller's hash must be built from the same
            // encoding for CompareProgram to match.
            unicodeByte = Encoding.Unicode.GetBytes(strProgram.ToString());
            SHA512Managed hasher = new SHA512Managed();
            hashValue = hasher.ComputeHash(unicodeByte);
            // SHA-512 gives 64 bytes, which become 128 upper-case hex characters. CompareProgram
            // requires exactly that length.
            hashStr = BitConverter.ToString(hashValue).Replace("-", string.Empty);
            hasher.Dispose();
            return true;
        }

        /// <summary>
        /// Transfers program lines
        /// </summary>
        /// <param name="prgLines">program lines data</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool ProgramTransfer(int prgNo, List<string> prgLines, out ErrorData errData)
        {
            errData = null;

            // Null or empty input sends nothing and reports success.
            if (prgLines == null || prgLines.Count < 1)
            {
                _log.Info("There is no data to transfer.");
                return true;
            }

            int commandMargin = 18;     // "PRG CHG " + prgNo(3) + " " + stepNo(1) + " " + continuation(1) + " " + chgCnt(2) + " " = 6 byte = "0026 " + NumberOfCharacters(12) + ' ' = 18byte
            // 2048 - 18 - 3 = 2027 characters are left for the joined step strings of one PRG CHG.
            int maxCommandLength = 2048 - commandMargin - 3;   // In order to NUL completion string + 1, the remaining byte number - 3
            int addCnt = 0; //Number of changes (max 10 lines)
            StringBuilder allProgramStrings = new StringBuilder(MaxCommandLength);
            int continuation = 1;

            // Send all step programs
            for (int idx = 0; idx < prgLines.Count; idx++)
            {
                // The 1 counts the leading space added below. The buffer is sent before a line
                // that would push it over the limit.
                if ((allProgramStrings.Length + 1 + prgLines[idx].Length) > maxCommandLength)
                {
                    // Send
                    if (!SetProgram(prgNo, 1, continuation, addCnt, allProgramStrings.ToString(), out errData))
                    {
                        return false;
                    }
                    addCnt = 0;
                    allProgramStrings.Clear();
                }

                // This leading space is the only separator between chgCnt and the first step,
                // because SetProgram appends the data with no delimiter.
                allProgramStrings.Append(' ').Append(prgLines[idx]);
                addCnt++;

                // Last Step -> continuation=0
                if (idx == (prgLines.Count - 1))
                {
                    // Only the final chunk carries continuation 0; every earlier chunk is sent
                    // with 1.
                    continuation = 0;
                }
                
                // Send when the maximum number of steps is reached.
                if (addCnt >= 10 || continuation == 0)
                {
                    if (!SetProgram(prgNo, 1, continuation, addCnt, allProgramStrings.ToString(), out errData))
                    {
                        return false;
                    }
                    addCnt = 0;
                    allProgramStrings.Clear();
                }
                // At the last section, end the process because the processing has already been performed in the aggregate send
                if (continuation == 0)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Synchronize program symbol.
        /// </summary>
        /// <param name="symbols">List of program symbols (new registrations and deletions are reflected)</param>
        /// <param name="mergedDictionary">Dictionary that stores the program symbols after merging and the updated data</param>
        /// <param name="isChange"> Does the symbol have been updated ?</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool ProgramSymbolSync(ref string[] symbols, Dictionary<string, string> mergedDictionary, out bool isChange, out ErrorData errData)
        {
            List<int> deleteList = new List<int>();
            List<int> addList = new List<int>();
            isChange = false;
            errData = null;

            // Verify : the number of symbols
            if (symbols == null || symbols.Length == 0)
            {
                symbols = new string[StaticConstants.ProgramCount];
            }
            if (symbols.Length < StaticConstants.ProgramCount)
            {
                // Only CNCT information is updated because it has disappeared from CNCT or this PG has been started while starting up.
                _log.Info($"The number of symbols is less than {StaticConstants.ProgramCount} ({symbols.Length})");
            }

            // Verify： Created a difference program symbol list
            for (int idx = 0; idx < symbols.Length; idx++)
            {
                // Program numbers are 1-based and slot idx holds program idx + 1.
                int prgNo = idx + 1;

                // Get a new symbol
                string keyname = $"{StaticConstants.ProgNumberHeader}{prgNo}";
                // The dictionary needs a key for every program number checked here; a missing key
                // throws KeyNotFoundException.
                string newSymbol = mergedDictionary[keyname];
                // Empty is turned into null so that "" and null count as the same state.
                if (string.IsNullOrEmpty(newSymbol))
                {
                    newSymbol = null;
                }

                // Only differing slots produce commands; equal slots are left alone.
                if (symbols[idx] != newSymbol)
                {
                    if (string.IsNullOrEmpty(newSymbol))
                    {
                        deleteList.Add(prgNo);
                    }
                    else
                    {
                        addList.Add(prgNo);
                    }
                }
            }

            // Process : Deletion, Addition 
            foreach (int prgNo in deleteList)
            {
                // Succeeds in deletion processing without an actual symbol
                if (!DelProgramSymbol(symbols[prgNo - 1], prgNo, out errData))
                {
                    _log.Error($"DelProgramSymbol failed. prgNo={prgNo}");
                    // Stops at the first failure. Slots already changed stay updated in symbols,
                    // and isChange may already be true.
                    return false;
                }
                symbols[prgNo - 1] = null;
                isChange = true;
            }
            foreach (int prgNo in addList)
            {
                string keyname = $"{StaticConstants.ProgNumberHeader}{prgNo}";
                if (!SetProgramSymbol(mergedDictionary[keyname], prgNo, out errData))
                {
                    _log.Error($"SetProgramSymbol failed. prgNo={prgNo} symbol={mergedDictionary[keyname]}");
                    return false;
                }
                // The slot is updated only after the controller accepted it, so symbols keeps
                // matching what was sent.
                symbols[prgNo - 1] = mergedDictionary[keyname];
                isChange = true;
            }
            return true;
        }

        /// <summary>
        /// Converting CommandType to command type string
        /// </summary>
        /// <param name="type">Error type</param>
        /// <returns>String of error type</returns>
        public static string GetCommandTypeStr(ErrorType type)
        {
            string ret = string.Empty;
            // Success and its aliases have no case and return an empty string.
            switch (type)
            {
                case ErrorType.ErrorResponse:
                    ret = Common.Globalization.ResourceService.GetString("CommErrErrResponse"); // "Error response occurred";
                    break;
                case ErrorType.ParameterError:
                    ret = Common.Globalization.ResourceService.GetString("CommErrParameter"); // "Send parameter error has occurred";
                    break;
                case ErrorType.CommunicationError:
                    ret = Common.Globalization.ResourceService.GetString("CommErrCommErr"); // "Response communication error occurred"
                    break;
                case ErrorType.WrongData:
                    ret = Common.Globalization.ResourceService.GetString("CommErrWrongData"); // "Wrong data received"
                    break;
                case ErrorType.FatalError:
                    ret = Common.Globalization.ResourceService.GetString("CommErrFatal"); // "A fatal error"
                    break;
                case ErrorType.FileNotFound:
                    ret = Common.Globalization.ResourceService.GetString("CommErrFileNotFound"); // "Due to no code management table, command can't be continued."
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Performs connection status acquisition processing of PC software.
        /// </summary>
        /// <param name="isConnect">Connection status(false:disconnect true:connect)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetControllerCnctStatus(out bool isConnect, out ErrorData errData)
        {
           bool ret = true;
           isConnect = false;
           errData = null;

           // Sets command type
           CommandType commandType = CommandType.ControllerCnctCommand;
           
           // Sets send string
           string sendString = ControllerCnctCommand;

           // Sends/Receives data
           string receiveString;
           bool isFatal;
           bool isCancel;
           if (pipeControl.SendAndReceiveData("1", sendString, GetPriority(commandType), out receiveString, out isFatal, out isCancel))
           {
               // The reply must be exactly "0" or "1". Anything else is parsed as an error reply.
               if (receiveString.Length == 1 && (receiveString[0] >= '0' && receiveString[0] <= '1'))
               {
                   if(receiveString[0] == '1')
                   {
                      isConnect = true;
                   }
               }
               else
               {
                   ret = false;
                   errData = GetErrorResponseData(commandType, receiveString);
               }
           }
           else
           {
               ret = false;
               errData = SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
           }
    
           return ret;
        }

        /// <summary>
        /// Send programs
        /// </summary>
        /// <param name="prgNo">Program number 1 - 2048</param>
        /// <param name="stepNo">Fixed at 1</param>
        /// <param name="continuation">The number of steps to be sent continuously</param>
        /// <param name="chgCnt">Change count 1 - 10</param>
        /// <param name="prgData">SEL program</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool SetProgram(int prgNo, int stepNo, int continuation, int chgCnt, string prgData, out ErrorData errData)
        {
            bool ret = true;
            errData = null;

            CommandType commandType = CommandType.ProgramChgCommand;

            // RangeCheck
            if (prgNo < 1 || prgNo > StaticConstants.ProgramCount
                || stepNo != 1 
                || continuation < 0 || continuation > 1
                || chgCnt < 1 || chgCnt > 10
                || string.IsNullOrWhiteSpace(prgData))
            {
                errData = new ErrorData(commandType, ErrorType.ParameterError);
                _log.Error($"ParameterError: prgNo={prgNo} stepNo={stepNo} continuation={continuation} chgCnt={chgCnt} prgData={prgData}");
                return false;
            }

            // Sets send string
            StringBuilder sendString = new StringBuilder(MaxCommandLength);
            sendString.Append(ProgramChangeCommand).Append(SendDelimiter);
            sendString.Append(prgNo).Append(SendDelimiter);
            sendString.Append(stepNo).Append(SendDelimiter);
            sendString.Append(continuation).Append(SendDelimiter);
            // No delimiter follows chgCnt. prgData must supply its own leading space, which
            // ProgramTransfer adds before each step.
            sendString.Append(chgCnt);

            sendString.Append(prgData);

            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            // Uses the long timeout, like FROM WRT.
            if (pipeControl.SendAndReceiveData("1", sendString.ToString(), this.GetPriority(commandType), this.FatalErrTimeoutLongInterval, out receiveString, out isFatal, out isCancel))
            {
                if (receiveString != OKResponse)
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                    _log.Error($"{receiveString}: sendString={sendString.ToString()}");
                }
                else
                {
                    _log.Info("OK");
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
                _log.Error($"{errData.errType.ToString()}: prgNo={prgNo} stepNo={stepNo} continuation={continuation} chgCnt={chgCnt} prgData={prgData}");
            }

            return ret;
        }

        /// <summary>
        /// Compare program
        /// </summary>
        /// <param name="prgNo">Program number 1 - 2048</param>
        /// <param name="hashStr">program of hash</param>
        /// <param name="isMatch">Match the hash</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool CompareProgram(int prgNo, string hashStr, out bool isMatch, out ErrorData errData)
        {
            bool ret = true;
            isMatch = false;
            errData = null;

            CommandType commandType = CommandType.ProgramCompare;

            // RangeCheck
            if (prgNo < 1 || prgNo > StaticConstants.ProgramCount || hashStr.Length != 128)
            {
                errData = new ErrorData(commandType, ErrorType.ParameterError);
                _log.Error($"ParameterError: prgNo={prgNo} hashStr={hashStr}");
                return false;
            }

            // Sets send string
            StringBuilder sendString = new StringBuilder(MaxCommandLength);
            sendString.Append(ProgramCompareCommand).Append(SendDelimiter);
            sendString.Append(prgNo).Append(SendDelimiter);
            sendString.Append(hashStr);

            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            if (pipeControl.SendAndReceiveData("1", sendString.ToString(), this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
            {
                // A reply other than "1", an error reply included, leaves isMatch false and the
                // method still returns true.
                if (receiveString == ResultMatch)
                {
                    isMatch = true;
                    _log.Info("OK");
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
                _log.Error($"{errData.errType.ToString()}: prgNo={prgNo} hashStr={hashStr}");
            }

            return ret;
        }
        
        /// <summary>
        /// Acquires a program symbol.
        /// </summary>
        /// <param name="programSymbols">Program symbol(1-2048)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetProgramSymbol(out string[] programSymbols, out ErrorData errData)
        {
            bool ret = true;
            // Slots the controller does not report stay null.
            programSymbols = new string[MaxProgramSymbolNum];
            errData = null;

            CommandType commandType = CommandType.SymbolDspProgramCommand;
            // Pages of 16 starting at program 1, 17, 33 and so on.
            for (int prgNoStart = 1; prgNoStart <= MaxProgramSymbolNum; prgNoStart += 16)
            {
                // Sets send string
                StringBuilder sendString = new StringBuilder(MaxCommandLength);
                sendString.Append(SymbolDisplayCommand).Append(SendDelimiter);
                // 7 is the symbol type used for program symbols here and in SYMBOL CHG and SYMBOL
                // DEL.
                sendString.Append(7).Append(SendDelimiter);
                sendString.Append(prgNoStart).Append(SendDelimiter);
                sendString.Append(16).Append(SendDelimiter);
                sendString.Append(0);

                // Sends/Receives data
                string receiveString;
                bool isFatal;
                bool isCancel;
                if (pipeControl.SendAndReceiveData("1", sendString.ToString(), this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
                {
                    string[] receiveStrings = receiveString.Split(ReceiveDelimiter);
                    // The reply alternates symbol name and program number, so the field count must
                    // be even and nonzero.
                    if (receiveStrings.Length >= 2 && receiveStrings.Length % 2 == 0)
                    {
                        for (int idx = 0; idx < receiveStrings.Length; idx += 2)
                        {
                            // Verifies the value of No
                            if (!int.TryParse(receiveStrings[idx + 1], out int no))
                            {
                                ret = false;
                                errData = new ErrorData(commandType, ErrorType.WrongData);
                                _log.Error($"{errData.errType.ToString()}: receiveString={receiveStrings[idx + 1]}");
                                break;
                            }

                            // key
                            no = no - 1;        // key Size : from 0 to 2047

                            programSymbols[no] = receiveStrings[idx];
                        }
                        // End of processing if buff does not contain 16 
                        if (receiveStrings.Length < 32)
                        {
                            _log.Info($"receive symbol num={receiveStrings.Length/2}");
                            break;
                        }
                        // Only a full page that parsed cleanly continues to the next page. A parse
                        // error falls through to the break below.
                        if (ret)
                        {
                            continue;
                        }
                    }
                    else if (receiveString == OKResponse)
                    {
                        // End of processing if buff does not contain 16
                        break;
                    }
                    else
                    {
                        ret = false;
                        errData = this.GetErrorResponseData(commandType, receiveString);
                    }
                }
                else
                {
                    ret = false;
                    errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
                }
                // Every path except the continue above ends the paging here.
                break;

            }
            return ret;
        }

        /// <summary>
        /// Sets a program symbol.
        /// </summary>
        /// <param name="symbolName">Program symbol</param>
        /// <param name="prgNo">Index of the program symbol to be assigned only 1-2048</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool SetProgramSymbol(string symbolName, int prgNo, out ErrorData errData)
        {
            bool ret = true;
            errData = null;

            CommandType commandType = CommandType.SymbolChgProgramCommand;

            // RangeCheck
            if ((symbolName.Length <= 0) || (prgNo < 1) || (prgNo > StaticConstants.ProgramCount))
            {
                errData = new ErrorData(commandType, ErrorType.ParameterError);
                _log.Error($"ParameterError: length={symbolName.Length} prgNo={prgNo}");
                return false;
            }

            // Sets send string
            StringBuilder sendString = new StringBuilder(MaxCommandLength);
            sendString.Append(SymbolChangeCommand).Append(SendDelimiter);
            sendString.Append(7).Append(SendDelimiter);
            sendString.Append(symbolName).Append(SendDelimiter);
            sendString.Append(prgNo).Append(SendDelimiter);
            // The final field is 0, as in SYMBOL DSP.
            sendString.Append(0);
            
            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            if (pipeControl.SendAndReceiveData("1", sendString.ToString(), this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
            {
                if (receiveString != OKResponse)
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
            }

            return ret;
        }
        
        /// <summary>
        /// Deletes a program symbol.
        /// </summary>
        /// <param name="symbolName">Program symbol</param>
        /// <param name="prgNo">Index of the program symbol to be assigned only 1-2048</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool DelProgramSymbol(string symbolName, int prgNo, out ErrorData errData)
        {
            bool ret = true;
            errData = null;

            CommandType commandType = CommandType.SymbolDelProgramCommand;

            // RangeCheck
            if ((symbolName.Length <= 0) || (prgNo < 1) || (prgNo > StaticConstants.ProgramCount))
            {
                errData = new ErrorData(commandType, ErrorType.ParameterError);
                _log.Error($"ParameterError: length={symbolName.Length} prgNo={prgNo}");
                return false;
            }
            
            // Sets send string
            StringBuilder sendString = new StringBuilder(MaxCommandLength);
            sendString.Append(SymbolDeleteCommand).Append(SendDelimiter);
            sendString.Append(7).Append(SendDelimiter);
            sendString.Append(symbolName).Append(SendDelimiter);
            // Unlike SYMBOL CHG, no trailing field follows the program number.
            sendString.Append(prgNo);

            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            if (pipeControl.SendAndReceiveData("1", sendString.ToString(), this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
            {
                if (receiveString != OKResponse)
                {
                    ret = false;
                    errData = this.GetErrorResponseData(commandType, receiveString);
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
            }

            return ret;
        }
        
        /// <summary>
        ///  Gets a variable symbol
        /// </summary>
        /// <param name="type">Symbol type</param>
        /// <param name="startNo">Symbol for specified index of symbolType of start offset</param>
        /// <param name="num">Number of symbols to symbol type index retrieval target</param>
        /// <param name="prgNo">program number (type=Real Variable)</param>
        /// <param name="variableSymbols">SymbolData No.startNo-(startNo+num-1)</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetVariableSymbol(SymbolType type, int startNo, int num, int prgNo, out string[] variableSymbols, out ErrorData errData)
        {
            bool ret = true;
            errData = null;
            variableSymbols = null;

            CommandType commandType = CommandType.SymbolDspVariableCommand;

            // RangeCheck
            if ((type != SymbolType.SymbolTypeIntegerVariable && type != SymbolType.SymbolTypeRealVariable)
                || (startNo < 0) || (num < 1) || (prgNo < 0) || (prgNo > StaticConstants.ProgramCount))
            {
                errData = new ErrorData(commandType, ErrorType.ParameterError);
                _log.Error($"ParameterError: type={type} startNo={startNo} num={num} prgNo={prgNo}");
                return false;
            }
            // One slot per requested number, indexed from startNo. Unreported slots stay null.
            variableSymbols = new string[num];

            int endNo = startNo + num - 1;
            for (int nowNo = startNo; nowNo <= endNo; nowNo += 16)
            {
                // What must be read this time (who will be last if 17 symbols are read)
                int tmpNum = ((nowNo + 15) > endNo) ? (endNo - nowNo + 1) : 16;

                // Sets send string
                StringBuilder sendString = new StringBuilder(MaxCommandLength);
                sendString.Append(SymbolDisplayCommand).Append(SendDelimiter);
                sendString.Append((int)type).Append(SendDelimiter);
                sendString.Append(nowNo).Append(SendDelimiter);
                sendString.Append(tmpNum).Append(SendDelimiter);
                sendString.Append(prgNo);

                // Sends/Receives data
                string receiveString;
                bool isFatal;
                bool isCancel;
                if (pipeControl.SendAndReceiveData("1", sendString.ToString(), this.GetPriority(commandType), out receiveString, out isFatal, out isCancel))
                {
                    string[] receiveStrings = receiveString.Split(ReceiveDelimiter);
                    if (receiveStrings.Length >= 2 && receiveStrings.Length % 2 == 0)
                    {
                        for (int idx = 0; idx < receiveStrings.Length; idx += 2)
                        {
                            // Verifies the value of No
                            if (!int.TryParse(receiveStrings[idx + 1], out int no))
                            {
                                ret = false;
                                errData = new ErrorData(commandType, ErrorType.WrongData);
                                _log.Error($"{errData.errType.ToString()}: receiveString={receiveStrings[idx + 1]}");
                                break;
                            }

                            // Numbers to be read 
                            if (startNo <= no && no <= endNo)
                            {
                                int pos = no - startNo; //array position
                                variableSymbols[pos] = receiveStrings[idx];
                            }
                        }
                        // End of processing if buff does not contain tmpNum
                        if (receiveStrings.Length < tmpNum * 2)
                        {
                            _log.Info($"receive symbol num={receiveStrings.Length/2}");
                            break;
                        }
                        if (ret)
                        {
                            continue;
                        }
                    }
                    else if (receiveString == OKResponse)
                    {
                        // End of processing if buff does not contain tmpNum
                        break;
                    }
                    else
                    {
                        ret = false;
                        errData = this.GetErrorResponseData(commandType, receiveString);
                    }
                }
                else
                {
                    ret = false;
                    errData = this.SetErrorData(isFatal, isCancel, commandType, ErrorType.CommunicationError);
                }
                break;

            }
            return ret;
        }

        /// <summary>
        /// Get parameter data.
        /// </summary>
        /// <param name="comType">Command type</param>
        /// <param name="paramType">Parameter type</param>
        /// <param name="groupNo">Axis group number (0 to 32)</param>
        /// <param name="axisNo">Axis number (0 to 8)</param>
        /// <param name="paramNo">Parameter number (0 to 9999)</param>
        /// <param name="paramCnt">Parameter count (1 to 64)</param>
        /// <param name="paramList">Returned parameter value</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetParameterData(CommandType comType, ParameterType paramType, int groupNo, int axisNo, int paramNo, int paramCnt
                                                                        , out Collection<int> paramList, out ErrorData errData)
        {
            bool ret = true;
            errData = null;
            paramList = new Collection<int>();

            // RangeCheck
            if ((groupNo < 0) || (groupNo > 32) 
                || (axisNo < 0) || (axisNo > 8))
            {
                errData = new ErrorData(comType, ErrorType.ParameterError);
                _log.Error($"ParameterError: groupNo={groupNo} axisNo={axisNo}");
                return false;
            }
            
            // Sets send string
            StringBuilder sendString = new StringBuilder(MaxCommandLength);
            sendString.Append(ParameterDisplayCommand).Append(SendDelimiter);
            sendString.Append((int)paramType).Append(SendDelimiter);
            sendString.Append(groupNo).Append(SendDelimiter);
            sendString.Append(axisNo).Append(SendDelimiter);
            // The number and count are sent in hex, e.g. 26 becomes "1A" and 16 becomes "10".
            sendString.Append(string.Format("{0:X}", paramNo)).Append(SendDelimiter);
            sendString.Append(string.Format("{0:X}", paramCnt));

            // Sends/Receives data
            string receiveString;
            bool isFatal;
            bool isCancel;
            if (pipeControl.SendAndReceiveData("1", sendString.ToString(), this.GetPriority(comType), out receiveString, out isFatal, out isCancel))
            {
                string[] receiveStrings = receiveString.Split(ReceiveDelimiter);
                // The field count must equal paramCnt exactly. An error reply therefore ends up as
                // WrongData here, never as ErrorResponse.
                if (receiveStrings.Length == paramCnt)
                {
                    foreach (string val in receiveStrings)
                    {
                        // Values are hex. Eight digits with the top bit set come out negative,
                        // e.g. "FFFFFFFF" gives -1.
                        if (int.TryParse(val, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int result))
                        {
                            paramList.Add(result);
                        }
                        else
                        {
                            ret = false;
                            errData = new ErrorData(comType, ErrorType.WrongData);
                            _log.Error($"paramType={paramType.ToString()} receiveString={val} groupNo={groupNo} axisNo={axisNo} paramNo={paramNo}");
                            // paramList keeps the values parsed before the bad field.
                            break;
                        }
                    }
                }
                else
                {
                    ret = false;
                    errData = new ErrorData(comType, ErrorType.WrongData);
                    _log.Error($"paramType={paramType.ToString()} groupNo={groupNo} axisNo={axisNo} paramNo={paramNo}: receiveCnt={receiveStrings.Length}");
                }
            }
            else
            {
                ret = false;
                errData = this.SetErrorData(isFatal, isCancel, comType, ErrorType.CommunicationError);
            }

            return ret;
        }
        
        /// <summary>
        /// Get parameter data.
        /// </summary>
        /// <param name="comType">Command type</param>
        /// <param name="paramType">Parameter type</param>
        /// <param name="groupNo">Axis group number (0 to 32)</param>
        /// <param name="axisNo">Axis number (0 to 8)</param>
        /// <param name="paramNo">Parameter number (0 to 9999)</param>
        /// <param name="paramCnt">Parameter count (1 to 64)</param>
        /// <param name="paramList">Returned parameter value</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        public bool GetParameterData(CommandType comType, ParameterType paramType, int groupNo, int axisNo, int paramNo, int paramCnt
                                                                                        , out Collection<uint> paramList, out ErrorData errData)
        {
            paramList = new Collection<uint>();

            Collection<int> readList;
            bool ret = GetParameterData(comType, paramType, groupNo, axisNo, paramNo, paramCnt, out readList, out errData);
            if (ret && readList != null)
            {
                foreach (int val in readList)
                {
                    // In the default unchecked context the bits are kept, e.g. -1 becomes
                    // 0xFFFFFFFF.
                    paramList.Add((uint)val);
                }
            }

            return ret;
        }

        /// <summary>
        /// Performs Flash ROM write processing. 
        /// (overloaded method without flags of unsupported functions by PC software in the CNCT)
        /// Normally use this method.
        /// </summary>
        /// <param name="program">Whether or not to write program data</param>
        /// <param name="symbol">Whether or not to write symbol data</param>
        /// <param name="errData">Error information</param>
        /// <returns>
        /// true : Success
        /// false : Failed
        /// </returns>
        /// <remarks>
        /// (Change of definition)
        /// be changed since position and parameter options are no longer used.
        /// </remarks>
        public bool FlashRomWrite(bool program, bool symbol, out ErrorData errData)
        {
            errData = null;
            // position and parameter are always false here, so only data types 0 to 3 can be sent.
            bool ret = FlashRomWrite(program, symbol, false, false, out errData);
            if (!ret)
            {
                // Every failure path of the four-flag overload sets errData, so this dereference
                // is reached only with a value.
                _log.Error($"{errData.errType.ToString()}");
            }
            return ret;
        }

        /// <summary>
        /// Gets ErrorData(ErrorResponse)
        /// </summary>
        /// <param name="comType">Command type</param>
        /// <param name="receiveData">Received error</param>
        /// <returns>ErrorResponse data</returns>
        private ErrorData GetErrorResponseData(CommandType comType, string receiveData)
        {
            ErrorData errData = null;

            // The first space separates the error code from the detail text.
            int spaceIndex = receiveData.IndexOf(' ');
            // Example: "ERROR-1A2B detail" gives the code "1A2B " with its trailing space and the
            // detail "detail". A reply with no space counts as WrongData.
            if (receiveData.StartsWith(ErrorResponse) && (spaceIndex >= 0))
            {
                // errResponse="ERROR-XXXX "
                string errResponse = receiveData.Substring(6, spaceIndex - 6 + 1);
                
                // errDetail="******************"
                string reqErrDetail = receiveData.Substring(spaceIndex + 1);

                // errResContent="*********************"
                string errResContent = reqErrDetail;
                // For Japanese the detail is widened to full-width characters with VB StrConv.
                if (StartupData.LanguageType == "ja")
                {
                    errResContent = Strings.StrConv(reqErrDetail, VbStrConv.Wide, 0);
                }

                errData = new ErrorData(comType, ErrorType.ErrorResponse, errResponse, errResContent);
                _log.Error($"ErrorResponse: receiveData={receiveData}");
            }
            else
            {
                // In case of parse error
                errData = new ErrorData(comType, ErrorType.WrongData);
                _log.Error($"WrongData: receiveData={receiveData}");
            }

            return errData;
        }

        /// <summary>
        /// Creates an ErrorData(Fatal/Cancel)
        /// </summary>
        /// <param name="isFatal">Fatal error flag</param>
        /// <param name="isCancel">Cancel flag</param>
        /// <param name="comType">Command type</param>
        /// <param name="errType">Error type</param>
        /// <returns>Error information</returns>
        private ErrorData SetErrorData(bool isFatal, bool isCancel, CommandType comType, ErrorType errType)
        {
            ErrorData errData = null;

            // Fatal takes precedence over cancel. Cancel and plain failures give the same
            // ErrorData and differ only in log level.
            if (isFatal)
            {
                errData = new ErrorData(comType, ErrorType.FatalError);
                _log.Error($"FatalError");
            }
            else if (isCancel)
            {
                errData = new ErrorData(comType, errType);
                _log.Debug($"Cancel");
            }
            else
            {
                errData = new ErrorData(comType, errType);
                _log.Error($"{errType.ToString()}");
            }

            return errData;
        }
    }
}
