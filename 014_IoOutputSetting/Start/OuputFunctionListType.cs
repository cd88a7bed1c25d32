// Monitor function numbers under the names OutputListItemsClass (port map help text) uses; missing in the first commit.
// The numbering is MonitorFunction's: 20 axis items (RES_STR_MONITOR_ITEM_01..20), then 7 power supply items
// (RES_STR_POW_UNIT_ITEM_1..7) from OutputVoltage_1v1w on.
namespace IoOutputSetting.Common.Enum
{
    public enum OuputFunctionListType
    {
        Emg = (int)MonitorFunction.CurrentPosition_1mm2w,
        OnServoComplete,
        ServoReady,
        PosiComplete,
        Warning,
        AlarmReadData,
        Zphase,
        ServoSystemAlarm,
        SignalSettingDataBit0,
        SignalSettingDataBit1,
        SignalSettingDataBit2,
        SignalSettingDataBit3,
        SignalSettingDataBit4,
        SignalSettingDataBit5,
        SignalSettingDataBit6,
        SignalSettingDataBit7,
        SignalSettingDataBit8,
        SignalSettingDataBit9,
        SignalSettingDataBit10,
        SignalSettingDataBit11,
        Error = (int)MonitorFunction.OutputVoltage_1v1w,
        Undervoltage,
        UpdataCompleted,
        ErrorCiode,
        AlarmCode,
        MaintenanceAlarm,
        SelfDiagnosis,
    }
}
