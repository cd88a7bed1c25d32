using Common.DialogWindow.ViewModels;
using Common.Helper;
using EditArea.Models;
using EditArea.ViewModels;
using EventAggregator;
using static IFRegProtocol.FENROREXProtocol;
using Fenrorex.Sel.SelFunctionBlock;
using Microsoft.Practices.Unity;
using Monitor.ViewModels.FlagMonitor;
using Monitor.ViewModels.IntegerVariableMonitor;
using Monitor.ViewModels.RealNumberVariableMonitor;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using ProgramArea.Models;
using ProgramList.ViewModels;
using PropertyWindow.Models;
using PropertyWindow.ViewModels;
using Help.ViewModels;
using SelCommand;
using SelCommon.Enums;
using SelCommon.Models;
using ToolBox.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TaskStatus = IFRegProtocol.FENROREXProtocol.TaskStatus;

namespace ProgramArea.ViewModels
{
    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        #region "Member variables"
        /// <summary>
        /// Mode switching flag (true: During mode switching, false: Mode switching completed) 
        /// </summary>
        private bool isExecutingCommandToActiveProgram = true; 
        /// <summary>
        /// Notified subscribing UserControl item to processing subscribing to LoadLayoutRequest from CheckDiagram()
        /// </summary>
        public InteractionRequest<Notification> LoadLayoutRequest { get; } = new InteractionRequest<Notification>();
        /// <summary>
        /// Notified subscribing UserControl item to processing subscribing to SaveLayoutRequest from CheckDiagram()
        /// </summary>
        public InteractionRequest<Notification> SaveLayoutRequest { get; } = new InteractionRequest<Notification>();
        #endregion

        #region "Properties"
        /// <summary>
        /// collection of tab order
        /// </summary>
        public ObservableCollection<string> TabOrderItems { get; } = new ObservableCollection<string>();

        /// <summary>
        /// program fileIO management
        /// </summary>
        private ProgramAreaData _progAreaData { get; set; } = new ProgramAreaData();

        #endregion

        #region "EditArea and subroutine define area"

        /// <summary>
        /// List of all EditArea contents
        /// </summary>
        public List<EditAreaViewModel> EditAreaViewModelList { get; set; } = new List<EditAreaViewModel>();

        /// <summary>
        /// The collection of the uer-defined subroutine
        /// </summary>
        private Collection<SubroutineViewModelWithProgNo> ItemsSubroutineCollection { get; set; } = new Collection<SubroutineViewModelWithProgNo>();

        /// <summary>
        /// Indicates whether or not the login subroutine is already being used
        /// [0]:SUB201
        /// [1]:SUB202
        /// [2]:SUB203
        /// [3]:SUM204
        /// [4]:SUB205
        /// </summary>
        private List<bool> _usageSubroutineList = new List<bool>();

        /// <summary>
        /// Whether or not subroutine visible
        /// </summary>
        private bool _isSubroutineVisible = true;

        /// <summary>
        /// Selected subroutine number
        /// </summary>
        private int _selectedSubroutineNo = -1;

        #endregion

        #region "Notification Request"
        /// <summary>
        /// False until ProgramModel is recreated after file loading
        /// After file loading,there are some cases that this value comes to True  by the asynchronous processing
        /// </summary>
        private ManualResetEventSlim switchToRunModeCompleted = new ManualResetEventSlim(true);

        /// <summary>
        /// False until ProgramModel is recreated after file loading
        /// After file loading,there are some cases that this value comes to True  by the asynchronous processing
        /// </summary>
        private ManualResetEventSlim switchToEditModeCompleted = new ManualResetEventSlim(true);

        /// <summary>
        /// Lock object for the flag to monitor the recreation process of ProgramModel 
        /// </summary>
        private object lockIsSwitchingMode = new object();
        #endregion

        #region "LayoutManagement"
        private bool isNavigation = true;
        private bool _isEditAreaNavigation = true;
        private bool _isSubroutineNavigation = true;
        /// <summary>
        /// Used by TransferProgram as the pause after a running program has been stopped and before
        /// the transfer starts. At 1000 ms the transfer begins about one second after the stop
        /// returns.
        /// </summary>
        private readonly int _waitMillisecondsFromProgramStopToTransfer = 1000;
        #endregion

        #region "Functions"
        /// <summary>
        /// Constructor of ProgramAreaViewModel
        /// </summary>
        /// <param name="container">object for dependency resolver</param>
        /// <param name="ea">object of Prism PubSub interface</param>
        public ProgramAreaViewModel(IUnityContainer container, IEventAggregator ea)
        {
            #region "Define container and event aggregator and lazy"
            _container = container;
            _ea = ea;
            // receive event for open program is clicked
            ea.GetEvent<OpenProgramEvent>().Subscribe(OpenEditArea, ThreadOption.UIThread);
            // receive event for new create program
            ea.GetEvent<NewProjectEvent>().Subscribe(NewCreate);
            // receive event for starting detail help
            ea.GetEvent<ShowDetailHelpEvent>().Subscribe(ReceiveShowDetailHelpRequest, ThreadOption.UIThread);
            // receive event for edit user definition
            ea.GetEvent<EditUserDefEvent>().Subscribe(ExecuteEditUserDefCommand, ThreadOption.UIThread);
            // receive event for create subroutine
            ea.GetEvent<CreateUserDefEvent>().Subscribe(CreateUserDefinition, ThreadOption.UIThread);
            // receive event for selecting subroutine
            ea.GetEvent<SelectedSubroutineItemChangedEvent>().Subscribe(SelectSubroutineItem);
            // receive event for selecting subroutine SM
            ea.GetEvent<SelectedUISubroutineItemChangedEvent>().Subscribe(SelectSubroutineItem, ThreadOption.UIThread);
            // receive event for create new subroutine
            ea.GetEvent<CreateSubroutineEvent>().Subscribe(ExecuteCreateSubroutineCommand, ThreadOption.UIThread);
            // receive event for save as event
            ea.GetEvent<SaveAsEvent>().Subscribe(SaveAsEvent);

            // list of ItemArrayViewModel from data viewmodel's list of ItemArrayInfo
            Lazy<ObservableCollection<ItemArrayViewModel>> initializeViewModelItems = new Lazy<ObservableCollection<ItemArrayViewModel>>(
                () => new ObservableViewModelCollection<ItemArrayViewModel, ItemArrayInfo>(_progAreaData.ItemCollection, ItemCreator));

            _itemCollection = initializeViewModelItems;
            // Keeps ActiveTabName and IsUserDefinitionModified in step with the shared data
            // object.
            _progAreaData.PropertyChanged += ActiveTabNameIsModifiedChanged;
            TabOrderItems.CollectionChanged += TabOrderItems_CollectionChanged;
            // Reading Value here builds the wrapped collection at once, so ItemCreator runs for
            // every item already in _progAreaData.ItemCollection. ItemCreator uses _ea, which is
            // why _ea is assigned before this line.
            _itemCollection.Value.CollectionChanged += Items_CollectionChanged;
            // FileIO works on the same _progAreaData instance as the item collection and tab
            // order.
            _fileIo = new FileIO(ea, _progAreaData);
            // run-state monitoring of the project's programs (MonitorProjectOpen/Close follow the project)
            new ProgramArea.RunMonitor.RunMonitorThread(_progAreaData).StartMonitor();
            #endregion
            #region "initialize Each Viewmodel"
            // Set ProgramListViewModel
            ProgramListVM = new ProgramListViewModel(_ea, _progAreaData.ProgramListData);

            // Set ItemToolBoxViewModel
            ToolBoxViewModel = new ItemToolBoxViewModel(EditType.Program, container, ea, null, DeleteUserDefined, EditUserDefined, ExpandUserDefined);

            // Set PropertyWindowViewModel
            PropertyWindowViewModel = new PropertyWindowViewModel(EditType.Program, new PropertyWindowItem(), ea);

            // Set HelpViewModel
            HelpViewModel = container.Resolve<HelpViewModel>(new ParameterOverride("editType", EditType.Program));
            #endregion

            // Initialize DelegateCommand used in ribbonArea
            InitializeDelegateCommand();
        }


        /// <summary>
        /// Delete all Item when Reset of TabList is executed
        /// </summary>
        /// <param name="sender">raise of this event</param>
        /// <param name="e">information for NotifyCollectionChanged event</param>
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Need refresh layout when TabList is reset
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no list of removed items, so the subroutine entries gathered by
                // ItemCreator are dropped all at once. They are gathered again as items are
                // recreated.
                ClearItemsSubroutineCollection();
            }
        }

        /// <summary>
        /// Creator of ItemArrayViewModel
        /// </summary>
        /// <param name="item">ItemArrayInfo that is base class of viewmodel</param>
        /// <returns>created ItemArrayViewModel</returns>
        private ItemArrayViewModel ItemCreator(ItemArrayInfo item)
        {
            // if item is subroutine, add to subroutine list
            CreateSubroutineCollection(item);
            // CreateSubroutineCollection runs for every item the wrapped collection creates a view
            // model for. A Reset therefore has to clear the subroutine collection (see
            // Items_CollectionChanged), or the rebuilt items would add their subroutines a second
            // time.
            return new ItemArrayViewModel(item, _ea);
        }

        /// <summary>
        /// Processing when swotch/delete of TabItem
        /// </summary>
        /// <param name="progNo">program number of editting one</param>
        private void CloseTabChanged(string progNo)
        {
            // Without program list data, neither the read flag nor the tab order is touched.
            if (_progAreaData.ProgramListData == null)
            {
                return;
            }
            _progAreaData.ProgramListData.ChangeIsRead(progNo, false);
            // The read flag is cleared before the program leaves the tab order.
            _progAreaData.TabOrderItems.Remove(progNo);
        }

        /// <summary>
        /// TabOrderItems Change processing.Protection when PropertyChagedEvent is fired in other threads
        /// At tab switching and OpenTab, AddTab is fired from OrderedTabSynchronizationBehavior on another thread.
        /// </summary>
        /// <param name="sender">raise of this event</param>
        /// <param name="e">information for NotifyCollectionChanged event</param>
        private void TabOrderItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only the first added item is forwarded. "as string" yields null for an item that is
            // not a string.
            if ((e.Action == NotifyCollectionChangedAction.Add) && (e.NewItems != null) && (e.NewItems.Count > 0))
            {
                _progAreaData.AddTabOrder(e.NewItems[0] as string);
            }

            // Reset carries no item list, so the whole tab order is cleared. Remove, Replace and
            // Move are not forwarded.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                _progAreaData.ClearTabOrder();
            }
        }

        /// <summary>
        /// processing for change of ActiveTabName
        /// </summary>
        /// <param name="sender">raise of this event</param>
        /// <param name="e">information for PropertyChanged event</param>
        void ActiveTabNameIsModifiedChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings, so renaming the property on
            // ProgramAreaData stops this update without a compile error.
            if ("ActiveTabName" == e.PropertyName)
            {
                ActiveTabName = _progAreaData.ActiveTabName;
            }

            // ユーザ定義の編集中を示す状態を更新
            if ("IsUserDefinitionModified" == e.PropertyName)
            {
                IsUserDefinitionModified = _progAreaData.IsUserDefinitionModified;
            }
        }
        #endregion

        #region "program management function"
        /// <summary>
        /// Notify the active program to monitor
        /// </summary>
        private void NotifyActiveProgramToMonitor()
        {
            // The active model is read once, so all three monitors receive the same program. With
            // no active program, each gets a null id and a null model.
            ProgramModel activeProgramModel = ActiveProgramModel;

            // Unity can build an unregistered concrete type on Resolve. The check keeps a new,
            // separate monitor instance from being created when none is registered.
            if (_container.IsRegistered<FlagGroupViewModel>())
            {
                _container.Resolve<FlagGroupViewModel>().SetActiveProgram(activeProgramModel?.ProgramId, activeProgramModel);
            }
            if (_container.IsRegistered<IntegerVariableGroupViewModel>())
            {
                _container.Resolve<IntegerVariableGroupViewModel>().SetActiveProgram(activeProgramModel?.ProgramId, activeProgramModel);
            }
            if (_container.IsRegistered<RealNumberVariableGroupViewModel>())
            {
                _container.Resolve<RealNumberVariableGroupViewModel>().SetActiveProgram(activeProgramModel?.ProgramId, activeProgramModel);
            }
        }

        /// <summary>
        /// Open EditArea
        /// </summary>
        /// <param name="value">program name and full path</param>
        private void OpenEditArea(OpenProgramValue value)
        {
            // A null request is ignored.
            if (value == null)
            {
                return;
            }

            // Call You using the program_data instead of the program name and file path
            if (_progAreaData.ExistsTab(value.Name) == false)
            {
                // A null result is treated as a tab that already exists, and nothing is added.
                ItemArrayInfo item = _progAreaData.OpenEditArea(value.Name);
                if (item == null)
                {
                    _log.Info($"EditArea already exists. val:{value.Name}");
                    // The tab already exists. Do not make the double open
                }
                else
                {
                    FileIO.InternalProgCollection.Add(item);
                }
            }
            // The program is marked as read even when its tab already existed.
            _progAreaData.ProgramListData.ChangeIsRead(value.Name, true);
        }


        /// <summary>
        /// SEL program common processing of save and transfer
        /// </summary>
        /// <param name="programModel">program to execute</param>
        /// <param name="stepData">step data</param>
        /// <param name="needSync">true then need symbolSync</param>
        /// <returns>success = true, failure = false</returns>
        private SelProgramGenerationCommonResult SelProgramGenerationCommon(ProgramModel programModel, out Collection<StepData> stepData, bool needSync)
        {
            // This overload always requests the symbol check.
            return SelProgramGenerationCommon(programModel, out stepData, needSync, true);
        }

        /// <summary>
        /// SEL program common processing of save and transfer
        /// </summary>
        /// <param name="programModel">program to execute</param>
        /// <param name="stepData">step data</param>
        /// <param name="needSync">true then need symbolSync</param>
        /// <param name="needSymbolChk">true then need symboleChenk</param>
        /// <returns>success = true, failure = false</returns>
        private SelProgramGenerationCommonResult SelProgramGenerationCommon(ProgramModel programModel, out Collection<StepData> stepData, bool needSync, bool needSymbolChk)
        {
            // stepData stays null on every early return. Callers only compare the result with
            // EMPTY_DEFINITION and otherwise detect failure through stepData == null.
            stepData = null;
            //check if modified idItem data is complete
            FileIO.UpdateIsPropertyCompleted();
            // This runs after UpdateIsPropertyCompleted so the check sees the refreshed completion
            // flags.
            if (!RemindUnsetItemProperty(programModel))
            {
                _log.Error($"IsAllItemPropertyCompleted is false.");
                return SelProgramGenerationCommonResult.NOT_ALL_PROPERTY_COMPLETED;
            }

            //check idItem
            if (programModel.IdDictionary.Count <= 5)
            {
                return SelProgramGenerationCommonResult.EMPTY_DEFINITION;
            }

            // The symbol merge and sync happen only when the symbol check is requested and a
            // controller is connected. Offline, the code goes straight to the unsaved-project
            // check.
            if (needSymbolChk && StartupData.IsConnectController)
            {
                //Properties are reflected only in the edited section
                DisplayMergeSymbol(false);

                // 保存、転送実行前に変数（F,I,D）記号・ラベル記号の整合チェックと更新を行う
                // 例えば、保存したプロジェクトをダウンロードした後に編集エリアとコントローラの記号とのズレを吸収する
                if (needSync)
                {
                    bool isAbleToSync = true;
                    bool isAbleToGetSymbolRest = true;
                    Dictionary<string, string> mergedSymbols = _progAreaData.GetMergedDictionary();
                    bool isSymbolChanged;
                    ErrorData errData;
                    string[] symbols = StartupData.Symbols;
                    // Symbols are synced into a local copy. StartupData.Symbols is replaced only
                    // when the sync succeeds and reports a change, so a failed sync leaves it as
                    // it was.
                    if (ProgramModel.ProgramSymbolSync(ref symbols, mergedSymbols, out isSymbolChanged, out errData))
                    {
                        if (isSymbolChanged)
                        {
                            // シンボルが更新されたので通知する
                            StartupData.Symbols = symbols;
                            _ea.GetEvent<SymbolChangeEvent>().Publish();
                        }
                    }
                    else
                    {
                        DisplayCommandError(errData);
                        isAbleToSync = false;
                    }

                    int symbolrest;
                    // シンボル残量を記録しておく
                    // System変数保存
                    SelCommand.SelCommand selCommand = new SelCommand.SelCommand();
                    // The remaining symbol count is queried even when the sync failed, so both
                    // command errors can be shown before COMMAND_FAIL is returned.
                    if (selCommand.GetSymbolRest(out symbolrest, out errData))
                    {
                        StartupData.DefaultSymbolRest = symbolrest;
                        _progAreaData.RecalcSymbolRest();
                    }
                    else
                    {
                        DisplayCommandError(errData);
                        isAbleToGetSymbolRest = false;
                    }

                    if (!isAbleToSync || !isAbleToGetSymbolRest)
                    {
                        return SelProgramGenerationCommonResult.COMMAND_FAIL;
                    }
                }
            }
            // 編集中、プロジェクトを上書き保存していない場合、ユーザーに保存・転送を続行するか確認する
            if (FileIO.IsEdited
                && (RemindUnsavedPrjYesNo() != ReturnConfirmation.OK))
            {
                // 「いいえ」入力
                return SelProgramGenerationCommonResult.REJECT_PROJECT_SAVE;
            }

            // Step data is generated only after the user has accepted continuing with an unsaved
            // project. A "No" returns REJECT_PROJECT_SAVE with stepData still null.
            stepData = programModel.GenerateStepData(false);
            if (stepData == null)
            {
                _log.Error($"GenerateStepData() failed.");
                ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "programTabRibbon", "ErrGenerateProgram", "OkButton");
                return SelProgramGenerationCommonResult.GENERATE_STEPDATA_FAIL;
            }
            return SelProgramGenerationCommonResult.SUCCESS;
        }

        /// <summary>
        /// プロジェクト内のプログラム毎の図形の能動的チェックの内容を記述
        /// 図形の定義1つだけでは判別困難な事象を検出することが目的
        /// </summary>
        public SelProgramGenerationCommonResult CheckDiagramsGlobally(out Object option)
        {
            // option stays null unless a subroutine-only program is found.
            option = null;

            // サブルーチンのみ、を定義してあるプログラムチェック
            if (FileIO.IsAnySubroutineOnlyProgram(out option))
            {
                return SelProgramGenerationCommonResult.SUBROUTINE_WITHOUT_EXEC_IN_MAIN;
            }

            // 定義されているプログラムをチェック
            if (!FileIO.IsAnyValidDiagram())
            {
                // No valid main diagram, but a user-defined item with more than five entries,
                // gives a separate result from a project with no definitions at all.
                if (EditAreaModel.UserDefinedItemArray.Any(item => item != null && item.IdDictionary.Count > 5))
                {
                    return SelProgramGenerationCommonResult.USERITEMEXISTS_BUT_NO_MAIN_DIAGRAMS;
                }
                return SelProgramGenerationCommonResult.NO_DEFINITION;
            }

            return SelProgramGenerationCommonResult.SUCCESS;
        }
        /// <summary>
        /// True if the program is running
        /// </summary>
        /// <param name="progModel">program model</param>
        /// <param name="taskList">task list</param>
        /// <returns>true if running</returns>
        private bool IsRunningProgram(ProgramModel progModel, List<TaskStatus> taskList)
        {
            bool ret = false;
            // change to running when program is running
            if (taskList.Any(t => t.PrgNo == progModel.ProgramId && t.Status != IFRegProtocol.FENROREXProtocol.TaskStatusType.NONE))
            {
                ret = true;
            }
            return ret;
        }
        #region "Save program for SEL program"
        /// <summary>
        /// Save program for SEL program
        /// </summary>
        public void SaveSelProgram()
        {
            _log.Info("Click save program button.");
            // First throws InvalidOperationException when no tab matches ActiveTabName, so this
            // path relies on an active tab existing.
            ItemArrayViewModel tab = TabList.First(t => t.ProgNo == ActiveTabName);

            Collection<StepData> stepData;
            // needSync is false, so saving only merges symbols for display and skips the
            // controller sync and symbol-rest query.
            if (SelProgramGenerationCommon(tab.ProgModel, out stepData, false) == SelProgramGenerationCommonResult.EMPTY_DEFINITION)
            {
                ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "programTabRibbon", "ErrEmptyDefinition", "OkButton");
                return;
            }
            // All results other than SUCCESS leave stepData null, and those paths have already
            // logged or shown their own message.
            if (stepData == null)
            {
                _log.Error($"StepDataGeneration returned null.");
                return;
            }

            // Convert from step data to program data
            Collection<string> programData;
            if (!ConvertStepDataToProgram(tab.ProgModel, stepData, out programData))
            {
                _log.Error($"ConvertStepDataToProgram() failed.");
                ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "programTabRibbon", "ErrGenerateProgram", "OkButton");
                return;
            }

            // Selecting a folder
            string filePath = null;
            // Cancelling the chooser returns without any message.
            if (!(choosers.SaveFileChooseLogic(ref filePath, choosers.ShowSaveSelFileChooser, "SaveProgramTitle", "", null)))
            {
                _log.Info($"User canceled file save at file choose");
                return;
            }
            // The chosen folder becomes the starting folder for the next program file chooser.
            FileChoosers.InitialSelProgramFileDir = Path.GetDirectoryName(filePath);

            // Save program
            string messageKey = "SaveErrorMessage";
            List<string> errorReasonMessages = new List<string>();
            bool isProtectedFile = false;
            // The out parameter replaces messageKey, so the initial value is only a default for
            // the compiler.
            if (!SaveProgram(tab.ProgNum, programData, filePath, out isProtectedFile, out messageKey, ref errorReasonMessages))
            {
                // A protected-file failure returns without the error dialog shown below.
                if (isProtectedFile)
                {
                    return;
                }

                _log.Error("ProgramSave() failed.");
                if (errorReasonMessages.Count > 0)
                {
                    ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "SaveProgramTitle", messageKey, "OkButton", errorReasonMessages.ToArray());
                }
                else
                {
                    ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "SaveProgramTitle", messageKey, "OkButton");
                }

                return;
            }

            // Save completion is published only after a successful write.
            _ea.GetEvent<SelSaveCompleteEvent>().Publish();
        }
        #endregion

        #region "Transfer program for SEL program"
        /// <summary>
        /// Transfer the program for SEL program
        /// </summary>
        public async Task TransferProgram()
        {
            _log.Info("Click transfer program button.");

            // FirstOrDefault lets a missing active tab end in the "ProgramNotSelected" message
            // instead of an exception.
            ItemArrayViewModel tab = TabList.FirstOrDefault(t => t.ProgNo == ActiveTabName);
            if (tab != null)
            {
                Collection<StepData> stepData;
                if (SelProgramGenerationCommon(tab.ProgModel, out stepData, true) == SelProgramGenerationCommonResult.EMPTY_DEFINITION)
                {
                    ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "programTabRibbon", "ErrEmptyDefinition", "OkButton");
                    return;
                }
                if (stepData == null)
                {
                    _log.Error($"StepDataGeneration returned null.");
                    return;
                }

                // Task status is read after step data exists, so a generation failure never
                // reaches the controller.
                List<TaskStatus> taskList = await GetTaskStatus();
                if (taskList == null)
                {
                    _log.Error($"GetTaskStatus returned null.");
                    return;
                }

                // time-consuming-processing
                BusyIndicatorManager busyIndicatorManager = _container.Resolve<BusyIndicatorManager>();

                // A running program is transferred only after the user confirms and the stop
                // succeeds. Cancelling returns with no transfer.
                if (IsRunningProgram(tab.ProgModel, taskList))
                {
                    _log.Debug(tab.ProgNo + " is running.");
                    if (ShowDialogWindow(MessageType.INFO, DefaultFocus.OK, "programTabRibbon", "IsTransferRunningProgramMsg", "OkButton", "CancelButton") == ReturnConfirmation.OK)
                    {
                        // The busy indicator covers the stop step. It is started again before the
                        // background transfer.
                        busyIndicatorManager?.Start(true);
                        // If the stop fails, the busy indicator is ended and the transfer is
                        // abandoned.
                        if (!await StopProgram(tab.ProgModel))
                        {
                            busyIndicatorManager?.End();
                            return;
                        }
                        // The fixed pause between a successful stop and the transfer.
                        await Task.Delay(_waitMillisecondsFromProgramStopToTransfer);
                    }
                    else
                    {
                        _log.Info("User canceled to transfer program.");
                        return;
                    }
                }

                busyIndicatorManager?.Start(true);
                // The transfer runs through ExecuteCommandBackground, and the busy indicator is
                // ended only after it has been awaited.
                var result2 = await ExecuteCommandBackground<Collection<StepData>, ProgramModel.TransferProgramResult, ErrorData>(tab.ProgModel, stepData,
                    (ProgramModel model, Collection<StepData> steps) =>
                    {
                        return model.ProgramTransfer(steps);
                    });
                busyIndicatorManager?.End();

                var result3 = result2.Result;

                if (result3 == ProgramModel.TransferProgramResult.NO_STEP_DATA)
                {
                    _log.Info($"StepDataGeneration returned no stepdata.");
                    ShowDialogWindow(MessageType.INFO, DefaultFocus.OK, "programTabRibbon", "NoStepData", "OkButton");
                }
                else if (result3 == ProgramModel.TransferProgramResult.CONVERT_STEP_DATA_FAIL)
                {
                    _log.Error($"ConvertStepDataToProgram() failed.");
                    ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "programTabRibbon", "ErrGenerateProgram", "OkButton");
                }
                else if (result3 == ProgramModel.TransferProgramResult.TRANSFER_PROGRAM_FAIL)
                {
                    _log.Error($"ProgramTransfer() failed.");
                    DisplayCommandError(result2.ErrorData);
                }
                else
                {
                    ShowDialogWindow(MessageType.INFO, DefaultFocus.OK, "programTabRibbon", "ProgramTransferComplete", "OkButton");
                    // CanWriteROM is set only after a successful transfer.
                    CanWriteROM = true;
                    _ea.GetEvent<TransferCompleteEvent>().Publish(true);

                    // The root transaction is committed before the history is cleared, so no undo
                    // step leads back past the transferred state.
                    tab.ProgModel._UndoManager.RootTransaction?.Commit();
                    tab.ProgModel._UndoManager.ClearHistory();

                    _log.Info("Program transfer successfully completed.");
                }
            }
            else
            {
                ShowDialogWindow(MessageType.INFO, DefaultFocus.OK, "programTabRibbon", "ProgramNotSelected", "OkButton");
            }
        }
        #endregion

        #region "Save all program"
        /// <summary>
        /// Save all program
        /// </summary>
        public void SaveAllSelProgram()
        {
            _log.Info("Clicked save all program button.");

            if (!IsAllSelProgramCommonCheckOK()) return;

            // The comparer orders the programs by number, so they are converted and written in
            // that order.
            SortedDictionary<ProgramModel, Collection<StepData>> stepDataModelPairs =
                new SortedDictionary<ProgramModel, Collection<StepData>>(new ProgramModelNumberComparer());
            if (GenerateAllSelPrograms(stepDataModelPairs) == false)
            {
                return;
            }

            // One program with null or empty step data aborts the whole save-all.
            if ((stepDataModelPairs == null) || (stepDataModelPairs.Count == 0)
                || stepDataModelPairs.Any(kvpair => kvpair.Value == null || kvpair.Value.Count == 0))
            {
                _log.Error($"StepDataGeneration returned null.");
                return;
            }

            // Convert from step data to program data
            Collection<string> programData;
            if (!ConvertAllStepDataToProgram(stepDataModelPairs, out programData))
            {
                _log.Error($"ConvertStepDataToProgram() failed.");
                ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "programTabRibbon", "ErrGenerateProgram", "OkButton");
                return;
            }

            // Selecting a folder
            string filePath = null;
            // The save-all file extension is passed to the chooser.
            if (!choosers.SaveFileChooseLogic(ref filePath, choosers.ShowSaveAllSelFileChooser, "SaveAllProgramTitle", "", StartupData.ALLSaveFileExtention))
            {
                _log.Info($"User canceled file save at file choose");
                return;
            }
            FileChoosers.InitialSelProgramFileDir = Path.GetDirectoryName(filePath);

            // Save program
            string messageKey = "SaveErrorMessage";
            List<string> errorReasonMessages = new List<string>();
            bool isProtectedFile = false;
            if (!SaveAllProgram(programData, filePath, out isProtectedFile, out messageKey, ref errorReasonMessages))
            {
                // A protected-file failure returns without the error dialog shown below.
                if (isProtectedFile)
                {
                    return;
                }

                _log.Error("ProgramSave() failed.");
                if (errorReasonMessages.Count > 0)
                {
                    ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "SaveAllProgramTitle", messageKey, "OkButton", errorReasonMessages.ToArray());
                }
                else
                {
                    ShowDialogWindow(MessageType.ERROR, DefaultFocus.OK, "SaveAllProgramTitle", messageKey, "OkButton");
                }

                return;
            }

            // Save completion is published only after a successful write.
            _ea.GetEvent<SelSaveCompleteEvent>().Publish();
        }
        #endregion

        #endregion
    }
}
