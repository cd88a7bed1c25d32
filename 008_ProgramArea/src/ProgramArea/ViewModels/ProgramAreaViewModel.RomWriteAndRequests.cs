/*
 * Handles teardown, the prompt to write changes to ROM before the application closes, and the
 * shared dialog request objects for the program-area view model. OnDispose detaches this
 * instance's property, collection and event-aggregator handlers, then runs the base disposal.
 * ExecuteFlashRomCheck acts only when a controller is connected and the ribbon's write-ROM button
 * is enabled. It asks the user, refuses the write while any program is running, and otherwise
 * hands the write to WriteRomCmdRibbon, which runs the ribbon view model's ROM write. The
 * InteractionRequest properties are static, so every instance shares one request object for each
 * dialog.
 */
using System;
using System.Linq;

using log4net;
using System.Windows;

using Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Unity;
using Prism.Events;

using Common.DialogWindow.ViewModels;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using ProgramArea.Models;
using SelCommon.Models;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Ribbon.ViewModels;

namespace ProgramArea.ViewModels
{
    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        #region 部品
        /// <summary>
        /// Pairs a result with its error data; both values are set only through the constructor and
        /// are read-only from outside.
        /// </summary>
        private class ExecuteCommandResult<ResultType, ErrorDataType>
        {
            public ExecuteCommandResult(ResultType result, ErrorDataType errData)
            {
                this.Result = result;
                this.ErrorData = errData;
            }

            public ResultType Result
            {
                get;
                private set;
            }
            public ErrorDataType ErrorData
            {
                get;
                private set;
            }
        }
        #endregion
        #region Dispose処理
        /// <summary>
        /// Removes the handlers from each source before base disposal; a handler left attached
        /// would keep this instance reachable from its source and still receive events.
        /// </summary>
        protected override void OnDispose()
        {
            _progAreaData.PropertyChanged -= this.ActiveTabNameIsModifiedChanged;
            this.TabOrderItems.CollectionChanged -= this.TabOrderItems_CollectionChanged;
            this._itemCollection.Value.CollectionChanged -= this.Items_CollectionChanged;
            _ea.GetEvent<EventAggregator.OpenProgramEvent>().Unsubscribe(this.OpenEditArea);
            _ea.GetEvent<EventAggregator.NewProjectEvent>().Unsubscribe(this.NewCreate);
            _ea.GetEvent<EventAggregator.ShowDetailHelpEvent>().Unsubscribe(this.ReceiveShowDetailHelpRequest);
            _ea.GetEvent<EventAggregator.EditUserDefEvent>().Unsubscribe(this.ExecuteEditUserDefCommand);
            _ea.GetEvent<EventAggregator.SelectedSubroutineItemChangedEvent>().Unsubscribe(this.SelectSubroutineItem);
            // SelectSubroutineItem is removed from two separate events, the normal and the UI
            // subroutine-selection events.
            _ea.GetEvent<EventAggregator.SelectedUISubroutineItemChangedEvent>().Unsubscribe(this.SelectSubroutineItem);
            _ea.GetEvent<EventAggregator.CreateUserDefEvent>().Unsubscribe(this.CreateUserDefinition);
            _ea.GetEvent<EventAggregator.CreateSubroutineEvent>().Unsubscribe(this.ExecuteCreateSubroutineCommand);

            base.OnDispose();
        }
        #endregion
        #region 成功メッセージ用処理

        /// <summary>
        /// Returns 0 on every path, since status is never changed.
        /// </summary>
        private async Task<int> ExecuteFlashRomCheck()
        {
            int status = 0;
            //コントローラ未接続の場合はROM書き込みチェックをスキップ
            if (!StartupData.IsConnectController)
            {
                return status;
            }

            if (RibbonViewModel.IsWriteRomButtonEnable())
            {
                // Default focus is on No, and only Yes leads to a ROM write.
                ReturnConfirmation confirmation = ShowDialogWindow(MessageType.YesNo, DefaultFocus.No, "CloseAppErrTitle", "CloseMsgFlashRom", "SaveButton", "NotSaveButton");
                if (confirmation == ReturnConfirmation.Yes)
                {
                    //ROM書き込みを実施する場合
                    ProgramArea.Models.FileIO.GetRunningProgram(out Collection<ItemArrayInfo> itemCollection);
                    if (itemCollection.Count > 0)
                    {
                        //プログラム実行中ならエラーで不許可
                        ShowDialogWindow(MessageType.OK, DefaultFocus.No, "CloseAppErrTitle", "ErrWriteRomProgramRunning", "OkButton");
                    }
                    else
                    {
                        await WriteRomCmdRibbon();
                    }
                }
                // Reached whatever the answer and whether or not the write ran, so the write flag
                // is cleared and TransferCompleteEvent is published with false once the prompt has
                // been shown.
                CanWriteROM = false;
                _ea.GetEvent<EventAggregator.TransferCompleteEvent>().Publish(false);

            }
            return status;
        }

        /// <summary>
        /// Ribbon経由でのWriteROMを行う処理
        /// </summary>
        public async Task WriteRomCmdRibbon()
        {
            // The ROM write runs through the ribbon view model resolved from the container; on a
            // null result nothing happens.
            RibbonViewModel rbb_vm = _container.Resolve<RibbonViewModel>();
            if(rbb_vm != null)
            {
                bool rtn = await rbb_vm.WriteROMTask();
                // The write flag is cleared and completion is published only when WriteROMTask
                // reports success.
                if (rtn == true)
                {
                    CanWriteROM = false;
                    _ea.GetEvent<EventAggregator.TransferCompleteEvent>().Publish(false);
                }
            }
        }
        #endregion

        #region 共通処理

        /// <summary>
        /// Returns only the directory path that FileIO.CheckValidFilePath gives through its out
        /// parameter.
        /// </summary>
        public string CheckFilePath(string filePath)
        {
            FileIO.CheckValidFilePath(filePath, out string fileDirectoryPath);
            return fileDirectoryPath;
        }
        #endregion
        #region ファイルアクセス用処理

        /// <summary>
        /// Static, so one FileChoosers instance is shared by all instances of this view model.
        /// </summary>
        internal static FileChoosers choosers = new FileChoosers();
        #endregion


        /// <summary>
        /// Static like the other requests below, so raising it from any instance reaches every view
        /// bound to it.
        /// </summary>
        public static InteractionRequest<DialogWindowConfirmation> ShowFileDialogRequest
        {
            get;
        } = new InteractionRequest<DialogWindowConfirmation>();

        public static InteractionRequest<DialogWindowConfirmation> ShowMissFileDialogRequest
        {
            get;
        } = new InteractionRequest<DialogWindowConfirmation>();

        public static InteractionRequest<Confirmation> ShowMergeSymbolRequest
        {
            get;
        } = new InteractionRequest<Confirmation>();
        public static InteractionRequest<DialogWindowConfirmation> ShowUserDefinedItemSelectionRequest
        {
            get;
        } = new InteractionRequest<DialogWindowConfirmation>();

        public static InteractionRequest<DialogWindowConfirmation> ShowProgramImportSelectionRequest
        {
            get;
        } = new InteractionRequest<DialogWindowConfirmation>();

        public static InteractionRequest<DialogWindowConfirmation> ShowOptionScreenRequest
        {
            get;
        } = new InteractionRequest<DialogWindowConfirmation>();

        public static InteractionRequest<DialogWindowConfirmation> ShowUserDefSettingRequest
        {
            get;
        } = new InteractionRequest<DialogWindowConfirmation>();
        public static InteractionRequest<DialogWindowConfirmation> ShowUserDefinitionRequest
        {
            get;
        } = new InteractionRequest<DialogWindowConfirmation>();

        public static InteractionRequest<DialogWindowConfirmation> ShowUserDefApplyExplanationRequest
        {
            get;
        } = new InteractionRequest<DialogWindowConfirmation>();

        /// <summary>
        /// ItemArrayの要素数変化検知
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void CollectionChanged_ProgramList(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
             // The null-conditional chain yields null when ProgramListVM or Items is null, and
             // comparing with true turns that into false; for example, an empty list gives false
             // and one item gives true.
             IsOpenProject = ProgramListVM?.Items?.Any() == true;
        }



        /// <summary>
        /// 編集モードへの切り替え完了を待機する。
        /// </summary>
        private void WaitSwitchToEditModeCompleted()
        {
            // Blocks the calling thread until switchToEditModeCompleted completes, so a call from
            // the UI thread freezes the UI while it waits.
            switchToEditModeCompleted.Wait();
        }


        /// <summary>
        /// アクティヴなタブがRunModeで最後にアクティヴだったタブ名と一致しているのかどうかを返します。
        /// </summary>
        /// <param name="tab">調べたいタブ</param>
        private bool IsActiveTabState(ProgramArea.Models.ItemArrayViewModel tab)
        {
            // Compares the tab's ProgNo with lastActiveTabNameInRunMode, so the tab counts as
            // active only when its program number equals the stored name.
            return tab.ProgNo == this.lastActiveTabNameInRunMode;
        }

        /// <summary>
        /// Private, so it can be thrown and caught only within this view model; it provides the
        /// usual exception constructors.
        /// </summary>
        [Serializable]
        private class StepDataConversionException : Exception
        {
            public StepDataConversionException()
            {
            }

            public StepDataConversionException(string message)
                : base(message)
            {
            }

            public StepDataConversionException(string message, Exception inner)
                : base(message, inner)
            {
            }

            /// <summary>
            /// Serialization constructor matching the [Serializable] attribute; it rebuilds the
            /// exception from SerializationInfo.
            /// </summary>
            protected StepDataConversionException(
                SerializationInfo info,
                StreamingContext context) : base(info, context)
            {
            }
        }
    }

}
