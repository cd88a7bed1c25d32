/*
 * Main window code-behind that checks the command-line arguments, builds the view model, points
 * list, button and combo box data contexts at it, and subscribes to the view model's callback
 * events. Those events drive window-level actions: closing, opening the modal sub window, showing
 * help, toggling the error and wait overlays, and jumping to an error row. The culture is set
 * before any resource string is read, and any exception during setup ends in an error box and
 * closing the window. One help window reference is shared by the help callbacks and
 * Window_Closing. Preview handlers limit typed input to digits and block paste.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;

using System.Globalization;
using System.Threading;

using IoOutputSetting.Common.Enum;
using IoOutputSetting.Properties;

namespace IoOutputSetting.Views
{
    using Models;
    using ViewModels;
    public partial class MainWindow : Window
    {
        private ViewModelMainClass ViewModelMain { get; set; }
        private XpsWindow XpsWindow { get; set; }

        public MainWindow()
        {
            try
            {

                // GetCommandLineArgs puts the executable path at index 0, so index 2 carries the
                // culture code and index 3 the online flag; index 1 is not read here.
                var ArgList = Environment.GetCommandLineArgs();
                bool ArgStatus = false;
                // A length of 4 or more is needed, for example the executable, one unread
                // argument, "ja" and "1".
                if (ArgList.Length > 3)
                {
                    // Set Culture.
                    SetCulture(ArgList[2]);
                    // Set Online/Offline status.
                    if (ArgList[3] == "0")
                    {
                        ArgStatus = false;
                    }
                    else if (ArgList[3] == "1")
                    {
                        ArgStatus = true;
                    }
                    else
                    {
                        // Only "0" (offline) and "1" (online) are accepted; both this throw and
                        // the one below end in the catch block.
                        throw new InvalidOperationException("Invalid parameter (MainWindow:Online/Offline parameter)");
                    }
                }
                else
                {
                    throw new InvalidOperationException("Invalid parameter (MainWindow:Number of arguments)");
                }

                // Controls are created only after the arguments pass, and after SetCulture, so
                // resource strings read later resolve for the chosen culture.
                InitializeComponent();
                // Binding variables.
                ViewModelMain = new ViewModelMainClass();

                // Bind : Lists.
                ListView_Monitor.DataContext = ViewModelMain.MonitorList.Data;
                // Each ListView gets its list's Data collection as DataContext, so the XAML binds
                // to the collection itself rather than to the view model.
                ListView_Output.DataContext = ViewModelMain.OutputFunctionList.Data;
                ListView_Input.DataContext = ViewModelMain.InputFunctionList.Data;
                ListView_OutputPort.DataContext = ViewModelMain.OutputPortList.Data;
                ListView_InputPort.DataContext = ViewModelMain.InputPortList.Data;

                // Bind : SubWindowOpen.
                Button_SubWindowOpen.DataContext = ViewModelMain;
                // The view model raises these callback events to ask for view-only actions, such
                // as opening windows, without holding a reference to the window.
                ViewModelMain.Callback_SubWindowOpen += this.Callback_SubWindowOpen;

                // Bind : Buttons.
                Button_MonitorAuto.DataContext = ViewModelMain;
                Button_MonitorClear.DataContext = ViewModelMain;
                Button_MonitorHelp.DataContext = ViewModelMain;
                Button_OutputDefault.DataContext = ViewModelMain;
                Button_OutputHelp.DataContext = ViewModelMain;
                Button_InputDefault.DataContext = ViewModelMain;
                Button_InputHelp.DataContext = ViewModelMain;
                Button_AdvancedSettingHelp.DataContext = ViewModelMain;

                ViewModelMain.Callback_MonitorDataHelp += this.Callback_MonitorDataHelp;
                ViewModelMain.Callback_OutputFunctionHelp += this.Callback_OutputFunctionHelp;
                ViewModelMain.Callback_InputFunctionHelp += this.Callback_InputFunctionHelp;
                ViewModelMain.Callback_AdvancedSettingHelp += this.Callback_AdvancedSettingHelp;

                // Bind : Send button.
                if (ArgStatus)
                {
                    // ArgStatus is true only for "1", so the online send title is used there and
                    // the offline title for "0".
                    ViewModelMain.SendButtonTitle = Properties.Resources.RES_STR_BUTTON_SEND;
                }
                else
                {
                    ViewModelMain.SendButtonTitle = Properties.Resources.RES_STR_BUTTON_SEND_OFFLINE;
                }

                Button_SendToController.DataContext = ViewModelMain;
                Button_SendCancel.DataContext = ViewModelMain;

                ViewModelMain.Callback_WindowClose += this.Callback_WindowClose;

                // Bind: AdvancedSetting.
                ComboBox_ByteSwap.DataContext = ViewModelMain.AdvancedSetting;
                ComboBox_WordSwap.DataContext = ViewModelMain.AdvancedSetting;

                // Bind: Error display.
                ViewModelMain.ErrorMessage = "";

                // The error and wait callbacks only change visibility, margins and the cursor; the
                // message text itself comes through the ErrorMessage binding.
                ViewModelMain.Callback_ErrorDisplayOn += this.Callback_ErrorDisplayOn;
                ViewModelMain.Callback_ErrorDisplayOff += this.Callback_ErrorDisplayOff;
                ViewModelMain.Callback_WaitOn += this.Callback_WaitOn;
                ViewModelMain.Callback_WaitOff += this.Callback_WaitOff;
                ViewModelMain.Callback_JumpErrorLine += this.Callback_JumpErrorLine;

                // Bind: Error button
                Button_ErrorJump.DataContext = ViewModelMain;
                TextBox_ErrorMsg.DataContext = ViewModelMain;
            }
            catch
            {
                // Reached on bad arguments or any failure while binding; a generic error is shown
                // and the window closes.
                MessageBox.Show(Properties.Resources.RES_STR_ERR_MSG_1, Properties.Resources.RES_STR_ERR, MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }
        }
        protected virtual void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closes the help window so it does not stay open after the main window goes.
            if (XpsWindow != null)
            {
                XpsWindow.CloseWindow();
            }
        }
        private void SetCulture(String culture)
        {
            // Only "ja", "zh" and "de" are recognised; any other code, such as "fr" or an empty
            // string, falls back to en-US. Only the UI culture changes, not the formatting
            // culture.
            if (culture == "ja")
            {
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
            }
            else if (culture == "zh")
            {
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN");
            }
            else if (culture == "de")
            {
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            }
        }

        private void PreviewTextInput_MainWindow(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true stops the text from reaching the control. The pattern is
            // unanchored, so it passes any input that contains at least one digit.
            e.Handled = new System.Text.RegularExpressions.Regex("[0-9]").IsMatch(e.Text) == false;
        }

        private void PreviewExecuted_MainWindow(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste is swallowed so pasted text, which does not go through the digit check above,
            // cannot reach the text boxes.
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        // Callback functions.
        private void Callback_WindowClose(object sender, EventArgs e)
        {
            Close();
        }
        private void Callback_SubWindowOpen(object sender, EventArgs e)
        {
            SubWindow w = new SubWindow(ViewModelMain);
            // The main window is disabled while the modal sub window is open; ShowDialog blocks
            // until that window closes, and then the main window is enabled again.
            this.IsEnabled = false;
            w.ShowDialog();
            this.IsEnabled = true;
        }
        private void Callback_MonitorDataHelp(object sender, EventArgs e)
        {
            // The previous help window is closed before a new one is created, so the field always
            // points at the latest help window.
            if (XpsWindow != null)
            {
                XpsWindow.CloseWindow();
            }

            XpsWindow = new XpsWindow(FunctionIndex.MonitorData);
            XpsWindow.Show();
        }
        private void Callback_OutputFunctionHelp(object sender, EventArgs e)
        {
            if (XpsWindow != null)
            {
                XpsWindow.CloseWindow();
            }

            XpsWindow = new XpsWindow(FunctionIndex.OutputFunction);
            XpsWindow.Show();
        }
        private void Callback_InputFunctionHelp(object sender, EventArgs e)
        {
            if (XpsWindow != null)
            {
                XpsWindow.CloseWindow();
            }

            XpsWindow = new XpsWindow(FunctionIndex.InputFunction);
            XpsWindow.Show();
        }
        private void Callback_AdvancedSettingHelp(object sender, EventArgs e)
        {
            if (XpsWindow != null)
            {
                XpsWindow.CloseWindow();
            }

            XpsWindow = new XpsWindow(FunctionIndex.AdvancedSetting);
            XpsWindow.Show();
        }

        // Set "Monitor Data" tab components' visibility.
        private void Callback_ErrorDisplayOn(object sender, EventArgs e)
        {
            DockPanel_Error.Visibility = System.Windows.Visibility.Visible;
            TextBox_ErrorMsg.Visibility = System.Windows.Visibility.Visible;
            Button_ErrorJump.Visibility = System.Windows.Visibility.Visible;
            // A bottom margin of 100 frees space below the monitor panel while the error controls
            // are shown; the Off callback resets it to zero.
            var margin = new Thickness(0, 0, 0, 100);
            DockPanel_Monitor.Margin = margin;
        }

        // Set default components' visibility.
        private void Callback_ErrorDisplayOff(object sender, EventArgs e)
        {
            DockPanel_Error.Visibility = System.Windows.Visibility.Hidden;
            TextBox_ErrorMsg.Visibility = System.Windows.Visibility.Hidden;
            Button_ErrorJump.Visibility = System.Windows.Visibility.Hidden;
            var margin = new Thickness(0, 0, 0, 0);
            DockPanel_Monitor.Margin = margin;
        }

        // Enable [WAIT] overlay.
        private void Callback_WaitOn(object sender, EventArgs e)
        {
            OverlayWindow_Wait.Visibility = System.Windows.Visibility.Visible;
            this.Cursor = Cursors.Wait;
        }

        // Disable [WAIT] overlay.
        private void Callback_WaitOff(object sender, EventArgs e)
        {
            OverlayWindow_Wait.Visibility = System.Windows.Visibility.Hidden;
            this.Cursor = Cursors.Arrow;
        }

        // Jump to Error line.
        private void Callback_JumpErrorLine(object sender, EventArgs e)
        {
            // The view model must set the tab, line and status before raising this event, because
            // all three are read here.
            var tabIndex = ViewModelMain.ErrorTabIndex;
            var lineIndex = ViewModelMain.ErrorLineIndex;
            var errStatus = ViewModelMain.ErrorLineStatus;

            // Jump to error tab.
            TabControl_Main.SelectedIndex = (int)tabIndex;

            // Select and scroll to error list item.
            switch (tabIndex)
            {
                case FunctionIndex.MonitorData:
                    ListView_Monitor.SelectedIndex = lineIndex;
                    ListView_Monitor.ScrollIntoView(ViewModelMain.MonitorList.Data[lineIndex]);
                    break;

                case FunctionIndex.OutputFunction:
                    ListView_Output.SelectedIndex = lineIndex;
                    ListView_Output.ScrollIntoView(ViewModelMain.OutputFunctionList.Data[lineIndex]);
                    break;

                case FunctionIndex.InputFunction:
                // Any other function index, including AdvancedSetting, selects a row in the input
                // list. In every case lineIndex must be within the chosen list's Data range.
                default:
                    ListView_Input.SelectedIndex = lineIndex;
                    ListView_Input.ScrollIntoView(ViewModelMain.InputFunctionList.Data[lineIndex]);
                    break;
            }

            // return message.
            String errMsg = "";
            switch (errStatus)
            {
                // Both statuses share the first message. A status not listed here leaves errMsg
                // empty, which clears the error text.
                case SettingErrorStatus.NotSetItems:
                case SettingErrorStatus.InvalidParameter:
                    errMsg = Properties.Resources.RES_STR_PORT_ERR_MSG_1;
                    break;
                case SettingErrorStatus.DuplicateSetting:
                    errMsg = Properties.Resources.RES_STR_PORT_ERR_MSG_2;
                    break;
                case SettingErrorStatus.SameSetting:
                    errMsg = Properties.Resources.RES_STR_PORT_ERR_MSG_3;
                    break;
                case SettingErrorStatus.OutOfRange:
                    errMsg = Properties.Resources.RES_STR_PORT_ERR_MSG_4;
                    break;
                case SettingErrorStatus.DoNotUse:
                    errMsg = Properties.Resources.RES_STR_PORT_ERR_MSG_5;
                    break;
                case SettingErrorStatus.NonFieldBus:
                    errMsg = Properties.Resources.RES_STR_PORT_ERR_MSG_6;
                    break;
                case SettingErrorStatus.InvalidProgramNumberSetting:
                    errMsg = Properties.Resources.RES_STR_PORT_ERR_MSG_7;
                    break;
            }
            ViewModelMain.ErrorMessage = errMsg;
        }

        // MainWindow : Sub-tab "SelectionChanged" event
        public void SubTabSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Sub-tab 0 restores the stored monitor-button visibility, sub-tab 1 hides the button,
            // and any other index leaves it unchanged.
            switch(TabControl_Sub.SelectedIndex)
            { 
                case 0:     
                    ViewModelMain.VisibilityMonitorButton = ViewModelMain.VisibilityMonitorButtonStatus;
                    break;
                case 1:
                    ViewModelMain.VisibilityMonitorButton = System.Windows.Visibility.Hidden;
                    break;
            }
        }
    }
}
