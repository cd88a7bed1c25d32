namespace NamedPipeClient
{
	// Command が参照する定数(元の定義が欠けていたもの)。値は Enums.cs の同じ意味の定義
	// (Type4ParameterNo, Type3ParameterNo, MemoryClearType) から取る。

	public enum ParaNo
	{
		/// <summary>
		/// These values alias the Type3 and Type4 parameter numbers, so renumbering those enums
		/// also changes what these commands address.
		/// </summary>
		ParaNoRobotType          = Type3ParameterNo.ParamNoRobotType,
		ParaNoUnitCombinationNo  = Type4ParameterNo.ParamNoUnitCombiNo,
		ParaNoSynchroTarget      = Type4ParameterNo.ParamNoSynchroNo,
		ParaNoAlarmMoveCount     = Type4ParameterNo.ParamNoNumberOfMovements,
		ParaNoMSOverApproach     = Type4ParameterNo.ParamNoMSOverApproach,
	};

	public enum ParaCnt
	{
		ParaCntDataOne = 1,
	};

	public enum MemClrSelect
	{
		/// <summary>
		/// Same value as MemoryClearType.MemClrTypePosition, which is 5.
		/// </summary>
		MemClrSelectPosition = MemoryClearType.MemClrTypePosition,
	};

	// PC OPEN の画面種別(値は Command.PCWindowOpen の範囲チェックの順序から)
	public enum PcWindowType
	{
		Dialog = 1,
		Cursor = 2,
		ClassicMain = 3,
		Instruction = 4,
		EmptyHome = 5,
	};

	public enum ClassicMainCode
	{
		ClassicMainCodeTeaching = 1,
		ClassicMainCodeRemote = 2,
		ClassicMainCodeMaintenance = 3,
	};
}
