/*
 * Base view model for one group of monitor rows (port/flag bits and variables) that tracks which
 * program the group shows and whether that program counts as running. Running state comes from
 * three places: the program number, the controller connection flag in StartupData, and the
 * TaskStatus property of an active program model. StartMonitorActiveProgram swaps which model is
 * watched and reads its status at once. IsGroupEnabled combines these and gates edits to
 * DisplayNumber. Subclasses react through the abstract hooks and decide which display numbers are
 * valid.
 */
namespace Monitor.ViewModels.Base
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using Common.DialogWindow.ViewModels;
    using Common.Globalization;
    using Common.Tasks;
    using static IFRegProtocol.FENROREXProtocol;
    using Microsoft.Practices.Unity;
    using Monitor.Models.Base;
    using Monitor.ViewModels.BasePortFlag;
    using Monitor.ViewModels.BaseVariable;
    using Prism.Commands;
    using SelCommon.BitAccessor;
    using SelCommon.Models;

    public abstract class BaseGroupViewModel : DialogWindowBaseViewModel
    {
        // プログラム番号が指定されていない場合はnull、指定されるとnull以外
        protected int? programNo;
        // プログラムが起動時はtrue  
        protected bool isProgramRunning;
        // 起動などを監視対象としているプログラムのViewModel
        protected INotifyPropertyChanged activeProgramModel;

        /// <summary>
        /// Supplies the global and local range strings shown in the invalid display number dialog.
        /// </summary>
        private BaseMonitorModel monitorModel;

        /// <summary>
        /// 変数グループ名
        /// </summary>
        public string GroupName
        {
            get;
            protected set;
        }

        /// <summary>
        /// プログラムが起動中である場合はTrue、起動中でなければFalse
        /// </summary>
        public bool IsGroupEnabled
        {
            // プログラム番号が指定されていて
            // プログラムが起動しているときのみ有効とする
            get
            {
                // Computed only, so the ProgramNo and IsProgramRunning setters raise its change
                // notice by hand. With a connection, program 1 and a running task it is true; with
                // ProgramNo null it is false whatever the task state.
                return this.ProgramNo.HasValue && this.IsProgramRunning;
            }
        }

        /// <summary>
        /// プログラム番号
        /// 0:グローバル
        /// </summary>
        public int? ProgramNo
        {
            get
            {
                return this.programNo;
            }

            protected set
            {
                // The steps below run only when the number really changes.
                if (this.SetProperty(ref this.programNo, value))
                {
                    // This lifted comparison is also true when the new value is null. So for null
                    // or any local program the backing flag is cleared without a notice, and the
                    // running state must be rebuilt from a task status later.
                    if (this.programNo != 0)
                    {
                        this.isProgramRunning = false;
                    }

                    // The subclass hook runs after the new number is stored but before the running
                    // state is recomputed.
                    ChangeProgramNoProc();
                    // For program 0 this sets running (when connected). For null it sets not
                    // running. For a local program it leaves the flag that was just cleared.
                    this.UpdateIsProgramRunning();
                    this.RaisePropertyChanged("IsGroupEnabled");
                }
            }
        }

        /// <summary>
        /// プログラムが起動中であるか
        /// </summary>
        public bool IsProgramRunning
        {
            get
            {
                // The stored flag is masked by the connection state, so the getter can read false
                // while the field is still true.
                return this.isProgramRunning && StartupData.IsConnectController;
            }

            protected set
            {
                if (this.SetProperty(ref this.isProgramRunning, value))
                {
                    // The hook fires only when the stored flag changes, not when only the
                    // connection mask changes.
                    ChangeIsProgramRunningProc();
                    this.RaisePropertyChanged("IsGroupEnabled");
                }
            }
        }

        /// <summary>
        /// ビット一覧
        /// </summary>
        public List<BasePortFlagRowViewModel> RowViewModels
        {
            get;
            protected set;
        }

        /// <summary>
        /// 変数一覧
        /// </summary>
        public List<BaseVariableViewModel> VariableViewModels
        {
            get;
            protected set;
        }

        /// <summary>
        /// 全部 0に更新 Command
        /// </summary>
        public DelegateCommand ToZeroCommand
        {
            get;
            protected set;
        }

        /// <summary>
        /// 全部 1に更新 Command
        /// </summary>
        public DelegateCommand ToOneCommand
        {
            get;
            protected set;
        }

        /// <summary>
        /// 解除 Command
        /// </summary>
        public DelegateCommand ReleaseCommand
        {
            get;
            protected set;
        }

        /// <summary>
        /// 全解除 Command
        /// </summary>
        public DelegateCommand AllReleaseCommand
        {
            get;
            protected set;
        }

        /// <summary>
        /// 表示番号プロパティに指定した番号の値を表示する
        /// </summary>
        public string DisplayNumber
        {
            get
            {
                return this.displayNumber;
            }

            set
            {
                // プログラムが起動していない場合は表示番号を変更しない
                if (!this.IsGroupEnabled)
                {
                    this.RaisePropertyChanged("DisplayNumber");
                    return;
                }

                if (string.IsNullOrWhiteSpace(value))
                {
                    // Blank or whitespace input clears the number without validation and without
                    // raising DisplayNumberChanged.
                    this.SetProperty(ref this.displayNumber, string.Empty);
                    return;
                }

                int displayNumber;

                // TryParse accepts surrounding spaces, so " 12" passes if the subclass accepts 12,
                // and the raw text " 12" is what gets stored.
                if (int.TryParse(value, out displayNumber) && IsCorrectDisplayNumberProc(displayNumber))
                {
                    this.SetProperty(ref this.displayNumber, value);

                    // [次項目] ボタン活性化
                    if (this.DisplayNumberChanged != null)
                    {
                        this.DisplayNumberChanged(this, new EventArgs());
                    }

                    return;
                }

                // Rejected input, such as "abc" or a number the subclass refuses, leaves the
                // stored value unchanged. This notice makes the view show that value again before
                // the error dialog opens.
                this.RaisePropertyChanged("DisplayNumber");

                this.ShowDialogWindow(
                    MessageType.Ok,
                    DefaultFocus.Ok,
                    "InputErrorTitle",
                    "InputDisplayNumberErrorMessage",
                    "OkButton",
                    new[] { (this.ProgramNo == 0) ? this.monitorModel.GlobalRangeString : this.monitorModel.LocalRangeString });
            }
        }

        // ビット・変数一覧のスクロール行位置
        private double displayRowIndex;

        /// <summary>
        /// Raises a change notice on every assignment, even when the value is the same, unlike
        /// SetProperty. This lets the view scroll again to a row it has already been told about.
        /// </summary>
        public double DisplayRowIndex
        {
            get
            {
                return this.displayRowIndex;
            }

            set
            {
                this.displayRowIndex = value;
                this.RaisePropertyChanged("DisplayRowIndex");
            }
        }

        public Visibility DisplayFormatVisibility
        {
            get;
            protected set;
        }

        // 表示形式インデックス
        private int displayFormatIndex;

        public int DisplayFormatIndex
        {
            get
            {
                return this.displayFormatIndex;
            }

            set
            {
                // RowViewModels must be set before this value changes, or the ForEach below
                // throws.
                if (this.SetProperty(ref this.displayFormatIndex, value))
                {
                    this.RaisePropertyChanged("ValueHeader");
                    // Pushes the new format to every row so each bit row shows its values in the
                    // same base.
                    this.RowViewModels.ForEach(rowViewModel => rowViewModel.DisplayFormatIndex = this.DisplayFormatIndex);
                }
            }
        }

        /// <summary>
        /// [dec] [hex]ヘッダー名の値を取得
        /// </summary>
        public string ValueHeader
        {
            get
            {
                string messageID = string.Empty;

                // Index 0 gives the decimal header. Every other index gives the hexadecimal
                // header.
                if (this.DisplayFormatIndex == 0)
                {
                    messageID = "MonitorHeaderDec";
                }
                else
                {
                    messageID = "MonitorHeaderHex";
                }

                return ResourceService.GetString(messageID);
            }
        }

        public event EventHandler<EventArgs> DisplayNumberChanged;

        private string displayNumber = string.Empty;

        public BaseGroupViewModel(IUnityContainer container, BaseMonitorModel monitorModel)
        {
            this.monitorModel = monitorModel;
            // Subscribes to the static connection notifier so that connecting or disconnecting
            // recomputes the running state.
            StartupData.PropertyChanged += this.IsConnectControllerChanged;
        }

        /// <summary>
        /// アクティブプログラムが切り替わったとき
        /// </summary>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="activeProgramModel">アクティブプログラムのモデル（プログラム番号から導出できるもの）</param>
        protected void StartMonitorActiveProgram(int? programNo, INotifyPropertyChanged activeProgramModel)
        {
            // The program number is set first because its setter resets the running state. The
            // task status read below then sets the state again.
            this.ProgramNo = programNo;

            if (this.activeProgramModel != null)
            {
                // Unhooks the previous model so its status changes no longer affect this group.
                this.activeProgramModel.PropertyChanged -= this.ActiveProgramTaskStatusChanged;
            }

            this.activeProgramModel = activeProgramModel;

            if (this.activeProgramModel != null)
            {
                this.activeProgramModel.PropertyChanged += this.ActiveProgramTaskStatusChanged;
                // Reads the new model's current status at once. Without this call the group would
                // stay not running until the model next raises TaskStatus.
                this.ActiveProgramTaskStatusChanged(
                    activeProgramModel, 
                    new PropertyChangedEventArgs("TaskStatus"));
            }
        }

        protected abstract void ChangeProgramNoProc();

        protected abstract void ChangeIsProgramRunningProc();

        protected abstract bool IsCorrectDisplayNumberProc(int displayNumber);

        /// <summary>
        /// アクティブプログラムの状態が切り替わったとき
        /// </summary>
        /// <param name="sender">アクティブプログラムのモデル</param>
        /// <param name="e">発生したイベント</param>
        private void ActiveProgramTaskStatusChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TaskStatus")
            {
                // Reads TaskStatus by reflection, so any model that has such a property can be
                // watched.
                var propertyInfo = sender.GetType().GetProperty(e.PropertyName);

                // Only a property typed as nullable TaskStatusType is used. A property of any
                // other type, including non-nullable TaskStatusType, is ignored.
                if (propertyInfo?.PropertyType == typeof(TaskStatusType?))
                {
                    TaskStatusType? taskStatus = (propertyInfo?.GetValue(sender) as TaskStatusType?);
                    // Any status other than Ready counts as running, and a null status counts as
                    // running too.
                    this.IsProgramRunning = (taskStatus != TaskStatusType.Ready);
                }
            }
        }

        #region 接続状態の監視

        /// <summary>
        /// 接続状態が切り替わったとき
        /// </summary>
        /// <param name="sender">接続状態のオブジェクト</param>
        /// <param name="e">起こったイベント名</param>
        private void IsConnectControllerChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsConnectController")
            {
                this.UpdateIsProgramRunning();

                // ローカルプログラムは再接続時にアクティブプログラムの状態から起動状態を復元する
                if (StartupData.IsConnectController && this.ProgramNo.HasValue && this.ProgramNo.Value != 0 && this.activeProgramModel != null)
                {
                    this.ActiveProgramTaskStatusChanged(
                        this.activeProgramModel,
                        new PropertyChangedEventArgs("TaskStatus"));
                }
            }
        }

        /// <summary>
        /// プログラム起動状態を書き換える
        /// </summary>
        private void UpdateIsProgramRunning()
        {
            // 通信が繋がっていない場合は起動状態ではない
            if (!StartupData.IsConnectController)
            {
                this.IsProgramRunning = false;
                return;
            }

            // プログラムが指定されていない場合は
            // プログラムが起動していないのと同等
            if (!this.ProgramNo.HasValue)
            {
                this.IsProgramRunning = false;
                return;
            }

            // プログラム番号が0はグローバルプログラムなので常に有効
            if (this.ProgramNo.Value == 0)
            {
                this.IsProgramRunning = true;
                return;
            }
        }
        #endregion
    }
}
