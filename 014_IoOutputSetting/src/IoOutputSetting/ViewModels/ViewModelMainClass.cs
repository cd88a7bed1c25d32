/*
 * Serves as the WPF view model of the IO output setting window. The constructor checks the
 * command-line arguments, opens pipe communication through one MainModelClass instance, builds the
 * port, monitor, function, advanced-setting, error and sub-window objects around that model, then
 * loads stored settings and refreshes each affected list. Commands are created lazily; they either
 * change model data and refresh lists, or raise Callback_ events so the view can open windows,
 * show help, toggle error and wait displays, jump to an error row or close. The model's EditData
 * flag blocks the sub-window and decides whether sending transfers anything.
 */
using IoOutputSetting.Common.Enum;
using IoOutputSetting.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace IoOutputSetting.ViewModels
{
    /// <summary>
    /// Derives from BindableBase for OnPropertyChanged; only the UI properties further down raise
    /// change notifications, and the list and data properties are assigned only in the constructor.
    /// </summary>
    public class ViewModelMainClass : BindableBase
    {
        #region Constant

        /// <summary>
        /// The first command-line argument must start with this prefix and be longer than it; the
        /// prefix has 11 characters, so "SETIOOUTPUT" alone does not qualify, while any string of
        /// 12 or more characters that starts with it is taken as the pipe name.
        /// </summary>
        private const string PrePipeName = "SETIOOUTPUT";                               // Pipe name (1st word)

        #endregion

        #region Variable

        /// <summary>
        /// The single model instance handed to every list object built in the constructor, so
        /// changes made through one of them are seen by the others and by the commands here.
        /// </summary>
        private MainModelClass MainModel { get; set; } = new MainModelClass();          // Main model information
        public InputFunctionListClass InputFunctionList;                                // Input function parameter list information

        #endregion

        #region Data properties

              /// <summary>
              /// Handed to SubWindowList and refreshed after monitor data changes; its Data rows
              /// carry the ListId, IsEnabled and ErrorEffect values that the send check uses.
              /// </summary>
              public MonitorListClass            MonitorList           { get; set; }      // Monitor data information
              public OutputFunctionListClass     OutputFunctionList    { get; set; }      // Output function parameter list information
              /// <summary>
              /// Shared with MonitorList and OutputFunctionList, so it is refreshed after either of
              /// them changes.
              /// </summary>
              public OutputPortListClass         OutputPortList        { get; set; }      // Output port list information
              /// <summary>
              /// Shared with InputFunctionList and refreshed together with it.
              /// </summary>
              public InputPortListClass          InputPortList         { get; set; }      // Input port list information
              public AdvancedSettingClass        AdvancedSetting       { get; set; }      // Advanced setting information
              /// <summary>
              /// Rebuilt on every send; the clear and jump commands also read it to find the
              /// current error row.
              /// </summary>
              public ErrorListClass              ErrorList             { get; set; }      // Error information
              public SubWindowListClass          SubWindowList         { get; set; }      // Monitor data setting subwindow information

              /// <summary>
              /// Set from the online flag argument during construction and then copied into
              /// VisibilityMonitorButton; it is a plain auto-property, so a later change would not
              /// notify the view.
              /// </summary>
              public Visibility                  VisibilityMonitorButtonStatus { get; set; } = Visibility.Hidden;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewModelMainClass()
        {
            // Get command parameters
            string[] args = System.Environment.GetCommandLineArgs();
            // Stays empty if the first argument is not longer than the prefix, since only the
            // longer case is examined.
            string pipeName = "";
            bool isOnline = false;

            // GetCommandLineArgs puts the executable path at index 0, so more than three entries
            // means at least three real arguments; only the first and third are read here.
            if (args.Length > 3)
            {
                // Pipe name check
                if (args[1].Length > PrePipeName.Length)
                {
                    // Compares the leading PrePipeName.Length characters; the length test above
                    // keeps Substring from throwing on a short argument.
                    if (args[1].Substring(0, PrePipeName.Length) == PrePipeName)
                    {
                        pipeName = args[1];
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid parameter (Pipe name)");
                    }

                    // Online / Offline check
                    if (args[3] == "0")
                    {
                        // Offline: the monitor button stays hidden.
                        VisibilityMonitorButtonStatus = Visibility.Hidden;
                        isOnline = false;
                    }
                    else if (args[3] == "1")
                    {
                        // Online: the monitor button is shown; any value other than "0" or "1"
                        // throws below.
                        VisibilityMonitorButtonStatus = Visibility.Visible;
                        isOnline = true;
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid parameter (Online/Offline)");
                    }

                    // Goes through the notifying property so the bound button picks up the state.
                    VisibilityMonitorButton = VisibilityMonitorButtonStatus;
                }
            }
            else
            {
                // With fewer than three real arguments, construction stops with an exception.
                throw new InvalidOperationException("Invalid parameter (Number of arguments)");
            }

            // Initialize the main model(Pipe communication)
            if(!MainModel.Initialize(pipeName, isOnline))
            {
                // A failed pipe setup stops construction before any list object is created.
                throw new InvalidOperationException("Initialize error (Pipe function)");
            }

            // Get GSD information
            MainModel.GetIoFieldBusInfoFromApplication();

            // Create output port list data
            OutputPortList = new OutputPortListClass(MainModel);
            // Both port lists are built before the lists that take them as constructor arguments.
            InputPortList = new InputPortListClass(MainModel);

            // Create input/output mode list
            MonitorList = new MonitorListClass(MainModel, OutputPortList);
            // Filled once from the model's current state here, and again after the stored monitor
            // settings are loaded further down.
            MonitorList.UpdateMonitorDataList();

            // Create maximum number of output functions
            OutputFunctionList = new OutputFunctionListClass(MainModel, OutputPortList);

            // Create maximum number of input functions
            InputFunctionList = new InputFunctionListClass(MainModel, InputPortList);

            // Create advanced setting information
            AdvancedSetting = new AdvancedSettingClass(MainModel);

            // Create error list
            ErrorList = new ErrorListClass(MainModel);

            // Create monitor data setting sub-window list
            SubWindowList = new SubWindowListClass(MainModel, MonitorList);

            // Get settings from NES file
            MainModel.EditData = false;

            // The loads run one at a time, and each is followed by a refresh of the lists that
            // show the loaded data; a false result from any load throws, and the loads after it do
            // not run.
            if (!MainModel.GetMonitorDataSettingFromApplication())
            {
                throw new InvalidOperationException("Initialize error (Monitor data)");
            }
            MonitorList.UpdateMonitorDataList();
            // The output port list is refreshed after monitor data and again after output
            // functions, because both of those lists were built around it.
            OutputPortList.UpdateOutputPortList();

            if (!MainModel.GetOutputFunctionSettingFromApplication())
            {
                throw new InvalidOperationException("Initialize error (Output function)");
            }
            OutputFunctionList.UpdateOutputFunctionList();
            OutputPortList.UpdateOutputPortList();

            if (!MainModel.GetInputFunctionSettingFromApplication())
            {
                throw new InvalidOperationException("Initialize error (Input function)");
            }
            InputFunctionList.UpdateInputFunctionList();
            InputPortList.UpdateInputPortList();

            // Advanced settings get no list refresh here; AdvancedSetting was built from the same
            // model before this load.
            if (!MainModel.GetAdvancedSettingFromApplication())
            {
                throw new InvalidOperationException("Initialize error (Byte-order)");
            }

            // Cleared again after loading so the window starts with no pending edit, whatever the
            // loads did to the flag; send transfers nothing until a command sets it to true.
            MainModel.EditData = false;
        }

        #endregion

        #region UI properties

        // Error message
        private string _errorMessage;
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        // Monitor button display status
        private Visibility _visibilityMonitorButton;
        /// <summary>
        /// Bound visibility of the monitor button; assigned in the constructor from the online
        /// flag.
        /// </summary>
        public Visibility VisibilityMonitorButton
        {
            get
            {
                return _visibilityMonitorButton;
            }
            set
            {
                _visibilityMonitorButton = value;
                OnPropertyChanged(nameof(VisibilityMonitorButton));
            }
        }

        private string _sendButtonTitle;
        /// <summary>
        /// Same notifying pattern as ErrorMessage.
        /// </summary>
        public string SendButtonTitle
        {
            get
            {
                return _sendButtonTitle;
            }
            set
            {
                _sendButtonTitle = value;
                OnPropertyChanged(nameof(SendButtonTitle));
            }
        }
        #endregion

        #region Monitor button

        /// <summary>
        /// Raised when the monitor sub-window should open; handlers receive this view model as the
        /// sender.
        /// </summary>
        public event EventHandler Callback_SubWindowOpen;

        private ICommand _subWindowOpenCommand;
        /// <summary>
        /// Created on first read and cached, so every binding gets the same command instance; every
        /// command below follows this pattern.
        /// </summary>
        public ICommand SubWindowOpenCommand
        {
            get
            {
                if (_subWindowOpenCommand == null)
                {
                    _subWindowOpenCommand = new DelegateCommand
                    {
                        ExecuteHandler = SubWindowOpenCommandExecute,
                        CanExecuteHandler = SubWindowOpenCommandCanExecute
                    };
                }
                return _subWindowOpenCommand;
            }
        }
        private void SubWindowOpenCommandExecute(object parameter)
        {
            // Checks the model's own monitor list count rather than MonitorList.Data.
            if (MainModel.OutputPortList.MonitorList.Count == 0)
            {
                // 警告「モニタデータが1つも設定されていません。」
                MessageBox.Show(Properties.Resources.RES_STR_WARN_MSG_6, Properties.Resources.RES_STR_WARN, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // EditData true means changes have not been sent yet; the sub-window is refused until
            // a successful send resets the flag.
            if (MainModel.EditData == true)
            {
                // 警告「無効にして編集しているデータがあるため表示できません」
                MessageBox.Show(Properties.Resources.RES_STR_WARN_MSG_1, Properties.Resources.RES_STR_WARN, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            else
            {
                if (Callback_SubWindowOpen != null)
                {
                    // Sub-window data is prepared only when a handler is attached, right before
                    // the event, so the handler sees current monitor data.
                    SubWindowList.SetMonitorData();
                    Callback_SubWindowOpen(this, EventArgs.Empty);
                }
            }
        }
        private bool SubWindowOpenCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Monitor data help command

        /// <summary>
        /// The help events carry no data; each help command only forwards the request to any
        /// attached handler.
        /// </summary>
        public event EventHandler Callback_MonitorDataHelp;

        private ICommand _monitorDataHelpCommand;
        public ICommand MonitorDataHelpCommand
        {
            get
            {
                if (_monitorDataHelpCommand == null)
                {
                    _monitorDataHelpCommand = new DelegateCommand
                    {
                        ExecuteHandler = MonitorDataHelpCommandExecute,
                        CanExecuteHandler = MonitorDataHelpCommandCanExecute
                    };
                }
                return _monitorDataHelpCommand;
            }
        }
        private void MonitorDataHelpCommandExecute(object parameter)
        {
            if (Callback_MonitorDataHelp != null)
            {
                Callback_MonitorDataHelp(this, EventArgs.Empty);
            }
        }
        private bool MonitorDataHelpCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Output function help command

        public event EventHandler Callback_OutputFunctionHelp;

        private ICommand _outputFunctionHelpCommand;
        public ICommand OutputFunctionHelpCommand
        {
            get
            {
                if (_outputFunctionHelpCommand == null)
                {
                    _outputFunctionHelpCommand = new DelegateCommand
                    {
                        ExecuteHandler = OutputFunctionHelpCommandExecute,
                        CanExecuteHandler = OutputFunctionHelpCommandCanExecute
                    };
                }
                return _outputFunctionHelpCommand;
            }
        }
        private void OutputFunctionHelpCommandExecute(object parameter)
        {
            if (Callback_OutputFunctionHelp != null)
            {
                Callback_OutputFunctionHelp(this, EventArgs.Empty);
            }
        }
        private bool OutputFunctionHelpCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Input function help command

        public event EventHandler Callback_InputFunctionHelp;

        private ICommand _inputFunctionHelpCommand;
        public ICommand InputFunctionHelpCommand
        {
            get
            {
                if (_inputFunctionHelpCommand == null)
                {
                    _inputFunctionHelpCommand = new DelegateCommand
                    {
                        ExecuteHandler = InputFunctionHelpCommandExecute,
                        CanExecuteHandler = InputFunctionHelpCommandCanExecute
                    };
                }
                return _inputFunctionHelpCommand;
            }
        }
        private void InputFunctionHelpCommandExecute(object parameter)
        {
            if (Callback_InputFunctionHelp != null)
            {
                Callback_InputFunctionHelp(this, EventArgs.Empty);
            }
        }
        private bool InputFunctionHelpCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Advanced setting help command

        public event EventHandler Callback_AdvancedSettingHelp;

        private ICommand _advancedSettingHelpCommand;
        public ICommand AdvancedSettingHelpCommand
        {
            get
            {
                if (_advancedSettingHelpCommand == null)
                {
                    _advancedSettingHelpCommand = new DelegateCommand
                    {
                        ExecuteHandler = AdvancedSettingHelpCommandExecute,
                        CanExecuteHandler = AdvancedSettingHelpCommandCanExecute
                    };
                }
                return _advancedSettingHelpCommand;
            }
        }
        private void AdvancedSettingHelpCommandExecute(object parameter)
        {
            if (Callback_AdvancedSettingHelp != null)
            {
                Callback_AdvancedSettingHelp(this, EventArgs.Empty);
            }
        }
        private bool AdvancedSettingHelpCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Monitor data auto-allocation command

        private ICommand _monitorDataAutoAllocationCommand;
        public ICommand MonitorDataAutoAllocationCommand
        {
            get
            {
                if (_monitorDataAutoAllocationCommand == null)
                {
                    _monitorDataAutoAllocationCommand = new DelegateCommand
                    {
                        ExecuteHandler = MonitorDataAutoAllocationCommandExecute,
                        CanExecuteHandler = MonitorDataAutoAllocationCommandCanExecute
                    };
                }
                return _monitorDataAutoAllocationCommand;
            }
        }
        private void MonitorDataAutoAllocationCommandExecute(object parameter)
        {
            // The model assigns monitor data automatically; then the monitor list and the shared
            // output port list are refreshed from it, in that order.
            MainModel.SetMonitorDataAutoAllocation();
            MonitorList.UpdateMonitorDataList();
            OutputPortList.UpdateOutputPortList();
        }
        private bool MonitorDataAutoAllocationCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Monitor data clear command

        private ICommand _monitorDataClearCommand;
        public ICommand MonitorDataClearCommand
        {
            get
            {
                if (_monitorDataClearCommand == null)
                {
                    _monitorDataClearCommand = new DelegateCommand
                    {
                        ExecuteHandler = MonitorDataClearCommandExecute,
                        CanExecuteHandler = MonitorDataClearCommandCanExecute
                    };
                }
                return _monitorDataClearCommand;
            }
        }
        private void MonitorDataClearCommandExecute(object parameter)
        {
            // The model setting and the displayed list are cleared separately, and both calls are
            // needed to keep them in step.
            MainModel.ClearMonitorDataSetting();
            MonitorList.ClearMonitorDataList();

            // カレントエラーを未クリアで残しているかもしれないので、エラーチェックを実施する
            ErrorList.ClearMonitorData();
            // If errors remain, the command jumps to the selected one; this path leaves EditData
            // unchanged, so the clear is not yet marked as a pending edit.
            if (ErrorList.GetErrorTotalCount() > 0)
            {
                // GetListIndex picks a position in the error list; the tab, status and row are
                // read at that same position and stored in the properties before the event is
                // raised.
                int index = ErrorList.GetListIndex();
                ErrorTabIndex = ErrorList.GetFunctionIndex(index);
                ErrorLineStatus = ErrorList.GetErrorStatus(index);
                ErrorLineIndex = ErrorList.GetLineIndex(index);
                Callback_JumpErrorLine(this, EventArgs.Empty);
            }
            else
            {
                if (Callback_ErrorDisplayOff != null)
                {
                    Callback_ErrorDisplayOff(this, EventArgs.Empty);
                }
                // Only an error-free state marks the clear as an edit for the send command to
                // transfer.
                MainModel.EditData = true;
            }

            // Refreshed on both paths because the port list is shared with the cleared monitor
            // list.
            OutputPortList.UpdateOutputPortList();
        }
        private bool MonitorDataClearCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Output function default setting command

        private ICommand _outputFunctionDefaultSettingCommand;
        public ICommand OutputFunctionDefaultSettingCommand
        {
            get
            {
                if (_outputFunctionDefaultSettingCommand == null)
                {
                    _outputFunctionDefaultSettingCommand = new DelegateCommand
                    {
                        ExecuteHandler = OutputFunctionDefaultSettingCommandExecute,
                        CanExecuteHandler = OutputFunctionDefaultSettingCommandCanExecute
                    };
                }
                return _outputFunctionDefaultSettingCommand;
            }
        }
        private void OutputFunctionDefaultSettingCommandExecute(object parameter)
        {
            // Same refresh order as monitor auto allocation: the function list first, then the
            // shared output port list.
            MainModel.SetOutputFunctionAutoAllocation();
            OutputFunctionList.UpdateOutputFunctionList();
            OutputPortList.UpdateOutputPortList();
        }
        private bool OutputFunctionDefaultSettingCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Input function default setting command

        private ICommand _inputFunctionDefaultSettingCommand;
        public ICommand InputFunctionDefaultSettingCommand
        {
            get
            {
                if (_inputFunctionDefaultSettingCommand == null)
                {
                    _inputFunctionDefaultSettingCommand = new DelegateCommand
                    {
                        ExecuteHandler = InputFunctionDefaultSettingCommandExecute,
                        CanExecuteHandler = InputFunctionDefaultSettingCommandCanExecute
                    };
                }
                return _inputFunctionDefaultSettingCommand;
            }
        }
        private void InputFunctionDefaultSettingCommandExecute(object parameter)
        {
            // Input function default setting process
            MainModel.SetInputFunctionAutoAllocation();
            // The input side has its own port list, so only the input lists are refreshed.
            InputFunctionList.UpdateInputFunctionList();
            InputPortList.UpdateInputPortList();
        }
        private bool InputFunctionDefaultSettingCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Send to controller command

        /// <summary>
        /// These events let the view show or hide its large error label and its wait indicator
        /// during a send.
        /// </summary>
        public event EventHandler Callback_ErrorDisplayOn;
        public event EventHandler Callback_ErrorDisplayOff;
        public event EventHandler Callback_WaitOn;
        public event EventHandler Callback_WaitOff;

        private ICommand _sendToControllerCommand;
        public ICommand SendToControllerCommand
        {
            get
            {
                if (_sendToControllerCommand == null)
                {
                    _sendToControllerCommand = new DelegateCommand
                    {
                        ExecuteHandler = SendToControllerCommandExecute,
                        CanExecuteHandler = SendToControllerCommandCanExecute
                    };
                }
                return _sendToControllerCommand;
            }
        }
        /// <summary>
        /// Runs a full check before sending. Error rows are rebuilt from the model, and blocking
        /// errors stop the send. Warnings ask the user. Only after that, and only if EditData is
        /// set, are parameters transferred.
        /// </summary>
        private void SendToControllerCommandExecute(object parameter)
        {
            // Clear the error information
            ErrorList.Clear();

            // Make error information (monitor data list)
            for (int i = 0; i < MonitorList.Data.Count; i++)
            {
                // Monitor data error information
                List<SettingErrorStatus> errorInformation = MainModel.GetMonitorDataErrorStatusList(MonitorList.Data[i].ListId);
                // ErrorEffect is reset for each row before the check, so a row loses its mark once
                // its errors are gone.
                MonitorList.Data[i].ErrorEffect = false;

                for (int j = 0; j < errorInformation.Count; j++)
                {
                    // Disabled monitor rows are neither listed as errors nor marked, even when the
                    // model reports errors for them; the error list stores the row index i, not
                    // ListId.
                    if (MonitorList.Data[i].IsEnabled == true)
                    {
                        // Add error monitor data list
                        ErrorList.Add(FunctionIndex.MonitorData, errorInformation[j], i);
                        MonitorList.Data[i].ErrorEffect = true;
                    }
                }
            }

            // Make error information (output function list)
            for (int i = 0; i < OutputFunctionList.Data.Count; i++)
            {
                // Output function error information
                List<SettingErrorStatus> errorInformation = MainModel.GetOutputFunctionErrorStatusList(OutputFunctionList.Data[i].ListId);
                // Output and input function rows are checked whatever their enabled state.
                OutputFunctionList.Data[i].ErrorEffect = false;

                for (int j = 0; j < errorInformation.Count; j++)
                {
                    // Add error output function list
                    ErrorList.Add(FunctionIndex.OutputFunction, errorInformation[j], i);
                    OutputFunctionList.Data[i].ErrorEffect = true;
                }
            }

            // Make error information (input function list)
            for (int i = 0; i < InputFunctionList.Data.Count; i++)
            {
                // Input function error information
                List<SettingErrorStatus> errorInformation = MainModel.GetInputFunctionErrorStatusList(InputFunctionList.Data[i].ListId);
                InputFunctionList.Data[i].ErrorEffect = false;

                for (int j = 0; j < errorInformation.Count; j++)
                {
                    // Add error input function list
                    ErrorList.Add(FunctionIndex.InputFunction, errorInformation[j], i);
                    InputFunctionList.Data[i].ErrorEffect = true;
                }
            }

            // Make error information (program setting)
            if(MainModel.CheckInputFunctionProgramStartSignalSetting() != SettingErrorStatus.NoError)
            {
                // The program start signal check gives one result for the whole model; when it
                // fails, input function rows 7 through 14 (eight rows) are each listed with
                // InvalidProgramNumberSetting and marked.
                for(int i = 7; i < 15; i++)
                {
                    ErrorList.Add(FunctionIndex.InputFunction, SettingErrorStatus.InvalidProgramNumberSetting, i);
                    InputFunctionList.Data[i].ErrorEffect = true;
                }
            }

            // Error check (large display)
            if (ErrorList.GetErrorCount() > 0)
            {
                // Any blocking error shows the large error display, jumps to the selected error
                // and ends the command after the message, so nothing is sent.
                if (Callback_ErrorDisplayOn != null)
                {
                    Callback_ErrorDisplayOn(this, EventArgs.Empty);
                }

                // Jump the error line
                int index = ErrorList.GetListIndex();
                ErrorTabIndex = ErrorList.GetFunctionIndex(index);
                ErrorLineStatus = ErrorList.GetErrorStatus(index);
                ErrorLineIndex = ErrorList.GetLineIndex(index);
                if (Callback_JumpErrorLine != null)
                {
                    Callback_JumpErrorLine(this, EventArgs.Empty);
                }

                // Error message
                MessageBox.Show(Properties.Resources.RES_STR_ERR_MSG_2, Properties.Resources.RES_STR_ERR, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            else
            {
                // No errors: if neither warning type is present, the large label is hidden and the
                // flow goes on to sending.
                if (ErrorList.CheckFieldBusWarning() == false && ErrorList.CheckSameSettingWarning() == false)
                {
                    if (Callback_ErrorDisplayOff != null)
                    {
                        Callback_ErrorDisplayOff(this, EventArgs.Empty); // The large label of error message is hide.
                    }
                }
                else
                {
                    // Error check (large display)
                    if (Callback_ErrorDisplayOn != null)
                    {
                        Callback_ErrorDisplayOn(this, EventArgs.Empty);
                    }

                    // Jump the error line
                    int index = ErrorList.GetListIndex();
                    ErrorTabIndex = ErrorList.GetFunctionIndex(index);
                    ErrorLineStatus = ErrorList.GetErrorStatus(index);
                    ErrorLineIndex = ErrorList.GetLineIndex(index);
                    if (Callback_JumpErrorLine != null)
                    {
                        Callback_JumpErrorLine(this, EventArgs.Empty);
                    }

                    // Error message
                    if (ErrorList.CheckFieldBusWarning() == true)
                    {
                        // Each warning type asks separately; Cancel on either one stops before
                        // sending, while OK on all of them lets the send go ahead with the
                        // warnings still displayed.
                        if (MessageBox.Show(Properties.Resources.RES_STR_WARN_MSG_3, Properties.Resources.RES_STR_WARN, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                    }

                    if (ErrorList.CheckSameSettingWarning() == true)
                    {
                        if (MessageBox.Show(Properties.Resources.RES_STR_WARN_MSG_2, Properties.Resources.RES_STR_WARN, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                    }
                }
            }

            // Send parameter to application
            if (MainModel.EditData == true)
            {
                // Wait label on
                if (Callback_WaitOn != null)
                {
                    // With no pending edit the check still runs, but nothing is sent and no wait
                    // display appears; otherwise the wait display is raised first and DoEvents
                    // lets the dispatcher draw it before the blocking transfer.
                    Callback_WaitOn(this, EventArgs.Empty);
                }
                DoEvents();

                // A failed transfer leaves EditData set, so the data stays pending for a later
                // send; success clears it. The wait display is turned off after either outcome.
                if (MainModel.SetParameterForApplication() == false)
                {
                    // Error message
                    MessageBox.Show(Properties.Resources.RES_STR_WARN_MSG_4, Properties.Resources.RES_STR_WARN, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    MainModel.EditData = false;
                }

                // Wait label off
                if (Callback_WaitOff != null)
                {
                    Callback_WaitOff(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Lets already queued higher-priority dispatcher work, such as rendering, run now: a
        /// nested frame is pushed, and a Background-priority callback, which runs after that work,
        /// sets Continue to false to end it.
        /// </summary>
        private void DoEvents()
        {
            var frame = new System.Windows.Threading.DispatcherFrame();
            // The frame is passed as the callback argument and cast back inside it.
            var cb = new System.Windows.Threading.DispatcherOperationCallback(obj =>
            {
                ((System.Windows.Threading.DispatcherFrame)obj).Continue = false;
                return null;
            });
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke
                (System.Windows.Threading.DispatcherPriority.Background, cb, frame);
            // PushFrame blocks here, processing messages, until the callback stops the frame.
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        private bool SendToControllerCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Send cancel command

        /// <summary>
        /// Raised by the cancel command; closing the window is left to the handler, and no pending
        /// edit is sent.
        /// </summary>
        public event EventHandler Callback_WindowClose;

        private ICommand _sendCancelCommand;
        public ICommand SendCancelCommand
        {
            get
            {
                if (_sendCancelCommand == null)
                {
                    _sendCancelCommand = new DelegateCommand
                    {
                        ExecuteHandler = SendCancelCommandExecute,
                        CanExecuteHandler = SendCancelCommandCanExecute
                    };
                }
                return _sendCancelCommand;
            }
        }
        private void SendCancelCommandExecute(object parameter)
        {
            // Close window
            if (Callback_WindowClose != null)
            {
                Callback_WindowClose(this, EventArgs.Empty);
            }
        }
        private bool SendCancelCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

        #region Jump error line command

        /// <summary>
        /// These three are plain auto-properties with no change notification; they hold the error
        /// last selected before Callback_JumpErrorLine was raised.
        /// </summary>
        public FunctionIndex ErrorTabIndex { get; set; }

        public int ErrorLineIndex { get; set; }

        public SettingErrorStatus ErrorLineStatus { get; set; }

        public event EventHandler Callback_JumpErrorLine;

        private ICommand _jumpErrorLineCommand;
        public ICommand JumpErrorLineCommand
        {
            get
            {
                if (_jumpErrorLineCommand == null)
                {
                    _jumpErrorLineCommand = new DelegateCommand
                    {
                        ExecuteHandler = JumpErrorLineCommandExecute,
                        CanExecuteHandler = JumpErrorLineCommandCanExecute
                    };
                }
                return _jumpErrorLineCommand;
            }
        }
        /// <summary>
        /// Does nothing without a handler or when there are no errors; otherwise it reads the
        /// selected error from the error list again each time, so repeated use follows whatever
        /// GetListIndex returns.
        /// </summary>
        private void JumpErrorLineCommandExecute(object parameter)
        {
            if (Callback_JumpErrorLine != null)
            {
                if (ErrorList.GetErrorTotalCount() > 0)
                {
                    // Get error information
                    int index = ErrorList.GetListIndex();
                    ErrorTabIndex = ErrorList.GetFunctionIndex(index);
                    ErrorLineStatus = ErrorList.GetErrorStatus(index);
                    ErrorLineIndex = ErrorList.GetLineIndex(index);

                    // Backwards to the standard with the error status
                    Callback_JumpErrorLine(this, EventArgs.Empty);
                }
            }
        }
        private bool JumpErrorLineCommandCanExecute(object parameter)
        {
            // Always true
            return true;
        }
        #endregion

    }
}
