/*
 * Defines the monitor kinds and an immutable payload pairing one kind with a visibility flag. The
 * enum also holds alias names that map onto the same numeric values, so either spelling compares
 * equal.
 */
namespace EventAggregator
{
    public enum MonitorKind
    {
        InputPortMonitor,
        OutputPortMonitor,
        VirtualInputOutputPortMonitor,
        FlagMonitor,
        IntegerVariableMonitor,
        RealNumberVariableMonitor,

        // モニタ書込エラーの種類 (006)
        Register,
        Variable,
        Robot,

        // 呼び出し側 (006) の呼び名
        InputPort = InputPortMonitor,
        OutputPort = OutputPortMonitor,
        VirtualInputOutputPort = VirtualInputOutputPortMonitor,
        Flag = FlagMonitor,
        IntegerVariable = IntegerVariableMonitor,
        IntegerListValue = IntegerVariableMonitor,
        RealNumberVariable = RealNumberVariableMonitor,
        RealNumListValue = RealNumberVariableMonitor
    }

    /// <summary>
    /// Both properties have private setters, so values are fixed once the constructor runs.
    /// </summary>
    public class MonitorVisibilityChangeValue
    {
        /// <summary>
        /// 表示が変わるモニタの種類
        /// </summary>
        public MonitorKind MonitorKind { get; private set; }

        /// <summary>
        /// モニタの表示フラグ
        /// </summary>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MonitorVisibilityChangeValue(MonitorKind monitorKind, bool isVisible)
        {
            this.MonitorKind = monitorKind;
            this.IsVisible = isVisible;
        }
    }
}
