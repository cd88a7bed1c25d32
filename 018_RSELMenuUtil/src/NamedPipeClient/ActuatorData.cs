/*
 * Plain data holders for the slave units on the controller and the actuators on their axes. Each
 * one is built from a slave unit number, and its other properties are filled in later by whoever
 * reads the data, with strings starting empty and enum fields starting at None.
 */
namespace NamedPipeClient
{
	public class ActuatorData
	{
		public int    SlaveUnitNo { get; set; }
		public int    SlaveAxisNo { get; set; }
		public string ActuatorTypeName { get; set; } = string.Empty;
		public string DriverType { get; set; } = string.Empty;
		public ushort std1 { get; set; } = 0;      // データの初期化情報コード(0:終了データ 1:必ず初期化, 2:Gメモリ保護時のみ初期化)
		/// <summary>
		/// Only the slave unit number is set here; SlaveAxisNo stays 0 and the strings stay empty
		/// until assigned.
		/// </summary>
		public ActuatorData(int slaveNo)
		{
			this.SlaveUnitNo = slaveNo;
		}
	}

	public class ActuatorData2
	{
		public int           SlaveUnitNo          { get; set; }
		public int           SlaveAxisNo          { get; set; }
		public string        ActuatorTypeName     { get; set; } = string.Empty;
		public string        DriverType           { get; set; } = string.Empty;
		/// <summary>
		/// The pairing, robot, synchro and multi-slider fields start at None or 0, and None is
		/// defined as value 0 in each of these enums.
		/// </summary>
		public UnitPairType  UnitType             { get; set; } = UnitPairType.None;
		public int           UnitAxisNo           { get; set; } = 0;
		public CombiRobotType RobotType            { get; set; } = CombiRobotType.None;
		public int           RobotAxisNo          { get; set; } = 0;
		public SynchroAxisType SyncroAxisType      { get; set; } = SynchroAxisType.None;
		public int           MultiSliderTotal     { get; set; } = 0;
		public int           MultiSliderNo        { get; set; } = 0;
		public int           MSOverApproachPlus   { get; set; } = 0;
		public int           MSOverApproachMinus  { get; set; } = 0;
		public string        ActuatorSerial       { get; set; } = string.Empty;
		public ushort        std1                 { get; set; } = 0;      // データの初期化情報コード(0:終了データ 1:必ず初期化, 2:Gメモリ保護時のみ初期化)

		public ActuatorData2(int slaveNo)
		{
			this.SlaveUnitNo = slaveNo;
		}
	}

	public class SlaveControllerData
	{
		public int SlaveUnitNo    { get; set; }     
		public int ControllerCode { get; set; }     
		/// <summary>
		/// Unlike the actuator classes, ControllerType has no initializer, so it is null until
		/// assigned.
		/// </summary>
		public string ControllerType { get; set; } 

		public SlaveControllerData(int slaveNo)
		{
			this.SlaveUnitNo = slaveNo;
		}
	}
}
