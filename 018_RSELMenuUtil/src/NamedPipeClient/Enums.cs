/*
 * Shared constants and enumerations for the pipe client: limits on groups, slaves and axes, buffer
 * and timeout sizes, the two protocol id strings, and the codes for commands, error kinds, memory
 * clear targets, symbol kinds, parameter numbers and axis pairing. Every enum member has an
 * explicit value and several sets skip numbers, so keep the values as they are rather than
 * renumbering them or treating them as contiguous ranges. NamedPipeControl compares the protocol
 * id against CommandFormat to decide whether CR+LF framing applies.
 */
using System.Linq;

namespace NamedPipeClient
{
    /** 
      Constant Define for Operation Control
        */
    public static class Constants
    {
        /// <summary>
        /// The first four are general limits and the next three are a smaller set for the Rsel
        /// case; nothing in this file ties one set to the other.
        /// </summary>
        public const int MaxGroupNum  = 32;      // from Spec
        public const int MaxMasterNum = 4;       // from Spec
        public const int MaxSlaveNum  = 99;      // from Spec
        public const int MaxAxisNum   = 256;     // from Spec
        public const int RselMaxGroupNum  = 2;  // from emulator spec
        public const int RselMaxSlaveNum  = 8;  // from emulator spec
        public const int RselMaxAxisNum   = 8;  // from emulator spec
        /// <summary>
        /// PipeBufferSize equals the 4096-byte read buffer that NamedPipeControl declares for
        /// itself; that class does not read this constant, so changing one leaves the other as it
        /// was.
        /// </summary>
        public const int SendBufferSize = 1024;          
        public const int PipeBufferSize = 4096;
        /// <summary>
        /// These two timeouts match the initial values of NamedPipeControl's timeout fields, which
        /// are separate literals there rather than references to these constants.
        /// </summary>
        public const int DefaultFatalErrTimeOut = 30000;    // 30 second
        public const int DefaultFatalErrTimeOutLong = 120000;    // 2 min

        /// <summary>
        /// These are the protocol id prefixes written as the first character of each request.
        /// CommandFormat requests get CR+LF appended on sending and stripped from the reply, while
        /// FENROREXProtocolFormat requests are sent as given.
        /// </summary>
        public const string FENROREXProtocolFormat = "0";
        public const string CommandFormat = "1";

    }
    /// <summary>
    /// Values run 1 to 21, 31 to 38 and 100 to 116 with gaps between them, so a cast from an int
    /// that falls in a gap yields an unnamed value.
    /// </summary>
    public enum CommandType
    {
		SymbolChgControllerCommand      =   1,
		SymbolChgAxisGroupCommand       =   2,
		SymbolChgAxisGroupPatternCommand=   3,
		SymbolDspControllerCommand      =   4,
		SymbolDspAxisGroupCommand       =   5,
		SymbolDspAxisGroupPatternCommand=   6,
		SymbolDelControllerCommand      =   7,
		SymbolDelAxisGroupPatternCommand=   8,
		SymbolRestCommand               =   9,
		ParaChgAxisGroupCommand         =   10,
		ParaDspAxisGroupCommand         =   11,
		ParaDspMaintenanceCommand       =   12,
		FromWrtCommand                  =   13,
		MemClrPositionCommand           =   14,
		ControllerRsetCommand           =   15,
		ControllerErstCommand           =   16,
		PcWindowOpenCommand             =   17,
		SystemImscCommand               =   18,
		SystemIslcCommand               =   19,
		SystemIactCommand               =   20,
		SystemIbcmCommand               =   21,
		ParaSlaveSaveCommand            =   31,
		ParaDspSynchroNoCommand         =   32,
		ParaDspUnitCombiNoCommand       =   33,
		ParaDspMSOverApproachCommand    =   34,
		ParaChgRobotTypeCommand         =   35,
		ParaChgSynchroNoCommand         =   36,
		ParaChgUnitCombiNoCommand       =   37,
		ParaChgMSOverApproachCommand    =   38,
		ControllerCnctCommand           = 100,
        ProgramChgCommand               = 101,
        ProgramDelCommand               = 102,
        SymbolChgProgramCommand         = 103,
        SymbolDspProgramCommand         = 104,
        SymbolDelProgramCommand         = 105,
        ParaDspIoCommand                = 106,
        ParaDspAxisGroupParaCommand     = 107,
        ParaDspAxisCommand              = 108,
        ParaDspActuator                 = 109,
        ProgramCompare                  = 110,
        SymbolDspVariableCommand        = 111,
        // IoOutputSetting (014)
        ParaChgIoCommand                = 112,
        ParaWrtCommand                  = 113,
        SystemIpsuCommand               = 114,
        SystemIrsvCommand               = 115,
        SymbolDspIoPortCommand          = 116
    };
    /// <summary>
    /// Success is 0; the other kinds have distinct nonzero values and are stored in ErrorData next
    /// to the command that failed.
    /// </summary>
    public enum ErrorType
    {
        Success = 0,
        ErrorResponse = 1,
        ParameterError = 2,
        CommunicationError = 3,
        WrongData = 4,
        FatalError = 5,
    }

    /// <summary>
    /// No member has value 4, so the values jump from MemClrTypeUserData to MemClrTypePosition.
    /// </summary>
    public enum MemoryClearType
    {
        MemClrTypeGlobal = 0,
        MemClrTypeParameter = 1,
        MemClrTypeSelProgram = 2,
        MemClrTypeUserData = 3,
        MemClrTypePosition = 5
    }

    public enum SymbolType
	{
	    SymbolTypeIntegerVariable = 0,
	    SymbolTypeRealVariable = 1,
	    SymbolTypeIntegerConstantValue = 2,
	    SymbolTypeRealVariableValue = 3,
	    SymbolTypeFlag = 4,
	    SymbolTypeInputPort = 5,
	    SymbolTypeOutputPort = 6,
	    SymbolTypeProgram = 7,
	    SymbolTypeTag = 8,
	    SymbolTypeSubroutine = 9,
	    SymbolTypePosition = 10,
	    SymbolTypeAxis = 11,
	    SymbolTypeIOPort = 12,
	    SymbolTypeController = 13,
	    SymbolTypeAxisGroup = 14,
	    SymbolTypeAxisGroupPattern = 15
    }

    public enum PcWindowOpenType
    {
	    WinOpenTypePosition = 1,
	    WinOpenTypeProgram = 2,
	    WinOpenTypeParameter = 3
    }

    public enum Type3ParameterNo
	{
		ParamNo1stAxis               = 1   ,//"1軸目設定値変更用パラメータNo.です。"
		ParamNo2ndAxis               = 2   ,//"2軸目設定値変更用パラメータNo.です。"
		ParamNo3rdAxis               = 3   ,//"3軸目設定値変更用パラメータNo.です。"
		ParamNo4thAxis		         = 4   ,//"4軸目設定値変更用パラメータNo.です。"
		ParamNo5thAxis		         = 5   ,//"5軸目設定値変更用パラメータNo.です。"
		ParamNo6thAxis		         = 6   ,//"6軸目設定値変更用パラメータNo.です。"
		ParamNo7thAxis		         = 7   ,//"7軸目設定値変更用パラメータNo.です。"
		ParamNo8thAxis		         = 8   ,//"8軸目設定値変更用パラメータNo.です。"
		ParamNoMaxAxis		         = 9   ,//"設定軸数変更用パラメータNo.です。"
		ParamNoRobotType 	         = 10  ,//"直交ロボット種設定値変更用パラメータNo."
	};

	// No. 13 command(ProgramFromWrt) uses this enum.

	public enum ParameterType
	{
		/// <summary>
		/// Values start at 1, and no member has value 0.
		/// </summary>
		ParamTypeIO = 1,
		ParamTypeCommon = 2,
		ParamTypeAxisGroup = 3,
		ParamTypeAxis = 4,
		ParamTypeActuator = 5,
		ParamTypeSlaveUnit = 6,
		ParamTypeOptionBoard = 7,
		ParamTypeOther = 8,
		ParamTypeDesign = 9,
	};

	/// <summary>
	/// UnitPairType, CombiRobotType and SynchroAxisType each use None = 0, which is the default
	/// ActuatorData2 gives its matching properties.
	/// </summary>
	public enum UnitPairType
	{
		None = 0,
		WristUnit = 1,
		ZrUnit = 2,
	};

	public enum CombiRobotType
	{
		None = 0,
		XYBVertical = 1,
		HZBHorizontal = 2,
		HZBVertical = 3,
	};

	// No.38 change comamnd uses these
	public enum Type4ParameterNo
	{
		/// <summary>
		/// The members are fixed parameter numbers, not a sequence: 15, 16, 36, 37 and 41.
		/// </summary>
		ParamNoUnitCombiNo          =   15,//"ユニットコンビネーションNo変更用パラメータNo"
		ParamNoSynchroNo            =   16,//"同期コンビネーションNo変更用パラメータNo"
		ParamNoNumberOfMovements    =   36,
		ParamNoMovingDistance       =   37,
		ParamNoMSOverApproach       =   41,
	};
	public enum SynchroAxisType
	{
		None = 0,
		Master = 1,
		Slave = 2,
	};

}  // namespace  NamedPipeClient
