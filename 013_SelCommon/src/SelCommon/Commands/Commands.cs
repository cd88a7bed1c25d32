using System.Windows.Input;

namespace SelCommon.Commands
{
    /// <summary>
    /// Ribbon commands used for binding.
    /// </summary>
    public class RibbonCommands
    {
        // プログラム実行
        public static RoutedUICommand RunProgramCommand = new RoutedUICommand();

        // プログラム1stepだけ実行
        public static RoutedUICommand StepRunProgramCommand = new RoutedUICommand();

        // ブレークポイント設置
        public static RoutedUICommand BreakPointCommand = new RoutedUICommand();

        // ブレークポイント全開放
        public static RoutedUICommand RemoveAllBreakPointCommand = new RoutedUICommand();
    }
}
