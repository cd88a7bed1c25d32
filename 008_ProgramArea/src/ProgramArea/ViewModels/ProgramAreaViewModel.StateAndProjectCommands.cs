/*
 * Holds the run-state flags and the project, program-area and transfer commands of the program
 * area view model, as one part of a partial class. InitializeDelegateCommand subscribes the flags
 * to outside sources: StartupData, ExecuteProgramInfo.Instance, the program list data and the
 * ProgramModel of each open tab. It then calls the Create methods that build the commands. Each
 * command shown pairs an Execute method, which logs the localized button name and calls a worker
 * method, with a CanExecute predicate. ObservesProperty ties each predicate to the flags, so their
 * change notifications make the UI re-query the command. Most predicates require Mode.EDIT, and
 * several also need an open project, an active program or a controller connection.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using Prism.Commands;
using Common.DialogWindow.ViewModels;
using Common.Globalization;
using EventAggregator;
using log4net;
using Microsoft.Practices.Unity;
using Prism.Events;
using ProgramArea.Models;
using ProgramList.ViewModels;
using SelCommon.Models;
using EditArea.Models;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using EditArea.ViewModels;
using System.Collections.Concurrent;
using System.Media;
using System.Windows.Threading;

namespace ProgramArea.ViewModels
{
    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Backing fields for the notifying properties below. Assign through the properties, not
        /// the fields, or no change notification is raised and the commands that observe the
        /// property are never re-queried.
        /// </summary>
        private bool isConnectController;
        private bool isSafetyCircuit;
        private Mode mode;
        private bool isOpenProject;
        private bool isAnyProgramRunning;
        private bool isAnyProgramModified;
        private bool isProgramListModified;
        private IFRegProtocol.FENROREXProtocol.TaskStatusType? activeProgramTaskStatus;
        private DiagramItemViewModel selectedItemViewModel;
        private bool isExecutingCommandToAnyProgram;
        private bool isStoppingAllProgram;
        private bool canWriteROM;
        private bool isUseSample;
        private bool isSwitchingToRunMode;
        private bool isSwitchingToEditMode;
        private string lastActiveTabNameToExecute;
        private string lastActiveTabNameInRunMode;
        private bool _isExecuteReinitialize;
        private SubroutineViewModelWithProgNo _itemSubroutineCollection;
        private bool _isActiveSubroutine;
        private bool _isFocusSubroutine;
        private bool _isUserDefinitionModified;
        private Lazy<ObservableCollection<ItemArrayViewModel>> _itemCollection;
        private EditAreaViewModel _activeEditAreaViewModel;
        private bool _isFrontOfToolbox;
        private string _activeTabName;
        private ProgramModel _activeProgramModel;
        private IUnityContainer _container;
        private IEventAggregator _ea;
        private FileIO _fileIo;

        #endregion

        #region Methods

        /* ******************************************************************
         * [メソッド名]       		InitializeDelegateCommand
         * [処理概要]       		DelegateCommandを初期化
         * [引数]               なし
         * [戻り値]              なし
        **************************************************************** */
        private void InitializeDelegateCommand()
        {
            // コントローラと接続状態
            SelCommon.Models.StartupData.PropertyChanged += (sender, e) =>
            {
                // Runs on every StartupData property change, whatever its name. Both StartupData
                // handlers fire together and each re-copies its own value.
                IsConnectController = SelCommon.Models.StartupData.IsConnectController;
            };
            // The handler only reacts to later changes, so the current value is read once here to
            // start in step with StartupData.
            this.IsConnectController = SelCommon.Models.StartupData.IsConnectController;

            // コントローラ安全回路有無
            SelCommon.Models.StartupData.PropertyChanged += (sender, e) =>
            {
                IsSafetyCircuit = SelCommon.Models.StartupData.IsSafetyCircuit;
            };
            this.IsSafetyCircuit = SelCommon.Models.StartupData.IsSafetyCircuit;

            // The container is asked for ExecuteProgramInfo before its static Instance is read
            // below. The object returned by Resolve is not kept.
            _container.Resolve<SelCommon.Models.ExecuteProgramInfo>();
            SelCommon.Models.ExecuteProgramInfo.Instance.PropertyChanged += (sender, e) =>
            {
                // Mode gates most CanExecute predicates in this class, so copying it on each
                // ExecuteProgramInfo change keeps command enablement in step with mode switches
                // made elsewhere.
                this.Mode = SelCommon.Models.ExecuteProgramInfo.Instance.Mode;
            };
            this.Mode = SelCommon.Models.ExecuteProgramInfo.Instance.Mode;

            this.ProgramListVM.Items.CollectionChanged += CollectionChanged_ProgramList;

            // This list is captured by the TabList handler and records which ProgramModels
            // currently carry the ReInitializePropertyChanged subscription, so each model is
            // subscribed exactly once and unsubscribed when its tab goes away.
            List<ProgramModel> openedProgramModel = new List<ProgramModel>();
            this.TabList.CollectionChanged += (sender, e) =>
            {
                List<ProgramModel> currentOpenedProgramModels = this.TabList.Select(t => t.ProgModel).ToList();
                // Diffs the recorded models against the models behind the tabs now open. Example:
                // recorded [A, B] and tabs now [A, C] gives remove = [B] and add = [C]. B is
                // unsubscribed, C is subscribed, and the list ends as [A, C].
                List<ProgramModel> removeProgramModels = openedProgramModel.Where(p => !currentOpenedProgramModels.Contains(p)).ToList();
                removeProgramModels.ForEach(p => p.PropertyChanged -= ReInitializePropertyChanged);
                openedProgramModel.RemoveAll(p => removeProgramModels.Contains(p));
                var addProgramModels = currentOpenedProgramModels.Where(p => !openedProgramModel.Contains(p)).ToList();
                // Subscribing only the models not yet recorded keeps a model that stays open from
                // getting a second handler, which would run the recomputation twice per change.
                addProgramModels.ForEach(p => p.PropertyChanged += ReInitializePropertyChanged);
                openedProgramModel.AddRange(addProgramModels);
                // Opening or closing a tab changes the result of the Any scans without any model
                // raising PropertyChanged. Both flags are therefore recomputed directly, with a
                // null sender that the handler never reads.
                this.ReInitializePropertyChanged(null, new PropertyChangedEventArgs("TaskStatus"));
                this.ReInitializePropertyChanged(null, new PropertyChangedEventArgs("IsModified"));
            };

            // PRGL IsModify変更
            _progAreaData.ProgramListData.PropertyChanged += (sender, e) =>
            {
                // ProgramListData raises changes for other properties too. Only IsModify feeds
                // IsProgramListModified, which SaveCommand observes.
                if (e.PropertyName == "IsModify")
                {
                    this.IsProgramListModified = _progAreaData.ProgramListData.IsModify;
                }
            };

            // ShowPropertyWindow
            _ea.GetEvent<ShowPropertyWindowEvent>().Subscribe(SelectedItemChanged);

            // プロジェクトのコマンド
            this.CreateNewCommand();
            this.CreateOpenCommand();
            this.CreateSaveCommand();
            this.CreateSaveAsCommand();
            this.CreateCloseCommand();

            // プログラムエリアのコマンド
            this.CreateDiagramDataExportCommand();
            this.CreateDiagramDataImportCommand();
            this.CreateUserDefinedItemExportCommand();
            this.CreateUserDefinedItemImportCommand();
            this.Create_CreateSubroutineCommand();
            this.CreateTransferProgramCommand();
            this.CreateTransferAllProgramCommand();
            this.CreateSaveProgramCommand();
            this.CreateSaveAllProgramCommand();
            this.CreateFlashRomWriteCommand();
            this.Create_CreateUserDefCommand();
            this.CreateEditUserDefCommand();
            this.CreateReinitializeDataCommand();
            this.CreateCompareProgramCommand();

            // オペレーションエリアのコマンド
            this.CreateSwitchModeCommand();
            this.CreateSwitchTraceModeCommand();
            this.CreateRunProgramCommand();
            this.CreateStepRunProgramCommand();
            this.CreatePauseProgramCommand();
            this.CreateStopProgramCommand();
            this.CreateStopAllProgramCommand();
            this.CreateBreakPointCommand();
            this.CreateRemoveAllBreakPointCommand();

            // MonitorAreaのコマンド
            this.CreateViewSubroutineCommand();

            // 下部サブルーチンエリアのコマンド
            this.CreateShowNavigationCommand();
            this.CreateShowOptionDialogCommand();
        }

        /// <summary>
        /// One handler serves both the per-model subscriptions and the direct calls from the
        /// TabList handler. It ignores sender and rescans every open tab, so the result is the same
        /// whichever model changed.
        /// </summary>
        private void ReInitializePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TaskStatus")
            {
                // A program counts as running in any status other than TaskStatusStopping.
                // Example: tab statuses [Stopping, Running] give true, and [Stopping, Stopping]
                // give false. With no tabs open, Any returns false.
                this.IsAnyProgramRunning = this.TabList.Any(t => t.ProgModel.TaskStatus != IFRegProtocol.FENROREXProtocol.TaskStatusType.TaskStatusStopping);
            }

            if (e.PropertyName == "IsModified")
            {
                // True when at least one open tab's model is modified. Closing the last modified
                // tab drops it to false through the TabList handler's direct call.
                this.IsAnyProgramModified = this.TabList.Any(t => t.ProgModel.IsModified);
            }
        }

        private void SelectedItemChanged(ShowPropertyWindowValue value)
        {
            // Items[0] is read as the item and Items[1] as the edit area it belongs to. When Items
            // is null, both are null and the method falls through to clearing the selection.
            var itemModel = value.Items?[0] as ItemModelBase;
            var currentEditAreaModel = value.Items?[1] as BaseEditAreaModel;

            // The edit area type chooses which view model collection is searched: the active main
            // edit area or the subroutine area.
            if (currentEditAreaModel is EditAreaModel)
            {
                // SingleOrDefault gives null when no item has the Id, or when the active edit area
                // view model or its Items is null. It throws when more than one item shares the
                // Id, so Ids must be unique within an area.
                SelectedItemViewModel =
                        ActiveEditAreaViewModel?.Items?.SingleOrDefault(item => item.Id == itemModel?.Id);
                return;
            }

            if (currentEditAreaModel is SubroutineEditAreaModel)
            {
                SelectedItemViewModel =
                        SubroutineViewModel?.Items?.SingleOrDefault(item => item.Id == itemModel?.Id);
                return;
            }

            // Any other edit area type, or no area at all, clears the selection.
            SelectedItemViewModel = null;
        }

        /* ****************************************************
        * [メソッド名]      ClickLog
        * [処理概要]        編集画面項目をクリックするログ出力
        * [引数]            groupKey=項目定義体の名称Key
        *                   buttonKey=ボタンのKey
        * [戻り値]          なし
        ******************************************************* */
        private void ClickLog(string groupKey, string buttonKey)
        {
            // Writes the two localized texts joined by one space, for example group text then
            // button text, as a single Info line.
            _log.Info(ResourceService.GetString(groupKey) + " " + ResourceService.GetString(buttonKey));
        }
        #endregion

        #region Properties

        /// <summary>
        /// コントローラと接続状態
        /// </summary>
        public bool IsConnectController
        {
            get { return isConnectController; }
            // The name passed to SetProperty must match the property name, because commands built
            // with ObservesProperty(() => IsConnectController) react only to notifications under
            // that name.
            set { SetProperty(ref isConnectController, value, "IsConnectController"); }
        }

        /// <summary>
        /// コントローラ安全回路有無
        /// </summary>
        public bool IsSafetyCircuit
        {
            get { return isSafetyCircuit; }
            set { SetProperty(ref isSafetyCircuit, value, "IsSafetyCircuit"); }
        }

        /// <summary>
        /// モード
        /// </summary>
        public Mode Mode
        {
            get { return mode; }
            set { SetProperty(ref mode, value, "Mode"); }
        }

        /// <summary>
        /// プロジェクトを開いているか
        /// </summary>
        public bool IsOpenProject
        {
            get { return isOpenProject; }
            set { SetProperty(ref isOpenProject, value, "IsOpenProject"); }
        }

        /// <summary>
        /// 実行中のプログラムがあるか
        /// </summary>
        public bool IsAnyProgramRunning
        {
            get { return isAnyProgramRunning; }
            set { SetProperty(ref isAnyProgramRunning, value, "IsAnyProgramRunning"); }
        }

        /// <summary>
        /// 変更されたプログラムがあるか
        /// </summary>
        public bool IsAnyProgramModified
        {
            get { return isAnyProgramModified; }
            set { SetProperty(ref isAnyProgramModified, value, "IsAnyProgramModified"); }
        }

        /// <summary>
        /// プログラムリストが変更されたか
        /// </summary>
        public bool IsProgramListModified
        {
            get { return isProgramListModified; }
            set { SetProperty(ref isProgramListModified, value, "IsProgramListModified"); }
        }

        /// <summary>
        /// アクティブなプログラムのタスク状態
        /// </summary>
        public IFRegProtocol.FENROREXProtocol.TaskStatusType? ActiveProgramTaskStatus
        {
            get { return activeProgramTaskStatus; }
            set
            {
                // Unlike the SetProperty setters, this one raises PropertyChanged on every
                // assignment, including one that repeats the current value.
                activeProgramTaskStatus = value;
                RaisePropertyChanged("ActiveProgramTaskStatus");
            }
        }

        /// <summary>
        /// アクティブなプログラムへのコマンド実行中か
        /// </summary>
        public bool IsExecutingCommandToActiveProgram
        {
            get { return isExecutingCommandToActiveProgram; }
            set { SetProperty(ref isExecutingCommandToActiveProgram, value, "IsExecutingCommandToActiveProgram"); }
        }

        /// <summary>
        /// 選択中の項目
        /// </summary>
        public DiagramItemViewModel SelectedItemViewModel
        {
            get { return selectedItemViewModel; }
            set { SetProperty(ref selectedItemViewModel, value, "SelectedItemViewModel"); }
        }

        /// <summary>
        /// いずれかのプログラムへのコマンド実行中か
        /// </summary>
        public bool IsExecutingCommandToAnyProgram
        {
            get { return isExecutingCommandToAnyProgram; }
            set { SetProperty(ref isExecutingCommandToAnyProgram, value, "IsExecutingCommandToAnyProgram"); }
        }

        /// <summary>
        /// 全プログラム停止中か
        /// </summary>
        public bool IsStoppingAllProgram
        {
            get { return isStoppingAllProgram; }
            set { SetProperty(ref isStoppingAllProgram, value, "IsStoppingAllProgram"); }
        }

        /// <summary>
        /// ROM書込み可否
        /// </summary>
        public bool CanWriteROM
        {
            get { return canWriteROM; }
            set { SetProperty(ref canWriteROM, value, "CanWriteROM"); }
        }

        /// <summary>
        /// サンプル使用中か
        /// </summary>
        public bool IsUseSample
        {
            get { return isUseSample; }
            set { SetProperty(ref isUseSample, value, "IsUseSample"); }
        }

        /// <summary>
        /// Gets the NewCommand
        /// </summary>
        public DelegateCommand NewCommand
        {
            get;
            private set;
        }


        /* ******************************************************************
        * [メソッド名]       		CreateNewCommand
        * [処理概要]       		新規のDelegateCommandを実装
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateNewCommand()
        {
            // Only Mode is observed. New is available in edit mode whether or not a project is
            // open.
            this.NewCommand = new DelegateCommand(this.ExecuteNewCommand, this.CanExecuteNewCommand).ObservesProperty(() => this.Mode);
        }

        /// <summary>
        /// 新規のプロパティ
        /// </summary>
        public void ExecuteNewCommand()
        {
            _log.Info(ResourceService.GetString("NewRibbon"));
            // NewCreate does the actual project creation. This method only logs the localized
            // ribbon label before calling it.
            NewCreate();
        }

        /* ******************************************************************
        * [メソッド名]       		CanExecuteNewCommand
        * [処理概要]       		新規のプロパティ
        * [引数]               なし
        * [戻り値]              新規のプロパティ
        ***************************************************************** */
        public Boolean CanExecuteNewCommand()
        {
            // Any Mode other than EDIT disables New.
            return this.Mode == Mode.EDIT;
        }

        /// <summary>
        /// 開くのコマンド
        /// </summary>
        public DelegateCommand OpenCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateOpenCommand
        * [処理概要]       		開くDelegateCommandの取得、設定
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateOpenCommand()
        {
            this.OpenCommand = new DelegateCommand(this.ExecuteOpenCommand, this.CanExecuteOpenCommand).ObservesProperty(() => this.Mode);
        }

        /// <summary>
        /// 開くのプロパティ
        /// </summary>
        public void ExecuteOpenCommand()
        {
            // Logs the localized ribbon label, then OpenProject runs with no path argument, unlike
            // the call in ExecuteUseSample.
            _log.Info(ResourceService.GetString("OpenRibbon"));
            OpenProject();
        }

        /* ******************************************************************
        * [メソッド名]       		CanExecuteOpenCommand
        * [処理概要]       		開くの実行可否
        * [引数]               なし
        * [戻り値]              実行可否
        ***************************************************************** */
        public Boolean CanExecuteOpenCommand()
        {
            // Opening a project is allowed only in edit mode, matching New.
            return this.Mode == Mode.EDIT;
        }

        /* ******************************************************************
        * [メソッド名]       		ExecuteUseSample
        * [処理概要]       		スタート画面のサンプルから使用するボタンを開く
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        public void ExecuteUseSample()
        {
            _log.Info(ResourceService.GetString("StartScreenUseSample"));

            // The configured sample directory is used only when it is set and exists. Otherwise
            // the built-in constant path, made absolute, is the dialog's starting folder.
            string initPath = SelCommon.Models.StartupData.SampleProjectDir;
            if (string.IsNullOrEmpty(initPath) || !Directory.Exists(initPath))
            {
                initPath = Path.GetFullPath(SelCommon.Constants.StaticConstants.SampleProjectDir);
            }

            var filePath = ShowSelectDialog(initPath);
            // A null path means the selection dialog returned nothing, and nothing is opened.
            if (filePath == null)
            {
                return;
            }

            // The save path is captured before OpenProject runs so it can be put back afterwards.
            var prjSavePath = FileIO.PrjSavePath;
            OpenProject(filePath);
            // When the chosen file lies under the sample project directory, whatever OpenProject
            // left in PrjSavePath is replaced by the earlier value. Files chosen elsewhere keep
            // the path OpenProject set.
            if (SelCommon.Models.StartupData.ExistUnderSampleProjectDir(filePath))
            {
                FileIO.PrjSavePath = prjSavePath;
            }
        }

        /// <summary>
        /// 版変更時のプロパティ
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get;
            private set;
        }
        /* ******************************************************************
        * [メソッド名]       		CreateSaveCommand
        * [処理概要]       		版変更時のDelegateCommandの取得、設定
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        public void CreateSaveCommand()
        {
            // Save is re-queried when the mode or any of the three modification flags changes,
            // since CanExecuteSaveCommand reads all of them.
            this.SaveCommand = new DelegateCommand(this.ExecuteSaveCommand, this.CanExecuteSaveCommand)
                .ObservesProperty(() => this.Mode)
                .ObservesProperty(() => this.IsAnyProgramModified)
                .ObservesProperty(() => this.IsProgramListModified)
                .ObservesProperty(() => this.IsUserDefinitionModified)
                ;
        }

        /// <summary>
        /// 版変更時のプロパティ
        /// </summary>
        public void ExecuteSaveCommand()
        {
            _log.Info(ResourceService.GetString("SaveRibbon"));
            // SaveProject performs the save. Availability was already decided by
            // CanExecuteSaveCommand.
            SaveProject();
        }

        /// <summary>
        /// 版変更のプロパティ
        /// </summary>
        private void SaveAsEvent(SaveAsValue value)
        {
            // 名前設定をし、
            value.IsSave = this.SaveNameSet();
        }

        public Boolean CanExecuteSaveCommand()
        {
            // Evaluating CanExecute also publishes ChangeIsModifiedEvent with the
            // edit-mode-and-modified result, so each re-query pushes the current modified state to
            // subscribers. IsUseSample does not affect the published value.
            _ea.GetEvent<ChangeIsModifiedEvent>()
                .Publish((this.Mode == Mode.EDIT) && (this.IsAnyProgramModified || this.IsProgramListModified || _progAreaData.IsUserDefinitionModified));

            // Example: EDIT with only the program list modified gives true here. Save is then
            // enabled unless a sample is in use, in which case the published value is still true
            // but Save is disabled.
            if ((Mode == Mode.EDIT) && (IsAnyProgramModified || IsProgramListModified || _progAreaData.IsUserDefinitionModified))
            {
                return !IsUseSample;
            }

            return false;
        }

        /// <summary>
        /// 名前を付けて保存プロパティ
        /// </summary>
        public DelegateCommand SaveAsCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateSaveAsCommand
        * [処理概要]       		名前を付けて保存のDelegateCommandを設定
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateSaveAsCommand()
        {
            // Save As needs only edit mode and an open project. It does not depend on any
            // modification flag, so an unchanged project can still be saved under a new name.
            this.SaveAsCommand = new DelegateCommand(this.ExecuteSaveAsCommand, this.CanExecuteSaveAsCommand)
                                    .ObservesProperty(() => this.Mode)
                .ObservesProperty(() => this.IsOpenProject);
        }

        /// <summary>
        /// 名前を付けて保存プロパティ
        /// </summary>
        private void ExecuteSaveAsCommand()
        {
            _log.Info(ResourceService.GetString("SaveAsRibbon"));
            // 名前設定をし、
            this.SaveNameSet();
        }

        /// <summary>
        /// 名前を付けて保存プロパティ
        /// </summary>
        private Boolean CanExecuteSaveAsCommand()
        {
            // Both conditions must hold. Outside EDIT, or with no project open, Save As stays
            // disabled.
            return (Mode == Mode.EDIT) && IsOpenProject;
        }

        /// <summary>
        /// 閉じるのプロパティ
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateCloseCommand
        * [処理概要]       		閉じるのパラメータを設定、取得
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateCloseCommand()
        {
            this.CloseCommand = new DelegateCommand(this.ExecuteCloseCommand, this.CanExecuteCloseCommand)
                                    .ObservesProperty(() => this.Mode)
                .ObservesProperty(() => this.IsOpenProject);
        }


        /// <summary>
        /// 閉じるのメッセージ
        /// </summary>
        private async void ExecuteCloseCommand()
        {
            _log.Info(ResourceService.GetString("CloseRibbon"));
            // DelegateCommand takes a void action, so this method is async void. The command call
            // returns at the first await while CloseProject continues.
            await this.CloseProject();
        }

        /// <summary>
        /// 閉じるのプロパティ
        /// </summary>
        private Boolean CanExecuteCloseCommand()
        {
            // Close uses the same gate as Save As: edit mode and an open project.
            return (Mode == Mode.EDIT) && IsOpenProject;
        }

        /// <summary>
        /// ダイアグラムデータのエキスポートのプロパティ
        /// </summary>
        public DelegateCommand DiagramDataExportCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateDiagramDataExportCommand
        * [処理概要]       		ダイアグラムデータのエクスポートのDelegateCommandの設定
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateDiagramDataExportCommand()
        {
            // Export also observes ActiveProgramModel because it works on the active program.
            // Import does not need one.
            this.DiagramDataExportCommand = new DelegateCommand(this.ExecuteDiagramDataExportCommand, this.CanExecuteDiagramDataExportCommand)
                                                .ObservesProperty(() => this.IsOpenProject)
                                                .ObservesProperty(() => this.Mode)
                                                .ObservesProperty(() => this.ActiveProgramModel);
        }

        /// <summary>
        /// ダイアグラムデータのエクスポートのプロパティ
        /// </summary>
        private void ExecuteDiagramDataExportCommand()
        {
            // Log出力
            this.ClickLog("DiagramDataButtonGroup", "DiagramDataExportButton");

            // Prg（*.prg）ファイルエクスポート処理呼び出し
            this.ExportProgram();
        }

        /// <summary>
        /// ダイアグラムデータのエクスポートのプロパティ
        /// </summary>
        private bool CanExecuteDiagramDataExportCommand()
        {
            // Export needs an open project, edit mode and an active program. Losing any of them,
            // such as the last tab closing, disables it.
            return IsOpenProject && this.Mode == Mode.EDIT && ActiveProgramModel != null;
        }

        /// <summary>
        /// ダイアグラムデータのインポートのプロパティ
        /// </summary>
        public DelegateCommand DiagramDataImportCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateDiagramDataImportCommand
        * [処理概要]       		ダイアグラムノートインポートのパラメータを設定、取得
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateDiagramDataImportCommand()
        {
            // Import observes only the project and mode flags, so it stays available with no
            // program tab active.
            this.DiagramDataImportCommand = new DelegateCommand(this.ExecuteDiagramDataImportCommand, this.CanExecuteDiagramDataImportCommand)
                                                .ObservesProperty(() => this.IsOpenProject)
                                                .ObservesProperty(() => this.Mode);
        }

        /// <summary>
        /// ダイアグラムデータのインポートのプロパティ
        /// </summary>
        private void ExecuteDiagramDataImportCommand()
        {
            // Log出力
            this.ClickLog("DiagramDataButtonGroup", "DiagramDataImportButton");

            // Prg（*.prg）ファイルインポート処理呼び出し
            this.ImportProgram();
        }

        /// <summary>
        /// ダイアグラムデータのインポートのプロパティ
        /// </summary>
        private bool CanExecuteDiagramDataImportCommand()
        {
            // Import needs only an open project in edit mode.
            return IsOpenProject && this.Mode == Mode.EDIT;
        }

        /// <summary>
        /// 項目のエクスポートのプロパティ
        /// </summary>
        public DelegateCommand UserDefinedItemExportCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateUserDefinedItemExportCommand
        * [処理概要]       		項目のエクスポートのパラメータを設定、取得
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateUserDefinedItemExportCommand()
        {
            // User-defined item export is gated the same way as diagram import, by open project
            // and edit mode only.
            this.UserDefinedItemExportCommand = new DelegateCommand(this.ExecuteUserDefinedItemExportCommand, this.CanExecuteUserDefinedItemExportCommand)
                                                .ObservesProperty(() => this.IsOpenProject)
                                                .ObservesProperty(() => this.Mode);
        }

        /// <summary>
        /// 項目のエクスポートのプロパティ
        /// </summary>
        private void ExecuteUserDefinedItemExportCommand()
        {
            // Log出力
            this.ClickLog("UserItemButtonGroup", "UserDefinedItemExportButton");

            // Pri（*.pri）ファイルエクスポート処理呼び出し
            this.ExportUserDefinedItem();
        }

        /// <summary>
        /// 項目のエクスポートのプロパティ
        /// </summary>

        private bool CanExecuteUserDefinedItemExportCommand()
        {
            return IsOpenProject && this.Mode == Mode.EDIT;
        }

        /// <summary>
        /// 項目のインポートのプロパティ
        /// </summary>
        public DelegateCommand UserDefinedItemImportCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateUserDefinedItemImportCommand
        * [処理概要]       		項目イポートのパラメータを設定、取得
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateUserDefinedItemImportCommand()
        {
            // User-defined item import has the same gate and observed flags as the export command
            // above.
            this.UserDefinedItemImportCommand = new DelegateCommand(this.ExecuteUserDefinedItemImportCommand, this.CanExecuteUserDefinedItemImportCommand)
                                                .ObservesProperty(() => this.IsOpenProject)
                                                .ObservesProperty(() => this.Mode);
        }

        /// <summary>
        /// 項目のインポートのプロパティ
        /// </summary>
        private void ExecuteUserDefinedItemImportCommand()
        {
            // Log出力
            this.ClickLog("UserItemButtonGroup", "UserDefinedItemImportButton");

            // Pri（*.pri）ファイルインポート処理呼び出し
            this.ImportUserDefinedItem();
        }

        /// <summary>
        /// 生成のプロパティ
        /// </summary>
        private bool CanExecuteUserDefinedItemImportCommand()
        {
            return IsOpenProject && this.Mode == Mode.EDIT;
        }

        /// <summary>
        /// サブルーチン作成のプロパティ
        /// </summary>
        public DelegateCommand CreateSubroutineCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		Create_CreateSubroutineCommand
        * [処理概要]       		サブルーチン作成のパラメータを設定、取得
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void Create_CreateSubroutineCommand()
        {
            // Prism's ObservesProperty accepts the nested path, so a change of
            // ActiveEditAreaViewModel or of its SelectedItems both re-query the command.
            this.CreateSubroutineCommand = new DelegateCommand(this.ExecuteCreateSubroutineCommand, this.CanExecuteCreateSubroutineCommand)
                                                 .ObservesProperty(() => this.ActiveProgramModel)
                                                 .ObservesProperty(() => this.ActiveEditAreaViewModel.SelectedItems);
        }

        /// <summary>
        /// 生成のメソッド
        /// </summary>
        private void ExecuteCreateSubroutineCommand()
        {
            _log.Info(ResourceService.GetString("SubroutineRibbon"));
            CreateSubroutine_Execute();
        }

        /// <summary>
        /// 生成のプロパティ
        /// </summary>
        private bool CanExecuteCreateSubroutineCommand()
        {
            // Example: three selected items that are contiguous enable the command. An empty
            // selection, or a non-contiguous one where IsContinuingSelectedItems is false,
            // disables it. Mode is not checked.
            return (this.ActiveProgramModel != null) && this.ActiveEditAreaViewModel.SelectedItems != null
                    && this.ActiveEditAreaViewModel.SelectedItems.Count() > 0
                    && this.ActiveEditAreaViewModel.IsContinuingSelectedItems;
        }



        #region プログラムエリアのコマンド

        #region 転送のコマンド

        /// <summary>
        /// 転送プロパティ
        /// </summary>
        public DelegateCommand TransferProgramCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateTransferProgramCommand
        * [処理概要]       		転送プロパティ
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateTransferProgramCommand()
        {
            // The bound action is the dialog wrapper, not ExecuteTransferProgramCommand, so every
            // transfer passes through the confirmation dialog first.
            this.TransferProgramCommand = new DelegateCommand(this.ExecuteDialogTransferProgramCommand, this.CanExecuteTransferProgramCommand)
                                                .ObservesProperty(() => this.IsConnectController)
                                                .ObservesProperty(() => this.Mode)
                                                .ObservesProperty(() => this.ActiveProgramModel);
        }

        /// <summary>
        /// 転送の確認メッセージ
        /// </summary>
        private void ExecuteDialogTransferProgramCommand()
        {
            // Log出力
            this.ClickLog("TransferProgramRibbonGroup", "TransferRibbon");

            var result = ShowDialogWindow(MessageType.Question, DefaultFocus.OK, "TransferDialogTitle", "TransferDialogMessage",
                        "OkButton", "CancelButton");
            // Only OK proceeds. Cancel or any other result leaves the controller untouched.
            if (result == ReturnConfirmation.OK)
            {
                this.ExecuteTransferProgramCommand();
            }
        }

        /// <summary>
        /// 転送プロパティ
        /// </summary>
        private async void ExecuteTransferProgramCommand()
        {
            // async void for the same reason as Close. The dialog method returns before
            // TransferProgram completes.
            await TransferProgram();
        }

        /* ******************************************************************
        * [メソッド名]       		CanExecuteTransferProgramCommand
        * [処理概要]       		転送の実行可否
        * [引数]               なし
        * [戻り値]              実行可否
        ***************************************************************** */
        private bool CanExecuteTransferProgramCommand()
        {
            // Transfer needs a connected controller, edit mode and an active program. All three
            // are observed, so disconnecting disables it at once.
            return IsConnectController && ((Mode == Mode.EDIT) && (this.ActiveProgramModel != null));
        }

        #endregion

        #region 全部転送のコマンド

        /// <summary>
        /// 全部転送プロパティ
        /// </summary>
        public DelegateCommand TransferAllProgramCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateTransferAllProgramCommand
        * [処理概要]       		全部転送プロパティ
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateTransferAllProgramCommand()
        {
            // Transfer-all observes IsOpenProject instead of ActiveProgramModel, because it does
            // not rely on the active tab.
            this.TransferAllProgramCommand = new DelegateCommand(this.ExecuteDialogTransferAllProgramCommand, this.CanExecuteTransferAllProgramCommand)
                                                .ObservesProperty(() => this.IsConnectController)
                                                .ObservesProperty(() => this.Mode)
                                                .ObservesProperty(() => this.IsOpenProject);
        }

        /// <summary>
        /// 全部転送の確認メッセージ
        /// </summary>
        private void ExecuteDialogTransferAllProgramCommand()
        {
            // Log出力
            this.ClickLog("TransferProgramRibbonGroup", "TransferAllRibbon");

            var result = ShowDialogWindow(MessageType.Question, DefaultFocus.OK, "TransferAllDialogTitle",
              "TransferAllDialogMessage", "OkButton", "CancelButton");
            // As with single transfer, only OK starts the transfer to the controller.
            if (result == ReturnConfirmation.OK)
            {
                this.ExecuteTransferAllProgramCommand();
            }
        }

        /// <summary>
        /// 全部転送プロパティ
        /// </summary>
        private async void ExecuteTransferAllProgramCommand()
        {
            // The whole transfer runs in AllProgramTransferOtherOwner. This method only awaits it.
            await this.AllProgramTransferOtherOwner();
        }

        /// <summary>
        /// 全部転送のプロパティ
        /// </summary>
        private bool CanExecuteTransferAllProgramCommand()
        {
            // Needs a connection, edit mode and an open project. No active program is required.
            return IsConnectController && this.Mode == Mode.EDIT && IsOpenProject;
        }


        #endregion

        #region SEL言語プログラム保存のコマンド

        /// <summary>
        /// SEL言語プログラム保存プロパティ
        /// </summary>
        public DelegateCommand SaveProgramCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateSaveProgramCommand
        * [処理概要]       		SEL言語プログラム保存パラメータを設定、取得
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateSaveProgramCommand()
        {
            // Saving the SEL language program acts on the active program, so ActiveProgramModel is
            // observed alongside Mode.
            this.SaveProgramCommand = new DelegateCommand(this.ExecuteSaveProgramCommand, this.CanExecuteSaveProgramCommand)
                                                .ObservesProperty(() => this.Mode)
                                                .ObservesProperty(() => this.ActiveProgramModel);
        }

        /// <summary>
        /// SEL言語プログラム保存のプロパティ
        /// </summary>
        private void ExecuteSaveProgramCommand()
        {
            _log.Info(ResourceService.GetString("SaveProgramRibbon"));
            this.SaveSelProgram();
        }

        /// <summary>
        /// SEL言語プログラム保存のプロパティ
        /// </summary>
        private bool CanExecuteSaveProgramCommand()
        {
            // Both edit mode and an active program are required.
            return this.Mode == Mode.EDIT && this.ActiveProgramModel != null;
        }

        /// <summary>
        /// SEL言語プログラム全部保存プロパティ
        /// </summary>
        public DelegateCommand SaveAllProgramCommand
        {
            get;
            private set;
        }

        /* ******************************************************************
        * [メソッド名]       		CreateSaveAllProgramCommand
        * [処理概要]       		SEL言語プログラム保存プロパティ
        * [引数]               なし
        * [戻り値]              なし
        ***************************************************************** */
        private void CreateSaveAllProgramCommand()
        {
            // Save-all observes Mode and IsOpenProject, so its availability follows the project
            // rather than the active tab.
            this.SaveAllProgramCommand = new DelegateCommand(this.ExecuteSaveAllProgramCommand, this.CanExecuteSaveAllProgramCommand)
                                                .ObservesProperty(() => this.Mode)
                                                .ObservesProperty(() => this.IsOpenProject);
        }

        /// <summary>
        /// SEL言語プログラム全部保存プロパティ
        /// </summary>
        private void ExecuteSaveAllProgramCommand()
        {
            _log.Info(ResourceService.GetString("SaveProgramAllRibbon"));
            // SaveAllSelProgram performs the save for all programs after the localized ribbon
            // label is logged.
            this.SaveAllSelProgram();
        }
        #endregion

        #endregion
        #endregion

    }
}
