/*
 * Lets users create, edit, delete and expand user-defined item definitions, and tracks which
 * program, tab and edit area are active. Dialogs are shown through interaction requests. Each
 * callback copies its results into locals, and the code after Raise reads them back into out or
 * ref parameters, so it relies on the callback having run by the time Raise returns, as with a
 * modal dialog. Definitions live in the shared static EditAreaModel.UserDefinedItemArray, where
 * slot index i pairs with ProgramId i + 1 and the key "UDEF" + (ProgramId - 1). Deleting a
 * definition first replaces its instances in every internal program, then empties the slot and
 * rebuilds the toolbox list. Setting ActiveTabName selects the active program model, creates that
 * program's edit area view model the first time, and rewires the program's change notifications.
 */
namespace ProgramArea.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Forms;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Threading;

    using log4net;

    using Common.DialogWindow.ViewModels;
    using Common.Globalization;
    using Common.Helper;

    using DataManager;
    using DataManager.ViewModels;

    using EditArea.Exceptions;
    using EditArea.Extensions;
    using EditArea.Interfaces;
    using EditArea.Models;
    using EditArea.Services;
    using EditArea.ViewModels;

    using EventAggregator;

    using Help.ViewModels;
    using IFRegProtocol.Command.Program;
    using static IFRegProtocol.FENROREXProtocol;

    using Infragistics.Undo;

    using Microsoft.Practices.Unity;

    using Prism.Commands;
    using Prism.Events;
    using Prism.Interactivity.InteractionRequest;
    using Prism.Regions;

    using ProgramArea.Models;

    using ProgramList.ViewModels;

    using PropertyWindow.ViewModels;

    using SelCommon;
    using SelCommon.Enums;
    using SelCommon.Models;
    using SelCommon.Views;

    using SelFunctionBlock.ViewModels.InstanceEditor;

    using ToolBox.ViewModels;

    using UserDefinitionView.ViewModels;

    /// <summary>
    /// Program画面領域のViewModel
    /// </summary>
    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        /// <summary>
        /// ユーザー定義アイテム編集ダイアログの表示
        /// </summary>
        /// <param name="programId">新規ユーザー定義番号</param>
        /// <param name="userName">新規ユーザー定義名</param>
        /// <param name="explanation">新規ユーザー定義説明</param>
        /// <param name="userDefinedItem">編集されるユーザー定義アイテム</param>
        /// <param name="outEditedModel">編集済みのユーザー定義アイテム</param>
        /// <param name="outIsSave">編集済みのユーザー定義アイテムを保存すること</param>
        /// <param name="outIsApplyProperties">ユーザー定義のプロパティをインスタンスに反映すること</param>
        /// <param name="outIsReplaceItems">ユーザー定義配下のアイテムをインスタンスに置き換えること</param>
        private void LaunchUdefEditWithSelected(
            int programId,
            string userName,
            string explanation,
            UserDefinedItemModel userDefinedItem,
            ref UserDefinedItemModel outEditedModel,
            out bool outIsSave,
            out bool outIsApplyProperties,
            out bool outIsReplaceItems)
        {
            // editedModel starts as the caller's model, so the caller gets its own model back when
            // the callback returns early. Locals are used because C# lambdas cannot capture ref or
            // out parameters.
            UserDefinedItemModel editedModel = outEditedModel;
            // The name and explanation are written onto the passed definition model itself, and
            // are also passed separately to the edit view model below.
            userDefinedItem.UserItemName = userName;
            userDefinedItem.Explanation = explanation;
            bool isSave = false;
            bool isApplyProperties = false;
            bool isReplaceItems = false;
            bool hasSelectViewModel = false;
            // The out flags are set to false before any return, so the early return on an empty
            // selection reports "not saved, nothing applied".
            outIsSave = isSave;
            outIsApplyProperties = isApplyProperties;
            outIsReplaceItems = isReplaceItems;

            ReturnUserDefDelete outDeleteDefined = ReturnUserDefDelete.Normal;
            UserDefinedItemEditAreaViewModel userDefinedViewModel;
            // There are two ways to build the dialog's view model. With a selection, the new
            // definition is seeded from copies of the selected items. Without one, it is created
            // from null, giving an empty definition.
            if (ActiveEditAreaViewModel.SelectedItems != null && ActiveEditAreaViewModel.SelectedItems.Count() > 0)
            {
                var selectedViewModels = ActiveEditAreaViewModel.GetSelectedModels();

                if (selectedViewModels != null && selectedViewModels.Count > 0)
                {
                    hasSelectViewModel = true;

                    // The deep copy lets the dialog edit its own items without changing the ones
                    // in the active program. IsModified marks the seeded definition as carrying
                    // unsaved content.
                    userDefinedViewModel = new UserDefinedItemEditAreaViewModel(CopyObject.DeepCopy(selectedViewModels), this._ea, programId, userName, explanation, UserDefineEditMode.Create, ActiveEditAreaViewModel.Model as EditAreaModel);
                    userDefinedViewModel.IsModified = true;
                }
                else
                {
                    // Returns with every out flag false and outEditedModel unchanged, and shows no
                    // dialog.
                    _log.Error("selected items is null.");
                    return;
                }

                // Only the first selected item's nesting is read. Its IF/LOOP and SELECT levels
                // are stored as the deepest caller depths, which tells the definition editor how
                // deeply the new item will be nested where it is placed.
                int ifloopDepth = this.ActiveProgramModel.SequenceDictionary[selectedViewModels[0].Id].IfAndLoopNestLV;
                int selectDepth = this.ActiveProgramModel.SequenceDictionary[selectedViewModels[0].Id].SelectNestLV;
                userDefinedViewModel.ThisModel.DeepestCallerIFLOOPDepth = ifloopDepth;
                userDefinedViewModel.ThisModel.DeepestCallerSELECTDepth = selectDepth;
            }
            else
            {
                userDefinedViewModel = new UserDefinedItemEditAreaViewModel(null, this._ea, programId, userName, explanation, UserDefineEditMode.Create, ActiveEditAreaViewModel.Model as EditAreaModel);
            }

            // Commits any open root transaction and clears the undo history, so the setup steps
            // above cannot be undone from inside the dialog.
            if (userDefinedViewModel.Model?.Program?._UndoManager != null)
            {
                userDefinedViewModel.Model.Program._UndoManager.RootTransaction?.Commit();
                userDefinedViewModel.Model.Program._UndoManager.ClearHistory();
            }

            // The dialog is told whether it was started from a selection (hasSelectViewModel),
            // which differs between the two construction paths above.
            ShowUserDefinitionRequest.Raise(
                new DialogWindowConfirmation {
                    Content = new UserDialogViewModel(this._container, this._ea, UserDefineEditMode.Create, hasSelectViewModel)
                    {
                        UserDefinedViewModel = userDefinedViewModel,
                    }
                },
                n =>
                {
                    var vm = n.Content as UserDialogViewModel;
                    if (vm == null)
                    {
                        _log.Error("User Definition ViewModel is null.");
                        return;
                    }

                    isSave = vm.IsSave;
                    isApplyProperties = vm.IsApplyProperties;
                    isReplaceItems = vm.IsReplaceItems;
                    // If the dialog's program is not a UserDefinedItemModel, the cast gives null
                    // and that null becomes outEditedModel.
                    editedModel = vm.UserDefinedViewModel.Model.Program as UserDefinedItemModel;
                    outDeleteDefined = vm.DeleteDefined;
                });

            // The out parameters are copied from the locals only now, after the callback has
            // filled them. Copied user items in PasteService are cleared whatever the dialog
            // returned.
            outEditedModel = editedModel;
            outIsSave = isSave;
            outIsApplyProperties = isApplyProperties;
            outIsReplaceItems = isReplaceItems;
            PasteService.ClearCopiedUserItems();

            // Delete is set only in the callback, together with editedModel, so editedModel is
            // present here. The key is "UDEF" + (ProgramId - 1); for example, ProgramId 3 gives
            // "UDEF2". Here the last argument is false, while ShowEditUserDefinition passes true.
            if (outDeleteDefined == ReturnUserDefDelete.Delete)
            {
                this.DeleteUserDefined(string.Format("{0}{1}", "UDEF", editedModel.ProgramId - 1), editedModel.UserItemName, false);
            }
        }

        /// <summary>
        /// Do some you have to do before any UserDefinition editting process.
        /// Mainly some entry conditions will be checked on this method.
        /// </summary>
        /// <param name="outUserName">for user name</param>
        /// <param name="outExplanation">for explanation</param>
        /// <param name="outIsOK">the confirmation flag will be assigned to the arguemnt</param>
        /// <param name="selectedItemNum">selected item number will be assinged</param>
        private void PreRequisitoryEntry(out string outUserName, out string outExplanation, out bool outIsOK, out int selectedItemNum)
        {
            // The chained assignments set the out parameters first, so every early return leaves
            // them empty or false. The locals exist because the dialog callback cannot write to
            // out parameters.
            string userName = outUserName = string.Empty;
            string explanation = outExplanation = string.Empty;
            bool isOK = outIsOK = false;
            // GetUserDefinedDeadNum gives a free slot index, or null when every slot is in use.
            // Null shows the capacity error and leaves selectedItemNum at -1 and outIsOK false.
            int? emptyUserDefItemNumber = EditAreaModel.GetUserDefinedDeadNum();
            IEnumerable<string> userItemsName = EditAreaModel.GetUserDefinedNames();
            selectedItemNum = -1;
            if (emptyUserDefItemNumber == null)
            {
                this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok, "UserDefCapacityErrorTitle", "UserDefCapacityError", "OkButton");
                return;
            }

            // The proposed name is the localized "UserDefinedItem" text plus a free number. For
            // example, autoNum 4 gives that text followed by "4".
            int autoNum = EditAreaModel.GetUserDefinedDeadNumName();
            userName = string.Format("{0}{1}", ResourceService.GetString("UserDefinedItem"), autoNum.ToString());
            // Converts the free slot index to a program number. For example, slot 2 gives 3, which
            // matches the "UDEF" + (ProgramId - 1) keys used elsewhere.
            selectedItemNum = emptyUserDefItemNumber.Value + 1;
            // The existing names are passed to the settings dialog. The callback copies its
            // results before the using block disposes the view model.
            using (var vm = new UserSettingDialogViewModel(userName, explanation, userItemsName, false))
            {
                ShowUserDefSettingRequest.Raise(new DialogWindowConfirmation { Content = vm }, n => {
                    isOK = vm.IsOK;
                    userName = vm.UserName;
                    explanation = vm.Explanation;
                });
            }

            // If the callback never ran, the caller receives the proposed name, an empty
            // explanation and isOK false.
            outUserName = userName;
            outExplanation = explanation;
            outIsOK = isOK;
        }

        /// <summary>
        /// L0ユーザー定義を編集する
        /// </summary>
        internal void EditUserInstanceProperty()
        {
            // Proceeds only when exactly one real "UDEF" item is selected, as decided by
            // IsUserDefinedItemSelected.
            if (!this.IsUserDefinedItemSelected())
            {
                return;
            }

            var vm = this.selectedItemViewModel.Vm as EditAreaViewModel;
            if (vm == null)
            {
                return;
            }

            ItemModelBase selectedItemModel = null;
            // Looks up the selected item by Id in the program of the selected item's view model,
            // not necessarily in ActiveProgramModel.
            if (!this.selectedItemViewModel.Vm.Model.Program.IdDictionary.TryGetValue(this.selectedItemViewModel.Id, out selectedItemModel))
            {
                return;
            }

            if (!(selectedItemModel is UserDefinedItemInstanceModel))
            {
                return;
            }

            UserDefinedItemInstanceModel udefInstance = selectedItemModel as UserDefinedItemInstanceModel;
            // An instance without a definition has nothing to edit, so it is logged and skipped.
            if (udefInstance == null || udefInstance.Definition == null)
            {
                _log.Error("Selected item is not UserDefinedItem.");
                return;
            }

            var selectedUserDefItemModel = udefInstance.Definition;
            // Undoのために、編集前の状態をバックアップしておく。編集前の状態に戻すときに使用する
            UserDefinedItemInstanceModel backupInstanceModel = CopyObject.DeepCopy(udefInstance);
            UserDefinedItemModel backupDefItemModel = CopyObject.DeepCopy(udefInstance.Definition);

            // L0ユーザー定義編集ダイアログの表示
            bool isReferenceApplyProperties = false;
            bool isReferenceSaved = false;
            // ShowEditUserDefinition edits a deep copy. It replaces selectedUserDefItemModel only
            // when the dialog saves. On cancel, delete or expand, the original reference comes
            // back and isReferenceSaved stays false.
            this.ShowEditUserDefinition(ref selectedUserDefItemModel, ref isReferenceApplyProperties, ref isReferenceSaved, UserDefineEditMode.Edit);

            // When nothing was saved, this reassigns the same definition.
            // IsAllItemPropertyCompleted is nullable, and null counts as complete.
            udefInstance.Definition = selectedUserDefItemModel;
            udefInstance.IsItemPropertyCompleted = udefInstance.Definition.IsAllItemPropertyCompleted ?? true;

            PasteService.ClearCopiedUserItems();
            // Moves variable usage from the pre-edit snapshot to the edited instance. The undo
            // delegates below repeat this in one direction or the other.
            UserDefinedItemModelHelper.UpdateUserDefinedItemInstanceVariableUsage(backupInstanceModel, udefInstance, this.ActiveProgramModel.ProgramId);
            // Puts back the pre-edit definition from the backups. The instance is looked up again
            // by Id in whatever program is active when the delegate runs, and the delegate returns
            // true without any change if that Id is missing or no longer holds an instance.
            Func<bool> executeDelegate = () =>
            {
                ItemModelBase exeModelBase = null;
                if (!this.ActiveProgramModel.IdDictionary.TryGetValue(udefInstance.Id, out exeModelBase))
                {
                    /// プログラムから消えていた。。。
                    return true;
                }

                UserDefinedItemInstanceModel exeUdefInstance = exeModelBase as UserDefinedItemInstanceModel;
                if (exeUdefInstance == null)
                {
                    /// プログラムから消えていた。。。
                    return true;
                }

                // Moves variable usage back from the edited state to the snapshot before the old
                // definition is attached.
                UserDefinedItemModelHelper.UpdateUserDefinedItemInstanceVariableUsage(udefInstance, backupInstanceModel, this.ActiveProgramModel.ProgramId);

                exeUdefInstance.Definition = backupDefItemModel;
                // Refreshes the definition's internal references after it is attached to the
                // instance again.
                exeUdefInstance.Definition.RebuildReferences();
                exeUdefInstance.IsItemPropertyCompleted = exeUdefInstance.Definition.IsAllItemPropertyCompleted ?? true;
                this.ActiveEditAreaViewModel.SelectItem(exeUdefInstance.Id);

                return true;
            };

            // Applies the edited definition again, using the same Id lookup and the same "return
            // true when gone" behaviour as executeDelegate.
            Func<bool> undoDelegate = () =>
            {
                ItemModelBase undoModelBase = null;
                if (!this.ActiveProgramModel.IdDictionary.TryGetValue(udefInstance.Id, out undoModelBase))
                {
                    return true;
                }

                UserDefinedItemInstanceModel undoUdefInstance = undoModelBase as UserDefinedItemInstanceModel;
                if (undoUdefInstance == null || undoUdefInstance.Definition == null)
                {
                    return true;
                }

                // Uses the same direction as the forward edit: from the snapshot to the edited
                // state.
                UserDefinedItemModelHelper.UpdateUserDefinedItemInstanceVariableUsage(backupInstanceModel, udefInstance, this.ActiveProgramModel.ProgramId);
                undoUdefInstance.Definition = selectedUserDefItemModel;
                undoUdefInstance.Definition.RebuildReferences();
                undoUdefInstance.IsItemPropertyCompleted = undoUdefInstance.Definition.IsAllItemPropertyCompleted ?? true;
                this.ActiveEditAreaViewModel.SelectItem(undoUdefInstance.Id);

                return true;
            };

            // An undo entry is recorded only when the dialog saved and the active program has an
            // undo manager. Cancelled edits leave no history. The single change is wrapped in its
            // own transaction.
            if (this.ActiveProgramModel != null && this.ActiveProgramModel._UndoManager != null)
            {
                if (isReferenceSaved)
                {
                    UndoTransaction transaction = null;
                    transaction = this.ActiveProgramModel._UndoManager.StartTransaction("ProgramAreaViewModel", "EditUserInstanceProperty");
                    this.ActiveProgramModel._UndoManager.AddChange(null, null, executeDelegate, undoDelegate, null);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// ユーザー定義の編集画面を表示する
        /// </summary>
        /// <param name="selectedItemModel">選択されたユーザー定義</param>
        /// <param name="isRefApplyProperties">ユーザー定義のプロパティをインスタンスに反映すること</param>
        /// <param name="isSaved">編集結果を保存すること</param>
        /// <param name="edMode">ユーザー定義の編集モード</param>
        private void ShowEditUserDefinition(ref UserDefinedItemModel selectedItemModel, ref bool isRefApplyProperties, ref bool isSaved, UserDefineEditMode edMode)
        {
            // A null model is logged, and every ref argument keeps the value the caller passed.
            if (selectedItemModel == null)
            {
                this._log.Error("Selected item is null.");
                return;
            }

            // Edits a deep copy so that cancelling leaves the caller's definition untouched.
            // ProgramId is set again on the copy, and its undo branch and references are prepared
            // before the editor view model is built on it.
            var userDefItemModels = CopyObject.DeepCopy(selectedItemModel);
            userDefItemModels.ProgramId = selectedItemModel.ProgramId;
            userDefItemModels.RegisterBranchForUndo();
            userDefItemModels.RebuildReferences();
            var userDefinedVm = new UserDefinedItemEditAreaViewModel(userDefItemModels, this._ea, edMode, userDefItemModels.ProgramId);
            // Outside Edit mode, the item dictionaries of all programs are refreshed first. The
            // deepest IF/LOOP and SELECT nesting among callers of this definition is then searched
            // and passed to the editor.
            if (edMode != UserDefineEditMode.Edit)
            {
                EditAreaModel model = this.ActiveEditAreaViewModel.ThisModel;
                IEnumerable<ProgramModel> allprograms = this._progAreaData.ItemCollection.Select((item) => item.ProgModel);
                model.UpdateDictionary(allprograms);
                int deppestIfLoop;
                int deppestSelect;
                EditAreaModel.SearchDeepestUserDefinedItem(selectedItemModel.ProgramId, out deppestIfLoop, out deppestSelect);
                userDefinedVm.ThisModel.DeepestCallerIFLOOPDepth = deppestIfLoop;
                userDefinedVm.ThisModel.DeepestCallerSELECTDepth = deppestSelect;
            }

            bool isSave = false;
            bool isApplyProperties = false;
            bool isReplaceItems = false;
            ReturnUserDefDelete deleteDefined = ReturnUserDefDelete.Normal;
            UserDefinedItemModel editedModel = null;
            ShowUserDefinitionRequest.Raise(
                new DialogWindowConfirmation {
                    Content = new UserDialogViewModel(this._container, this._ea, edMode, false)
                        {
                            UserDefinedViewModel = userDefinedVm
                        }
                },
                n =>
                {
                    var vm = n.Content as UserDialogViewModel;
                    if (vm == null)
                    {
                        _log.Error("User Definition ViewModel is null.");
                        return;
                    }

                    isSave = vm.IsSave;
                    isApplyProperties = vm.IsApplyProperties;
                    isReplaceItems = vm.IsReplaceItems;
                    deleteDefined= vm.DeleteDefined;
                    editedModel = vm.UserDefinedViewModel.Model.Program as UserDefinedItemModel;
                });

            // Delete and Expand return before the save handling, so isRefApplyProperties and
            // isSaved keep the values the caller passed. Both use the "UDEF" + (ProgramId - 1)
            // key.
            if (deleteDefined == ReturnUserDefDelete.Delete)
            {
                this.DeleteUserDefined(string.Format("{0}{1}", "UDEF", editedModel.ProgramId - 1), editedModel.UserItemName, true);
                return;
            }
            else if (deleteDefined == ReturnUserDefDelete.Expand)
            {
                this.ExpandUserDefined(string.Format("{0}{1}", "UDEF", editedModel.ProgramId - 1), editedModel.UserItemName);
                return;
            }

            // Only on save is the caller's reference switched to the dialog's model and the active
            // program marked modified. The apply-properties flag is passed on only together with a
            // save.
            if (isSave)
            {
                selectedItemModel = editedModel;
                this.ActiveProgramModel.IsModified = true;
                isRefApplyProperties = isApplyProperties;
            }
            else
            {
                isRefApplyProperties = false;
            }

            isSaved = isSave;
        }

        /// <summary>
        /// ユーザー定義アイテムモデル配列での変更に従って、ユーザー定義アイテムモデル配列のフォーマットを行って.
        /// アイテム選択ツールボックスを再表示する 
        /// </summary>
        private void UpdateToolBox()
        {
            // With a null or empty array, the method returns before clearing, so the toolbox list
            // keeps its current entries.
            UserDefinedItemModel[] udefItemModelArray = EditAreaModel.UserDefinedItemArray;
            if (udefItemModelArray == null || udefItemModelArray.Count() == 0)
            {
                return;
            }

            // Rebuilds the list from scratch. Each slot with a non-blank name is added under its
            // slot index i, so empty or reset slots drop out of the toolbox.
            SelCommon.FENROREXDisplayAndIconItems.FENROREXDisplayIconItems.ClearUserDefinedItem();
            for (int i = 0; i < udefItemModelArray.Count(); i++)
            {
                if (udefItemModelArray[i] != null && !String.IsNullOrWhiteSpace(udefItemModelArray[i].UserItemName))
                {
                    SelCommon.FENROREXDisplayAndIconItems.FENROREXDisplayIconItems.AddUserDefineItem(i, udefItemModelArray[i].UserItemName, udefItemModelArray[i].Explanation);
                }
            }

            // Tells the toolbox to rebuild its categories from the updated list.
            this.ToolBoxViewModel.RaiseCategoryList();
        }

        /// <summary>
        /// Program中のL0ユーザー定義アイテムのうち、PG名とアイテム名が変更されていたら、変更後のPG名とアイテム名を表示する。
        /// PG名かアイテム名はどちらか一方が変更される。
        /// </summary>
        private void UpdateEditAreaUserDefinedName()
        {
            if (this.EditAreaViewModelList == null || this.EditAreaViewModelList.Count == 0)
            {
                return;
            }

            // For each user-defined instance with a title in each open edit area, only
            // ItemTitleDisplay is taken from the lookup keyed by the stored title, and the item
            // then raises its change notifications.
            foreach (EditAreaViewModel editAreaViewModel in this.EditAreaViewModelList)
            {
                var udefInstances = editAreaViewModel.Items.Where(i => i.DiagramType == DiagramItemType.UserDefinedItemInstance);
                if (udefInstances == null || udefInstances.Count() == 0)
                {
                    continue;
                }

                foreach (var instance in udefInstances)
                {
                    if (instance.ItemInfo == null || string.IsNullOrWhiteSpace(instance.ItemInfo.ItemTitle))
                    {
                        continue;
                    }

                    var updatedItemData = SelCommon.FENROREXDisplayAndIconItems.FENROREXDisplayIconItems.GetItemInfo(instance.ItemInfo.ItemTitle);
                    instance.ItemInfo.ItemTitleDisplay = updatedItemData.ItemTitleDisplay;
                    instance.RaisePropertiesCompleted();
                }
            }
        }

        /// <summary>
        /// ユーザー定義アイテムモデルの削除
        /// </summary>
        /// <param name="itemNumberToDelete">指定された削除対象のユーザー定義アイテムモデル格納ID</param>
        public void DeleteUserItemDefinition(int itemNumberToDelete)
        {
            // Runs in delete mode (RunAsDeleteMode true): instances are replaced, the slot is
            // emptied and the toolbox is rebuilt.
            ReplaceAndDeleteUserItemDefinition(itemNumberToDelete, true);
        }

        /// <summary>
        /// 輸入ProgのL0ユーザー定義インスタンスを輸出Progの定義に置き換える
        /// </summary>
        /// <param name="itemNumberToDelete">輸出ProgへのUserDefinedItemArrayのインデックス</param>
        /// <param name="prog">輸入Prog</param>
        private void DeleteInstanceImportUserItemDefinition(int itemNumberToDelete, ProgramModel prog)
        {
            // Matches instances whose item Id equals itemNumberToDelete. The comparison is with
            // the item Id, not the definition ID.
            var udefInstances = from i in prog.IdDictionary
                                where i.Value is UserDefinedItemInstanceModel && (i.Value.Id == itemNumberToDelete)
                                select i;
            if (udefInstances == null || udefInstances.Count() == 0)
            {
                return;
            }

            var removeTargets = from kvpair in udefInstances select kvpair.Value as UserDefinedItemInstanceModel;
            // Replaces the matched instances in the given program, in delete mode.
            prog.ReplaceUserItemWithDefinition(removeTargets, true);
        }

        /// <summary>
        /// ユーザー定義アイテムのインスタンス置き換え
        /// </summary>
        /// <param name="itemNumberToDelete">指定された削除対象のユーザー定義アイテムモデル格納ID</param>
        /// <param name="RunAsDeleteMode">削除に連動する処理であることを表すフラグ</param>
        private void DeleteInstanceUserItemDefinition(int itemNumberToDelete, bool RunAsDeleteMode = false)
        {
            // Walks every internal program, not only the ones open in edit areas. Instances are
            // matched on the DefinitionID of the slot being removed.
            foreach (var prog in FileIO.InternalProgCollection)
            {
                // The query is deferred, so it is evaluated again by Count and by the replace
                // call.
                var udefInstances = from kvpair in prog.ProgModel.IdDictionary
                                    where kvpair.Value is UserDefinedItemInstanceModel && (kvpair.Value as UserDefinedItemInstanceModel).Definition.DefinitionID == EditAreaModel.UserDefinedItemArray[itemNumberToDelete].DefinitionID
                                    select kvpair.Value as UserDefinedItemInstanceModel;
                if (udefInstances == null || udefInstances.Count() == 0)
                {
                    continue;
                }

                // A program open in an edit area is changed through its view model. Otherwise the
                // model is changed directly.
                EditAreaViewModel targetEditArea = this.EditAreaViewModelList.FirstOrDefault(eaVM => eaVM.Model.Program.ProgramId == prog.ProgModel.ProgramId);
                if (targetEditArea != null)
                {
                    targetEditArea.ReplaceUserItemWithDefinition(udefInstances, RunAsDeleteMode);
                }
                else
                {
                    ///editarea開いてないから復活が必要。
                    prog.ProgModel.ReplaceUserItemWithDefinition(udefInstances, RunAsDeleteMode);
                }

                /// 現在はundohistoryへのインスタンス含んでないのでclear、インスタンス含んだらできない。
                /// この場合（すなわち、このプロ―グラムのeditareaを開いていない場合）には、ユーザー定義の置き換えを行ったためにundo履歴は消える。
                /// 上の置き換えがrootされるので直後でok
                new DispatcherSynchronizationContext().Post((object o) => {
                    // The history clear is posted to the current dispatcher, so it runs after the
                    // replacement work now in progress. It is posted for every program that had
                    // matching instances.
                    prog.ProgModel._UndoManager.ClearHistory();
                }, prog);
            }
        }
        /// <summary>
        /// ユーザー定義アイテムモデルの削除とインスタンスアイテムの置換
        /// </summary>
        /// <param name="itemNumberToDelete">指定された削除対象のユーザー定義アイテムモデル格納ID</param>
        /// <param name="RunAsDeleteMode">削除に連動する処理であることを表すフラグ</param>
        public void ReplaceAndDeleteUserItemDefinition(int itemNumberToDelete, bool RunAsDeleteMode = false)
        {
            /// インスタンスを先に置き換え
            this.DeleteInstanceUserItemDefinition(itemNumberToDelete, RunAsDeleteMode);
            // The slot is reset only after the instances are replaced, because that step reads the
            // slot's DefinitionID. A fresh empty model then takes the slot, and its blank name
            // keeps it out of the toolbox list rebuilt next.
            EditAreaModel.UserDefinedItemArray[itemNumberToDelete] = new UserDefinedItemModel();

            /// デフィニションを削除
            this.UpdateToolBox();
        }

        /// <summary>
        /// ユーザー定義アイテムが選択されているかどうか
        /// </summary>
        /// <returns>true:表示中のEditAreaのペインでアイテムの選択されていること / false:EditAreaビューで選択アイテムのいないこと</returns>
        private bool IsUserDefinedItemSelected()
        {
            // Requires exactly one selection in the active edit area, and also a non-null
            // selectedItemViewModel that is not a dummy and whose ItemType is "UDEF".
            object[] selectedItems = this.ActiveEditAreaViewModel.SelectedItems;
            if (selectedItems == null || selectedItems.Count() == 0)
            {
                this._log.Info("UserDefinition edit attempted to invoke with no selected items.");
                return false;
            }

            if (selectedItems.Count() > 1)
            {
                this._log.Info("UserDefinition edit attepmted to invoke with multiple items.");
                return false;
            }

            if (this.selectedItemViewModel == null)
            {
                return false;
            }

            if (this.selectedItemViewModel.IsDummyItem == true || this.selectedItemViewModel.ItemType != "UDEF")
            {
                this._log.Info("UserDefinition edit attempted with non-UserDefinedItem");
                return false;
            }

            return true;
        }

    /// <summary>
    /// 選択限界処理アイテムコレクション
    /// </summary>
    private ObservableCollection<IDiagramItemViewModel> _selectedItems { set; get; }


    /// <summary>
    /// Program画面の各プログラム
    /// </summary>
    public ObservableCollection<ItemArrayViewModel> TabList
        {
            get { return _itemCollection.Value; }
        }

        /// <summary>
        /// アイテム選択ツールボックスのViewModel
        /// </summary>
        public ItemToolBoxViewModel ToolBoxViewModel { get; private set; }

        /// <summary>
        /// プロパティウィンドウのViewModel
        /// </summary>
        public PropertyWindowViewModel PropertyWindowViewModel { get; private set; }

        /// <summary>
        /// アイテム解説ビューのViewModel
        /// </summary>
        public HelpViewModel HelpViewModel { get; }

        /// <summary>
        /// アクティブな（表示中の）EditAreaViewModel
        /// </summary>
        public EditAreaViewModel ActiveEditAreaViewModel
        {
            // SetProperty raises PropertyChanged only when the value actually changes.
            get { return _activeEditAreaViewModel; }
            set
            { SetProperty(ref _activeEditAreaViewModel, value); }
        }

        /// <summary>
        /// ツールボックスが前面に表示されていること
        /// </summary>
        public bool IsFrontOfToolbox {
            get
            {
                return _isFrontOfToolbox;
            }
            set
            {
                // Raises PropertyChanged on every set, even when the value is unchanged.
                _isFrontOfToolbox = value;
                RaisePropertyChanged(nameof(IsFrontOfToolbox));
            }
        }

        /// <summary>
        /// プログラムリストビューのViewModel
        /// </summary>
        public ProgramListViewModel ProgramListVM { get; }

        /// <summary>
        /// Static, so every instance of this view model shares a single value.
        /// </summary>
        public static bool IsOK { get; set; }

        /// <summary>
        /// ペースト可能な状態であること。
        /// </summary>
        internal bool CanPaste
        {
            get
            {
                // True whenever _selectedItems holds at least one item.
                if (_selectedItems == null || _selectedItems.Count() == 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// アクティブな（表示中の）EditAreaTabItemのシーケンス名
        /// </summary>
        public string ActiveTabName
        {
            get
            {
                return this._activeTabName;
            }
            set
            {
                // Runs only when the name actually changes. The matching tab's program becomes
                // active, an edit area view model is created for it on first use, and then the
                // shared area data, subroutines, monitor and completion flags are updated in that
                // order. If no tab matches, the program and the active edit area both become null.
                if (SetProperty(ref this._activeTabName, value))
                {
                    this.ActiveProgramModel = this.TabList.FirstOrDefault(tab => tab.ProgNo == this.ActiveTabName)?.ProgModel;
                    // 開いたプログラムごとのEditAreaViewModel（なければ作る）をアクティブにする
                    ProgramModel program = this.ActiveProgramModel;
                    if (program != null && !this.EditAreaViewModelList.Any(vm => vm.Model.Program == program))
                    {
                        this.EditAreaViewModelList.Add(new EditAreaViewModel(program, this._ea, program.ProgramId));
                    }
                    this.ActiveEditAreaViewModel = this.EditAreaViewModelList.FirstOrDefault(vm => vm.Model.Program == program);
                    this._progAreaData.ActiveTabName = value;
                    this.ChangeSelectedEditAreaSubroutines(value);
                    this.NotifyActiveProgramToMonitor();

                    FileIO.UpdateIsPropertyCompleted();
                }
            }
        }


        /// <summary>
        /// アクティブなEditAreaに設定中のProgramModel
        /// </summary>
        public ProgramModel ActiveProgramModel
        {
            get
            {
                return _activeProgramModel;
            }
            set
            {
                // Detaches the handler from the old program and attaches it to the new one, so
                // only the active program pushes TaskStatus and IsExecutingCommand changes here.
                PropertyChangedEventHandler taskStatusHandler = this.ActiveProgramModelPropertyChanged;

                if (this._activeProgramModel != value)
                {
                    if (this._activeProgramModel != null)
                    {
                        this._activeProgramModel.PropertyChanged -= taskStatusHandler;
                    }

                    this._activeProgramModel = value;
                    RaisePropertyChanged(nameof(this.ActiveProgramModel));

                    this.ActiveProgramTaskStatus = this._activeProgramModel?.TaskStatus;
                    // With no active program, this flag is true.
                    this.IsExecutingCommandToActiveProgram = this.ActiveProgramModel?.IsExecutingCommand ?? true;

                    if (this._activeProgramModel != null)
                    {
                        this._activeProgramModel.PropertyChanged += taskStatusHandler;
                    }
                }
            }
        }

        /// <summary>
        /// アクティブなプログラムの処理状況を自身に反映させる
        /// </summary>
        private void ActiveProgramModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because the handler is only attached to ProgramModel instances in the
            // ActiveProgramModel setter. Only TaskStatus and IsExecutingCommand are mirrored.
            ProgramModel model = (ProgramModel)sender;
            if (e.PropertyName == nameof(model.TaskStatus))
            {
                this.ActiveProgramTaskStatus = model.TaskStatus;
            }
            if (e.PropertyName == nameof(model.IsExecutingCommand))
            {
                this.IsExecutingCommandToActiveProgram = model.IsExecutingCommand;
            }
        }

        /// <summary>
        /// DelegateCommandからEditAreaで使用する閉じるタブ処理
        /// </summary>
        public Action<string> CloseTab
        {
            get
            {
                // Returns CloseTabChanged as a delegate, so callers invoke it with the tab name.
                return this.CloseTabChanged;
            }
        }

        public bool IsNavigation
        {
            get { return this.isNavigation; }
            set
            {
                // NavigationButtonCaption is announced on every set, even when SetProperty found
                // no change, so bindings re-read the caption.
                this.SetProperty(ref this.isNavigation, value);
                this.RaisePropertyChanged(nameof(this.NavigationButtonCaption));
            }
        }
    }

}
