/*
 * View model of the dialog that edits a user-defined item. It creates the toolbox, property
 * window, help and ribbon view models and, on dispose, disposes them along with the assigned
 * edit-area view model. Closing runs through OnCanClosingCmd, which, depending on edit mode and on
 * whether anything was modified or saved, asks about deleting an empty definition, saving,
 * discarding or replacing items. It records the answers in IsSave, IsApplyProperties,
 * IsReplaceItems and DeleteDefined. Save keeps a deep copy in _savedModel and, in
 * EditUserDefinition mode, writes one into EditAreaModel.UserDefinedItemArray.
 */
using System;
using System.Linq;
using Prism.Interactivity.InteractionRequest;
using ProgramArea.Models;
using EditArea.Models;
using SelCommon.Enums;
using Common;
using Common.DialogWindow.ViewModels;
using Common.Helper;
using Common.Globalization;
using SelCommon;
using EventAggregator;
using System.Windows.Forms;
using Prism.Commands;
using ProgramArea.ViewModels;
using SelCommon.Models;
using EditArea;
using EditArea.Resources;
using SelCommon.Constants;
using ProgramArea.Properties;
using EditArea.ViewModels;
using System.Windows;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Mvvm;
using Common.Undo;

namespace UserDefinitionView.ViewModels
{
    public class UserDialogViewModel : DialogWindowBaseViewModel
    {
        #region Fields

        private IUnityContainer _container;
        private IEventAggregator _ea;
        /// <summary>
        /// Set once Save gets past its slot check, so OnCanClosingCmd still treats the dialog as
        /// changed after Save clears the model's modified flag.
        /// </summary>
        private bool _isSaved;
        /// <summary>
        /// When true, closing in EditUserDefinition mode after a save also asks whether to replace
        /// items.
        /// </summary>
        private bool _isShowReplace;

        /// <summary>
        /// Deep copy of the program as of the last Save. Later saves use its DefinitionID to find
        /// the slot to overwrite. Outside EditUserDefinition mode it is the model reloaded when
        /// closing discards changes.
        /// </summary>
        private UserDefinedItemModel _savedModel;
        private UserDefineEditMode _editMode = UserDefineEditMode.EditUserDefinition;
        #endregion

        #region Properties

        /// <summary>
        /// Assigned by the owner after construction; most methods dereference it without a null
        /// check, so it must be set before they run.
        /// </summary>
        public UserDefinedItemEditAreaViewModel UserDefinedViewModel { get; set; }

        public ToolBox.ViewModels.ItemToolBoxViewModel ToolBoxViewModel { get; private set; }

        public PropertyWindow.ViewModels.PropertyWindowViewModel PropertyWindowViewModel { get; private set; }

        public Help.ViewModels.HelpViewModel HelpViewModel { get; }

        public UserRibbonViewModel RibbonViewModel { get; private set; }

        /// <summary>
        /// True only in EditUserDefinition mode; the ribbon gets this value once, when it is
        /// constructed.
        /// </summary>
        public bool CanEditDiagram
        {
            get { return (_editMode == UserDefineEditMode.EditUserDefinition) ? true : false; }
        }

        /// <summary>
        /// Null when the edit view model, its model or a user-defined program is missing;
        /// ShowSettingDialog raises a change for it after a rename.
        /// </summary>
        public string UserDefName
        {
            get { return (UserDefinedViewModel?.Model?.Program as UserDefinedItemModel)?.UserItemName; }
        }

        /// <summary>
        /// IsSave, IsApplyProperties, IsReplaceItems and DeleteDefined are the closing results, set
        /// by OnCanClosingCmd for the caller to read afterwards.
        /// </summary>
        public bool IsSave { get; private set; }

        public bool IsApplyProperties { get; private set; }

        public bool IsReplaceItems { get; private set; }

        public ReturnUserDefDelete DeleteDefined { get; private set; }

        internal String SaveBitmapUserFileName
        {
            get
            {
                if (String.IsNullOrWhiteSpace(FileIO.ProjectName) || UserDefinedViewModel?.ThisModel?.Program == null)
                {
                    return null;
                }

                // For project P and program id 3 this gives P-, then BitmapUserFileName, then -3,
                // then BitmapFileExtention. It is null when there is no project name or no
                // program.
                return string.Format("{0}-{1}-{2}{3}", FileIO.ProjectName, StaticConstants.BitmapUserFileName, UserDefinedViewModel.ThisModel.Program.ProgramId, StaticConstants.BitmapFileExtention);
            }
        }
        #endregion

        #region InteractionRequest
        /// <summary>
        /// Each request carries a DialogWindowConfirmation whose Content is the dialog view model;
        /// answers are read back from that view model's Notification or from the Raise callback.
        /// </summary>
        public InteractionRequest<DialogWindowConfirmation> ShowSettingRequest { get; } = new InteractionRequest<DialogWindowConfirmation>();

        public InteractionRequest<DialogWindowConfirmation> ShowSaveRequest { get; } = new InteractionRequest<DialogWindowConfirmation>();

        public InteractionRequest<DialogWindowConfirmation> ShowReplaceRequest { get; } = new InteractionRequest<DialogWindowConfirmation>();

        public InteractionRequest<DialogWindowConfirmation> ShowDeleteRequest { get; } = new InteractionRequest<DialogWindowConfirmation>();
        #endregion

        #region Constructor

        public UserDialogViewModel(IUnityContainer container, IEventAggregator ea, UserDefineEditMode editMode, bool isShowReplace = false)
        {
            _container = container;
            _ea = ea;
            _isShowReplace = isShowReplace;

            this.ToolBoxViewModel = new ToolBox.ViewModels.ItemToolBoxViewModel(
                EditType.UserDefinition, container, ea, null, null, null, null);

            this.PropertyWindowViewModel = new PropertyWindow.ViewModels.PropertyWindowViewModel(
                EditType.UserDefinition, new PropertyWindow.Models.PropertyWindowItem(), ea);

            // Resolved through Unity with the editType constructor argument overridden to
            // UserDefinition.
            this.HelpViewModel = container.Resolve<Help.ViewModels.HelpViewModel>(new ParameterOverride("editType", EditType.UserDefinition));

            // Requests arrive on the UI thread; ReceiveShowDetailHelpRequest ignores those for
            // other edit types, and OnDispose removes this subscription.
            ea.GetEvent<ShowDetailHelpEvent>().Subscribe(ReceiveShowDetailHelpRequest, ThreadOption.UIThread);

            // Must be assigned before the ribbon is built, because CanEditDiagram reads _editMode.
            _editMode = editMode;
            
            this.RibbonViewModel = new UserRibbonViewModel(CanEditDiagram, ea);

            return;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns whether the dialog may close; every false return keeps it open. An empty
        /// definition (two or fewer items) gets a delete or abort question. Otherwise the save
        /// prompt decides: Cancel keeps editing, Yes saves, and No asks for a second confirmation.
        /// </summary>
        protected override bool OnCanClosingCmd()
        {
            // With no unsaved change and no earlier Save, the dialog closes without any prompt.
            if (!CanSave() && !_isSaved)
            {
                return true;
            }

            ReturnConfirmation confirmResult;

            UserDeleteDefinedDialogViewModel vmd;

            if (_editMode == UserDefineEditMode.UserDepend)
            {
                // In UserDepend mode an empty definition asks about deletion. Cancel keeps the
                // dialog open, Yes sets DeleteUserDefined and any other answer sets
                // NoDeleteUserDefined.
                if (UserDefinedViewModel.Items == null || UserDefinedViewModel.Items.Count <= 2)
                {
                    vmd = new UserDeleteDefinedDialogViewModel();
                    ShowDeleteRequest.Raise(new DialogWindowConfirmation { Content = vmd });
                    if ((vmd.Notification as DialogWindowConfirmation).EnumConfirmation == ReturnConfirmation.Cancel)
                    {
                        vmd.Dispose();
                        return false;
                    }
                    DeleteDefined = ((vmd.Notification as DialogWindowConfirmation).EnumConfirmation == ReturnConfirmation.Yes)
                            ? ReturnUserDefDelete.DeleteUserDefined : ReturnUserDefDelete.NoDeleteUserDefined;
                    vmd.Dispose();
                    return true;
                }
            }
            if (_editMode == UserDefineEditMode.EditUserDefinition)
            {
                if (UserDefinedViewModel.Items == null || UserDefinedViewModel.Items.Count <= 2)
                {
                    // In EditUserDefinition mode the same case only offers abort or cancel;
                    // aborting always marks the definition for deletion.
                    if (ShowDialogWindow(MessageType.Question, DefaultFocus.No, "UserDefTitle", "UserDefEmptyMessage", "UserDefAbortCreateButton", "UserDefCancelCaption") == ReturnConfirmation.Cancel)
                        return false;

                    DeleteDefined = ReturnUserDefDelete.DeleteUserDefined;
                    return true;
                }
            }

            var vm = new UserSaveDialogViewModel(_editMode);
            ShowSaveRequest.Raise(new DialogWindowConfirmation { Content = vm });

            if ((vm.Notification as DialogWindowConfirmation).EnumConfirmation == ReturnConfirmation.Cancel)
            {
                vm.Dispose();
                return false;
            }

            // Copied for both Yes and No; the No path clears it again unless an earlier Save
            // happened.
            this.IsApplyProperties = vm.IsApplyProperties;

            if ((vm.Notification as DialogWindowConfirmation).EnumConfirmation == ReturnConfirmation.Yes)
            {
                this.Save();
                this.IsSave = true;

                // The replace question is asked only when editing the definition itself and the
                // dialog was opened with isShowReplace.
                if (_editMode == UserDefineEditMode.EditUserDefinition)
                {
                    if(_isShowReplace)
                    {
                        this.IsReplaceItems = this.ShowReplaceDialog();
                    }
                }
            }
            else
            {
                // Discarding needs a second confirmation; Cancel here keeps the dialog open.
                confirmResult = this.ShowDialogWindow
                    (MessageType.Question, DefaultFocus.No, "UserDefCardTitle", "UserDefCardMessage", "UserDefCardOKCaption", "UserDefCardCancelCaption");

                if (confirmResult == ReturnConfirmation.Cancel)
                {
                    return false;
                }

                this.IsSave = false;

                // An earlier Save still counts: IsSave becomes true and the edit view model is
                // rebuilt from the stored copy. That copy is the array slot in EditUserDefinition
                // mode and _savedModel otherwise.
                if(_isSaved)
                {
                    IsSave = true;
                    UserDefinedItemModel model;
                    if (_editMode == UserDefineEditMode.EditUserDefinition)
                    {
                        if (_isShowReplace)
                        {
                            this.IsReplaceItems = this.ShowReplaceDialog();
                        }
                        // Looks the stored copy up by the ProgramId that Save assigned; if none is
                        // found, the dialog simply closes.
                        model = EditAreaModel.UserDefinedItemArray.FirstOrDefault(i => i.ProgramId == (UserDefinedViewModel.Model.Program as UserDefinedItemModel).ProgramId);
                        if (model == null)
                        {
                            vm.Dispose();
                            return true;
                        }
                    }
                    else
                    {
                        if (_savedModel == null)
                        {
                            vm.Dispose();
                            return true;
                        }

                        model = _savedModel;
                    }
                    model.IsModified = true;

                    UserDefinedViewModel?.Dispose();

                    // The edit mode is read from the just-disposed view model's ThisModel, so the
                    // rebuilt view model keeps it.
                    var mode = UserDefinedViewModel.ThisModel.Editmode;
                    this.UserDefinedViewModel = new UserDefinedItemEditAreaViewModel(model, _ea, mode, model.ProgramId);
                }
                else
                {
                    // Nothing was ever saved, so the caller must neither apply properties nor
                    // replace items.
                    IsApplyProperties = false;
                    IsReplaceItems = false;
                }
            }

            vm.Dispose();
            return true;
        }

        /// <summary>
        /// The base closing logic runs first, then the owned view models are released.
        /// </summary>
        protected override void OnClosingCmd()
        {
            base.OnClosingCmd();
            this.OnDispose();
            return;
        }


        /// <summary>
        /// Disposes the child view models and drops the help subscription taken in the constructor,
        /// so help requests stop reaching this instance.
        /// </summary>
        protected override void OnDispose()
        {
            this.UserDefinedViewModel?.Dispose();
            this.ToolBoxViewModel?.Dispose();
            this.PropertyWindowViewModel?.Dispose();

            _ea.GetEvent<ShowDetailHelpEvent>().Unsubscribe(ReceiveShowDetailHelpRequest);

            base.OnDispose();
            return;
        }


        /// <summary>
        /// confirmResult starts as Cancel and is changed only by the Raise callback; only a Yes
        /// answer returns true.
        /// </summary>
        private bool ShowReplaceDialog()
        {
            ReturnConfirmation confirmResult = ReturnConfirmation.Cancel;
            this.ShowReplaceRequest.Raise(new DialogWindowConfirmation { Content = new UserReplaceDialogViewModel() },
                n =>
                {
                    confirmResult = n.EnumConfirmation;
                });

            if (confirmResult == ReturnConfirmation.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The target slot is normally the free slot from GetUserDefinedDeadNum. After an earlier
        /// save, it is the slot whose DefinitionID matches _savedModel instead. Example: if the
        /// first save wrote slot 4, the second save writes slot 4 again rather than a new free
        /// slot.
        /// </summary>
        public void Save()
        {
            int? freeNum = EditAreaModel.GetUserDefinedDeadNum();
            if (_savedModel != null)
            {
                for (int i = 0; i < EditArea.Constants.RuntimeConstants.GetInstance().UserDefinedItemNum; i++)
                {
                    if (EditAreaModel.UserDefinedItemArray[i].DefinitionID == _savedModel.DefinitionID)
                    {
                        freeNum = i;
                        break;
                    }
                }
            }
            // With no slot in EditUserDefinition mode an error is shown and nothing is saved or
            // marked; other modes go on because they do not write to the array.
            if (!freeNum.HasValue && _editMode == UserDefineEditMode.EditUserDefinition)
            {
                _log.Error("User defined item is not empty.");
                this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok, "UserDefCapacityErrorTitle", "UserDefCapacityError", "OkButton");
                return;
            }

            _isSaved = true;
            // Clearing the flag makes CanSave false, which is why OnCanClosingCmd also checks
            // _isSaved.
            this.UserDefinedViewModel.Model.Program.IsModified = false;

            // Two separate deep copies are made, one kept here and one stored in the array. Each
            // gets the editor's ProgramId and has its references rebuilt after copying.
            _savedModel = CopyObject.DeepCopy<UserDefinedItemModel>(this.UserDefinedViewModel.Model.Program as UserDefinedItemModel);
            _savedModel.ProgramId = (UserDefinedViewModel.Model.Program as UserDefinedItemModel).ProgramId;
            _savedModel.RebuildReferences();

            if (_editMode == UserDefineEditMode.EditUserDefinition)
            {
                EditAreaModel.UserDefinedItemArray[freeNum.Value] = CopyObject.DeepCopy<UserDefinedItemModel>(this.UserDefinedViewModel.Model.Program as UserDefinedItemModel);
                EditAreaModel.UserDefinedItemArray[freeNum.Value].RebuildReferences();
                EditAreaModel.UserDefinedItemArray[freeNum.Value].ProgramId = _savedModel.ProgramId;
            }
        }

        public void Undo()
        {
            this.UserDefinedViewModel.Undo();
        }

        public void Redo()
        {
            this.UserDefinedViewModel.Redo();
        }

        public bool CanUndo()
        {
            return this.UserDefinedViewModel.Undo_CanExecute();
        }

        public bool CanRedo()
        {
            return this.UserDefinedViewModel.Redo_CanExecute();
        }

        /// <summary>
        /// Follows the edit-area model's modified flag, which Save clears and ShowSettingDialog
        /// sets.
        /// </summary>
        public bool CanSave()
        {
            return this.UserDefinedViewModel.Model.IsModified;
        }

        /// <summary>
        /// True only when the edit view model exists and has at least one selected item; cut and
        /// delete follow the same rule.
        /// </summary>
        public bool CanCopy()
        {
            var items = UserDefinedViewModel?.SelectedItems;

            if (items == null || items.Count() == 0)
            {
                return false;
            }
            return true;
        }

        public bool CanCut()
        {
            return CanCopy();
        }

        public bool CanDelete()
        {
            return CanCopy();
        }

        /// <summary>
        /// Opens the name and explanation dialog with the current values and all defined names for
        /// the duplicate check; the dialog is read-only in mode None. The callback copies the
        /// results before the using block disposes the dialog view model. If the user confirmed and
        /// either value changed, both are written back, the program is marked modified and
        /// UserDefName is refreshed.
        /// </summary>
        public void ShowSettingDialog()
        {
            var userName = (UserDefinedViewModel?.Model?.Program as UserDefinedItemModel)?.UserItemName;

            // Without a current name the dialog is not opened; the case is only logged.
            if (String.IsNullOrWhiteSpace(userName))
            {
                _log.Error("User Defined name is null.");
                return;
            }
            var explanation = (UserDefinedViewModel?.Model?.Program as UserDefinedItemModel)?.Explanation;
            var definedNames = EditAreaModel.GetUserDefinedNames();

            bool isOK = false;
            bool isReadOnly = (_editMode == UserDefineEditMode.None) ? true : false;

            using (var vm = new UserSettingDialogViewModel(userName, explanation, definedNames, isReadOnly))
            {
                this.ShowSettingRequest.Raise(new DialogWindowConfirmation { Content = vm },
                                                n =>
                                                {
                                                    isOK = vm.IsOK;
                                                    userName = vm.UserName;
                                                    explanation = vm.Explanation;
                                                });
            }
            if (!isOK)
            {
                return;
            }

            if ((UserDefinedViewModel?.Model?.Program as UserDefinedItemModel) != null)
            {
                // Nothing is written, and the modified flag stays untouched, when both name and
                // explanation come back unchanged.
                if ((UserDefinedViewModel?.Model?.Program as UserDefinedItemModel).UserItemName == userName)
                {
                    if ((UserDefinedViewModel?.Model?.Program as UserDefinedItemModel).Explanation == explanation)
                    {
                        return;
                    }
                }

                (UserDefinedViewModel?.Model?.Program as UserDefinedItemModel).UserItemName = userName;
                (UserDefinedViewModel?.Model?.Program as UserDefinedItemModel).Explanation = explanation;
                UserDefinedViewModel.Model.Program.IsModified = true;
                this.RaisePropertyChanged(() => UserDefName);
            }
        }

        /// <summary>
        /// A help request whose confirmation is not set shows a help error message.
        /// </summary>
        private void ReceiveShowDetailHelpRequest(ShowDetailHelpValue value)
        {
            if (value.EditType == EditType.UserDefinition.ToString())
            {
                Confirmation confirmation = new Confirmation { Content = value.ItemKey };
                HelpViewModel.ShowDetailHelpRequest.Raise(confirmation);
                if (confirmation.Confirmed == false)
                {
                    this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok, "HelpErrTitle", "HelpErrMessage", "OkButton");
                }
            }
        }

        /// <summary>
        /// Returns the message produced by FileIO.CheckValidFilePath; callers treat null as a valid
        /// path.
        /// </summary>
        public string CheckFilePath(string filePath)
        {
            string enMessage;
            FileIO.CheckValidFilePath(filePath, out enMessage);
            return enMessage;
        }

        /// <summary>
        /// Starts at the last folder used and remembers the new choice even if it then fails
        /// validation. Returns the folder, or null on cancel or on an invalid path, the latter
        /// after an error message.
        /// </summary>
        internal string ShowSaveBitmapDialog()
        {
            string folderPath = "";
            DialogResult folderBrowserResult;

            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = FileChoosers.InitialSaveBitmapDir;
                folderBrowserResult = dlg.ShowDialog();
                if (folderBrowserResult == DialogResult.OK)
                {
                    folderPath = FileChoosers.InitialSaveBitmapDir = dlg.SelectedPath;
                }
            }

            if (folderBrowserResult != DialogResult.OK)
                return null;

            var message = CheckFilePath(folderPath);

            if (message != null)
            {
                var errorMessage = new string[] { message };
                this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok,
                    "SelectPathErrTitle", "Message18", "OkButton", errorMessage);
                return null;
            }
            
            return folderPath;
        }

        /// <summary>
        /// Same validation for a given path, returning false after the error message and true when
        /// no message came back.
        /// </summary>
        internal bool CheckFilePathAndShowError(string filePath)
        {
            var message = CheckFilePath(filePath);
            if (message != null) {
                var errorMessage = new string[] { message };
                this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok,
                    "SelectPathErrTitle", "Message18", "OkButton", errorMessage);
                return false;
            }
            return true;
            
        }

        internal void ShowSaveBitmapErrorMessage(string filePath)
        {
            // The failed path is passed as the message argument.
            var errorMessage = new string[] { filePath };
            this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok,
                 "SaveBitmapTitle", "SaveBitmapFailedMessage", "OkButton", errorMessage);
        }

        internal void ShowSaveBitmapSuccessMessage()
        {
            this.ShowDialogWindow(MessageType.Information, DefaultFocus.Ok,
                 "SaveBitmapTitle", "SaveBitmapSuccessMessage", "OkButton");
        }
        #endregion
    }
}
