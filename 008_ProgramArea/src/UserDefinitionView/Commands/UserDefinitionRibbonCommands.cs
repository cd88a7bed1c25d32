/*
 * Declares the routed UI commands shared by the user-definition ribbon and its code-behind. Each
 * field is one static instance, so a ribbon button that names a field and a CommandBinding
 * registered for that same field are joined through WPF command routing.
 */
namespace UserDefinitionView.Commands
{
    public class UserDefinitionRibbonCommands
    {
        #region 事前定義コマンド

        /// <summary>
        /// Each command is made with the parameterless constructor, so it has no text, name or
        /// input gestures of its own; any label or shortcut must come from where the command is
        /// used.
        /// </summary>
        public static System.Windows.Input.RoutedUICommand NameSettingCommand = new System.Windows.Input.RoutedUICommand();        
        public static System.Windows.Input.RoutedUICommand SaveCommand = new System.Windows.Input.RoutedUICommand();        
        /// <summary>
        /// UserProgramArea registers handlers for Save, NameSetting, Help and ShowNavigation only;
        /// its undo and redo are bound to ApplicationCommands.Undo and ApplicationCommands.Redo,
        /// not to these two fields.
        /// </summary>
        public static System.Windows.Input.RoutedUICommand UndoCommand = new System.Windows.Input.RoutedUICommand();        
        public static System.Windows.Input.RoutedUICommand RedoCommand = new System.Windows.Input.RoutedUICommand();        
        public static System.Windows.Input.RoutedUICommand PasteCommand = new System.Windows.Input.RoutedUICommand();        
        public static System.Windows.Input.RoutedUICommand CopyCommand = new System.Windows.Input.RoutedUICommand();        
        public static System.Windows.Input.RoutedUICommand CutCommand = new System.Windows.Input.RoutedUICommand();        
        public static System.Windows.Input.RoutedUICommand DeleteCommand = new System.Windows.Input.RoutedUICommand();        
        public static System.Windows.Input.RoutedUICommand HelpCommand = new System.Windows.Input.RoutedUICommand();        
        public static System.Windows.Input.RoutedUICommand ShowNavigationCommand = new System.Windows.Input.RoutedUICommand();        
        #endregion
        

    }
}
