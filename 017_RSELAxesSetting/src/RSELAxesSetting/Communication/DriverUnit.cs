/*
 * Plain data holders that describe driver units, the actuators they host, and groups that list
 * actuators as logical axes. A DriverUnit and a Group each own a fixed-length Actuator array.
 * Every slot in those arrays stays null until a caller fills it, so code that reads them must
 * check each slot.
 */
namespace RselAxesSetting.Communication
{
    /// <summary>
    /// アクチュエータの情報を保持します。
    /// このプログラムの世界では、疑似アクチュエータも全部アクチュエータです。
    /// </summary>
    public class Actuator
    {
        public int DriverUnitNo { get; set; }
        /// <summary>
        /// Starts at -1 rather than 0, and neither constructor changes it, so an Actuator keeps -1
        /// until an axis number is assigned.
        /// </summary>
        public int DriverUnitAxisNo { get; set; } = -1;
        public RselAxesSetting.Definition.ActuatorKind ActuatorKindType { get; set; }
        public string ActuatorTypeName { get; set; } = string.Empty;
        public string DriverType { get; set; } = string.Empty;
        /// <summary>
        /// This is a public field, not a property like its neighbours, so it has no get/set
        /// accessors.
        /// </summary>
        public string ActuatorImageFilePath = string.Empty;
        public string ActuatorSerial { get; set; } = string.Empty;

        public ushort std1 { get; set; }

        public bool IsPairChangeable { get; set; }

        // ユニットペア
        public NamedPipeClient.UnitPairType UnitType { get; set; }
        public int UnitAxisNo { get; set; }
        public int UnitPairNo { get; set; }

        public int UnitPairNoParam { get; set; }

        // CR軸
        public NamedPipeClient.CombiRobotType RobotType { get; set; }
        public int RobotAxisNo { get; set; }

        // 同期
        public NamedPipeClient.SynchroAxisType SynchroAxisType { get; set; }
        public int SynchroPairNo { get; set; }

        public int SynchroPairNoParam { get; set; }

        // マルチスライダ
        public int MultiSliderTotal { get; set; }
        public int MultiSliderNo { get; set; }
        public int MultiSliderPairNo { get; set; }
        public int MSOverApproachPhysicalPlus { get; set; }
        public int MSOverApproachPhysicalMinus { get; set; }
        public int MSOverApproachLogicalPlus { get; set; }
        public int MSOverApproachLogicalPlusParam { get; set; }
        public int MSOverApproachLogicalMinus { get; set; }
        public int MSOverApproachLogicalMinusParam { get; set; }

        // アンサンブル
        public int GroupNo { get; set; }
        public int GroupAxisNo { get; set; }

        public Actuator()
        {
        }

        /// <summary>
        /// Only DriverUnitNo is set here. Every other member keeps its default: zero, the enum's
        /// zero value, an empty string, or -1 for DriverUnitAxisNo.
        /// </summary>
        public Actuator(int driverUnitNo)
        {
            this.DriverUnitNo = driverUnitNo;
        }
    }

    public class DriverUnit
    {
        public int DriverUnitNo { get; set; }
        public int ControllerCode { get; set; }
        public string ControllerTypeName { get; set; }
        public RselAxesSetting.Definition.DriverUnitType ControllerType { get; set; }
        /// <summary>
        /// The length comes from StaticConstants.ActuatorNumPerDriverUnit. Assigning a new array
        /// through the setter can change that length.
        /// </summary>
        public Actuator[] PhysicalActuators { get; set; } = new Actuator[RselAxesSetting.Definition.StaticConstants.ActuatorNumPerDriverUnit];

        public DriverUnit(int driverUnitNo)
        {
            this.DriverUnitNo = driverUnitNo;
        }
    }

    // このプログラムの世界では、疑似アクチュエータも全部アクチュエータです。
    public class Group
    {
        public int GroupNo { get; set; }
        public bool IsChanged { get; set; }
        public bool NoMemClrRequired { get; set; }
        /// <summary>
        /// The length comes from StaticConstants.ActuatorNum, not the per-unit count, and every
        /// slot starts null.
        /// </summary>
        public Actuator[] LogicalActuators { get; set; } = new Actuator[RselAxesSetting.Definition.StaticConstants.ActuatorNum];

        /// <summary>
        /// Only GroupNo is set here, so IsChanged and NoMemClrRequired both start false.
        /// </summary>
        public Group(int no)
        {
            this.GroupNo = no;
        }
    }
}
