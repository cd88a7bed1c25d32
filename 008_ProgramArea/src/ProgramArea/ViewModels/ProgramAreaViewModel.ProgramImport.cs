/*
 * Imports a program from an export file into a numbered program slot. ImportProgram asks the user
 * for a file and a number, checks the read data, and swaps the imported model into the internal
 * program collection, the tab list and the open edit areas. User-defined item definitions read
 * with the program are merged by DoReadUserItem. For each one it reuses a matching existing
 * definition, places it in a free slot (renaming it if the name is taken), or, when no slot is
 * free, inlines its contents into the program in place of its instances. The helpers share
 * EditAreaModel.UserDefinedItemArray and collect their outcomes in lists and dictionaries that
 * ShowResults turns into a summary dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using EditArea.Models;
using EditArea.ViewModels;
using EditArea.Constants;
using Common.DialogWindow.ViewModels;
using Common.FileIO;
using EventAggregator;
using ProgramArea.Models;


namespace ProgramArea.ViewModels
{
    using Properties = Common.Properties;

    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        /// <summary>
        /// Imports the program.
        /// </summary>
        public void ImportProgram()
        {
            // These start at their "nothing chosen" values. If the dialog callback never sets
            // them, dialogResult stays Cancel and the import stops below.
            var filePath = default(string);
            var dialogResult = ReturnConfirmation.Cancel;
            var programNumber = default(string);
            var message = Common.Globalization.ResourceService.GetString("SelectProgramNumberToLoadIn");
            var title = Common.Globalization.ResourceService.GetString("TitleProgramDataImport");

            // The callback copies the dialog's answers into the locals, so they can be read after
            // the view model is disposed.
            using (var vm = new ProgramImportDialogViewModel(message, title))
            {
                ShowProgramImportSelectionRequest.Raise(new DialogWindowConfirmation { Content = vm }, n =>
                {
                    dialogResult = vm.IsOK ? ReturnConfirmation.OK : ReturnConfirmation.Cancel;
                    filePath = vm.FilePath;
                    programNumber = vm.ProgramNumber;
                });
            }

            if (dialogResult != ReturnConfirmation.OK)
                return;

            var progNo = default(int);
            // The program number arrives as text from the dialog. Anything that is not an integer
            // is logged and the import is dropped without telling the user.
            if(!int.TryParse(programNumber, out progNo))
            {
                _log.Error(string.Format("Program Number is invalid. Number:{0}", programNumber?.ToString()));
                return;
            }

            // progHead is the header constant followed by the number, for example the header plus
            // "12" for program 12. It is the key that matches entries in InternalProgCollection,
            // ProgramListVM and TabList below.
            var progHead = string.Format("{0}{1}", SelCommon.Constants.StaticConstants.ProgNumberHeader, progNo);
            // An occupied slot needs the user's consent before it is overwritten. Cancel leaves
            // everything untouched.
            var progInUse = Models.FileIO.IsProgramModelInUse(progNo);
            if (progInUse)
            {
                //overwrite old program?
                if (ShowDialogWindow(MessageType.Information, DefaultFocus.Cancel, "TitleProgramDataImport", "ProgramImportRewriteMessage", "OkButton", "CancelButton", new[] { progHead }) == ReturnConfirmation.Cancel)
                    return;
            }

            EditArea.Models.ProgramModel tempProg;
            var readUserItem = default(Collection<UserDefinedItemModel>);
            // readUserItem is filled with the user-defined definitions stored in the file,
            // alongside the program model itself.
            if (ReadProgramExport(filePath, out tempProg, ref readUserItem) != XMLOperationResult.Success)
            {
                string[] args = { filePath };
                _log.Error(string.Format("program import resulted invalid format data read. file:{0}", filePath));
                ShowDialogWindow(MessageType.Error, DefaultFocus.Ok, "titleProgramImportError", "errProgramImportError", "OkButton", args);
                return;
            }
            else if (tempProg == null)
            {
                // A file with neither a program nor definitions counts as an empty import. A file
                // holding only definitions passes this check, but still stops at the null check on
                // tempProg further down.
                if (readUserItem == null || readUserItem.Count() == 0)
                {
                    string[] args = { filePath };
                    _log.Error(string.Format("program imported resulted empty import:{0}", filePath));
                    ShowDialogWindow(MessageType.Warning, DefaultFocus.Ok, "titleEmptyProgramImport", "infoEmptyProgramImport", "OkButton", args);
                    return;
                }
            }
            else
            {
                // Every user-defined instance in the imported program must find its definition
                // among the read definitions, matched by its ImportExportItemGuid against
                // DefinitionID. One missing definition rejects the whole file before anything is
                // changed.
                if (tempProg.IdDictionary != null)
                {
                    var containedUserdefItems = from item in tempProg.IdDictionary.Values
                                                where item is UserDefinedItemInstanceModel
                                                select item;

                    if (containedUserdefItems != null && containedUserdefItems.Count() > 0)
                    {
                        if (readUserItem == null || readUserItem.Count() == 0)
                        {
                            ShowReadErrorMessage(filePath);
                            return;
                        }

                        foreach (ItemModelBase userDefinedItem in containedUserdefItems)
                        {
                            var tmpReadUserItem = from item in readUserItem
                                                  where item.DefinitionID == (userDefinedItem as UserDefinedItemInstanceModel).ImportExportItemGuid
                                                  select item;
                            if (tmpReadUserItem == null || tmpReadUserItem.Count() == 0)
                            {
                                ShowReadErrorMessage(filePath);
                                return;
                            }
                        }
                    }
                }
            }

            ItemArrayInfo undo = null;
            // From here on a program model is required. Nothing has been written to shared state
            // yet.
            if (tempProg == null)
                return;
            // The imported model takes the number chosen in the dialog, not the one stored in the
            // file.
            tempProg.ProgramId = progNo;

            // Reusing the existing slot's undo manager keeps the undo history attached to the slot
            // rather than to the replaced model object.
            if ((undo = FileIO.InternalProgCollection.FirstOrDefault(item => item.ProgNo == progHead)) != null)
            {
                tempProg._UndoManager = undo.ProgModel._UndoManager;
            }
            if (tempProg != null)
            {
                tempProg.RegisterBranchForUndo();
                tempProg.RebuildReferences();
            }
            else
                return;

            // This is a capacity check before any definition is registered.
            if (readUserItem != null && readUserItem.Count() > 0)
            {
                // This counts slots whose definition is not valid, that is, the free slots.
                int nValidUserDefinition = EditAreaModel.UserDefinedItemArray.Count(i => !i.IsValidDefinition);
                // This counts read definitions that already exist with the same DefinitionID,
                // because those need no new slot.
                int nSameUsrIdSeen = 0;
                foreach (var addItem in readUserItem)
                {
                    var exist = from item in EditAreaModel.UserDefinedItemArray
                                where item.DefinitionID == addItem.DefinitionID && !item.IsGuidUpdateNeeded()
                                select item;
                    if (exist != null && exist.Count() == 1)
                        nSameUsrIdSeen++;
                }
                // Example: 3 free slots, 5 read definitions, 1 already present gives 5 - 1 = 4
                // needed, which is more than 3, so the user is warned. Choosing to continue means
                // definitions that find no slot are expanded inline by DoReadUserItem.
                if (nValidUserDefinition < readUserItem.Count - nSameUsrIdSeen)
                {
                    if (ShowDialogWindow(MessageType.Warning, DefaultFocus.Cancel, "ProgramImportMaxUDefTitle", "ProgramImportMaxUDefMessage", "ProgramImportMaxUDefContinue", "ProgramImportMaxUDefAbort") == ReturnConfirmation.Cancel)
                        return;
                }

                //User Definitionをimport programに立てる処理。
                DoReadUserItem(readUserItem, tempProg);
            }

            //import programを適用。
            _ea.GetEvent<ShowSubroutineNavigationEvent>().Publish(new ShowNavigationValue(false));
            // Subroutine navigation is hidden while the edit areas are rebuilt. The finally block
            // restores it even on the early return below.
            try
            {
                tempProg.IsModified = true;
                // The program must already have an entry in the program list. Otherwise nothing is
                // applied, although any definitions registered above stay registered.
                var programViewModel = ProgramListVM.Items.FirstOrDefault(item => item.ProgNo == progHead);
                if (programViewModel == null)
                {
                    return;
                }

                // The existing collection entry is updated in place with the new model and the
                // same undo manager, or a new entry is created for a fresh slot.
                if ((undo = FileIO.InternalProgCollection.FirstOrDefault(item => item.ProgNo == progHead)) != null)
                {
                    tempProg._UndoManager = undo.ProgModel._UndoManager;
                    undo.ProgModel = tempProg;
                }
                else
                {
                    FileIO.InternalProgCollection.Add(new ItemArrayInfo(progHead, tempProg));

                }
                // Registration runs again because the undo manager may have just been replaced.
                tempProg.RegisterBranchForUndo();

                // Subroutines are renumbered 1..n in list order. The edit-area loop below relies
                // on these 1-based ids to index Subroutines.
                if (tempProg.Subroutines != null)
                {
                    for (int i = 0; i < tempProg.Subroutines.Count(); i++)
                    {
                        tempProg.Subroutines[i].RebuildReferences();
                        tempProg.Subroutines[i].ProgramId = i + 1;
                    }
                }

                // When an existing entry was updated, its old tab is removed and a new tab is
                // built on the same ItemArrayInfo, so the tab reflects the replaced model.
                OpenEditArea(new OpenProgramValue(programViewModel.ProgNo));
                if (undo != null)
                {
                    var removeProg = TabList.FirstOrDefault(tabInfo => tabInfo.ProgNo == progHead);
                    if (removeProg != null)
                        TabList.Remove(removeProg);
                }
                if (TabList.FirstOrDefault(tabInfo => tabInfo.ProgNo == progHead) == null && undo != null)
                {
                    TabList.Add(new ItemArrayViewModel(undo, _ea));
                }
                // The active edit area is reloaded with the imported model and its property window
                // is cleared, so stale selections do not point at replaced items.
                ActiveEditAreaViewModel.ThisModel.ExecuteReinitialize(tempProg, progNo, true);
                ActiveEditAreaViewModel.Reinitialize();
                ActiveEditAreaViewModel.UpdateItemsPropertyCompleted();
                ActiveEditAreaViewModel.ClearPropertyWindow();

                // Each open subroutine editor whose program id still fits the imported subroutine
                // count is reloaded with the subroutine at index id - 1. Editors with higher ids
                // are left as they are.
                var srCollection = ItemSubroutineCollection.SubroutineCollection;
                foreach (var editArea in srCollection)
                {
                    var vmProgId = editArea.Model.Program.ProgramId;
                    if (vmProgId <= tempProg.Subroutines.Count())
                    {
                        ((editArea.Model as SubroutineEditAreaModel)).ExecuteReinitialize(tempProg.Subroutines[vmProgId - 1], vmProgId - 1, true);
                        editArea.Reinitialize();
                        editArea.Model.Program.RegisterBranchForUndo();
                        editArea.Model.Program.RebuildReferences();
                        editArea.NodeCollectionChangedAddHandlers();
                        editArea.UpdateItemsPropertyCompleted();
                        editArea.ClearPropertyWindow();
                    }
                }

                // The selected subroutine number is set to the count and then to 1, so the final
                // selection is the first subroutine.
                SelectedSubroutineNo = srCollection.Count;
                ActiveProgramModel = tempProg;

                // The program is marked as read in the list data, and its task status is hooked to
                // property changes of the new model.
                _progAreaData.ProgramListData.ChangeIsRead(programViewModel.ProgNo, true);
                _progAreaData.AddPropertyChangedTaskStatus(tempProg);
                IsFrontOfToolbox = true;
                SelectedSubroutineNo = 1;
            }
            finally
            {
                // isNavigation holds the navigation state to return to after the temporary hide
                // above.
                _ea.GetEvent<ShowSubroutineNavigationEvent>().Publish(new ShowNavigationValue(isNavigation));
            }
            //import が終了したら結果を表示する
            if (readUserItem == null)
            {
                // Without definitions, this is the only result message. With definitions,
                // ShowResults inside DoReadUserItem has already reported.
                ShowDialogWindow(MessageType.Information, DefaultFocus.Ok, "TitleProgramDataImport", "MessageUserDefinedImportResultSuccess", "OkButton");
            }
        }

        /// <summary>
        /// ユーザ定義アイテムをロードする
        /// 既存のユーザ定義アイテムか
        /// 既存のユーザ定義アイテムでないか
        /// </summary>
        /// <param name="userItems">[IN]読みこみを行うユーザ定義アイテム</param>
        /// <param name="tempProg">[IN]挿入する対象のプログラムモデル</param>
        private void DoReadUserItem(Collection<UserDefinedItemModel> userItems, EditArea.Models.ProgramModel tempProg)
        {
            // containedItems is filled lazily by the first helper that needs the program's items,
            // and then shared through ref with later calls.
            var containedItems = default(IEnumerable<ItemModelBase>);
            var expandedUserItems = new List<int>();
            var expandedUserItemsName = new List<string>();
            var readAsIs = new List<int>();
            var renumberedUserItems = new Dictionary<int, int>();
            var existingUserItems = new Dictionary<int, int>();
            var replaceUserNameItems = new Dictionary<string, string>();

            // Each read definition takes exactly one of four routes. It is already present in the
            // same slot, present in another slot, placed in a free slot, or expanded inline when
            // no slot is left.
            foreach (var readUserItem in userItems)
            {
                // Entries that need a GUID update are not counted as matches, so their definitions
                // are treated as new.
                var searchResult = EditAreaModel.UserDefinedItemArray
                    .FirstOrDefault(item => item.DefinitionID == readUserItem.DefinitionID && !item.IsGuidUpdateNeeded());
                if (searchResult != null && !searchResult.Equals(null))
                {
                    // The same GUID in the same slot number needs no change. It is only recorded
                    // for the summary.
                    if (searchResult.ProgramId == readUserItem.ProgramId)
                    {
                        existingUserItems[readUserItem.ProgramId] = searchResult.ProgramId;
                        continue;
                    }

                    // The same GUID in a different slot: the program's instances are pointed at
                    // the existing slot instead of registering a duplicate.
                    RewriteUserItemId(ref containedItems, tempProg, readUserItem, searchResult, existingUserItems);

                    continue;
                }

                //ユーザ定義の登録
                int lowestAvailableSlotNum = SearchLowestBlankSlot();
                // A negative result means every slot is in use.
                if (lowestAvailableSlotNum >= 0)
                {
                    // Renaming runs before the definition is stored, so its name is checked
                    // against existing definitions and against those already placed earlier in
                    // this loop.
                    RenameUserDefined(readUserItem, tempProg, ref replaceUserNameItems);
                    ReadNewUserItemDefsInReadProgram(readUserItem, readAsIs, renumberedUserItems, lowestAvailableSlotNum);

                }
                else //ユーザ定義の登録領域が無い
                {
                    // With no slot left, the definition is not registered. Its instances are
                    // replaced by copies of its contents.
                    ExpandAndRead(ref containedItems, tempProg, readUserItem, expandedUserItems, expandedUserItemsName);
                }
            }
            //インスタンス用オブジェクトのコレクションを更新する
            UpdateToolBox();
            // The toolbox and the names shown in edit areas are refreshed once, after all
            // definitions are processed.
            UpdateEditAreaUserDefinedName();

            //結果を表示する
            ShowResults(existingUserItems, readAsIs, renumberedUserItems, replaceUserNameItems, expandedUserItems, expandedUserItemsName);
        }

        /// <summary>
        /// Shows one summary dialog after definitions are merged. The wording depends on whether
        /// any definitions were expanded inline and whether any were renamed: neither, expanded
        /// only, renamed only, or both, in that order.
        /// </summary>
        private void ShowResults(Dictionary<int, int> existingUserItems,
                                 List<int> readAsIs,
                                 Dictionary<int, int> renumberedUserItems,
                                 Dictionary<string, string> renameItems,
                                 List<int> expandedUserItems,
                                 List<string> expandedUserItemsName)
        {
            string strExistingUserItems = existingUserItems.Count > 0 ? string.Join(", ", from x in existingUserItems select string.Format("{0}", x.Value)) : Properties.Resources.UserDefImportNone;
            string strReadAsIs = readAsIs.Count > 0 ? string.Join(", ", readAsIs) : Properties.Resources.UserDefImportNone;
            string strRenumberedUserItems = renumberedUserItems.Count > 0 ? string.Join(", ", from x in renumberedUserItems select string.Format("{0}=>{1}", x.Key, x.Value)) : Properties.Resources.UserDefImportNone;
            string strExpandedUserItemsName = expandedUserItemsName.Count > 0 ? string.Join(Environment.NewLine, expandedUserItemsName) : string.Empty;
            string strRenameItems = renameItems.Count > 0 ? string.Join(Environment.NewLine, from i in renameItems select string.Format("{0} -> {1}", i.Key, i.Value)) : string.Empty;

            // Empty lists produce empty or whitespace strings, and those choose which of the four
            // messages is built.
            if (string.IsNullOrWhiteSpace(strExpandedUserItemsName) && string.IsNullOrWhiteSpace(strRenameItems))
                ShowDialogWindow(MessageType.Information, DefaultFocus.Ok, "TitleProgramDataImport", "MessageUserDefinedImportResultSuccess", "OkButton");
            else if (string.IsNullOrWhiteSpace(strRenameItems))
            {
                string msg = Properties.Resources.MessageUserDefinedImportResultSuccess + Environment.NewLine
                            + Properties.Resources.MessageUserDefinedImportResultExpand + Environment.NewLine
                            + strExpandedUserItemsName;
                ShowDialogWindow(MessageType.Information, DefaultFocus.Ok, "TitleProgramDataImport", msg, "OkButton");
            }
            else if (string.IsNullOrWhiteSpace(strExpandedUserItemsName))
            {
                string msg = Properties.Resources.MessageUserDefinedImportResultSuccess + Environment.NewLine
                            + Properties.Resources.MessageUserDefinedImportResultRename + Environment.NewLine
                            + strRenameItems;
                ShowDialogWindow(MessageType.Information, DefaultFocus.Ok, "TitleProgramDataImport", msg, "OkButton");
            }
            else
            {
                string s1 = Properties.Resources.MessageUserDefinedImportResultSuccess + Environment.NewLine
                            + Properties.Resources.MessageUserDefinedImportResultRename + Environment.NewLine
                            + strRenameItems;
                string s2 = Properties.Resources.MessageUserDefinedImportResultExpand + Environment.NewLine
                            + strExpandedUserItemsName;
                string msg = s1 + Environment.NewLine + s2;
                ShowDialogWindow(MessageType.Information, DefaultFocus.Ok, "TitleProgramDataImport", msg, "OkButton");
            }
        }

        /// <summary>
        /// Points every instance whose definition has the read DefinitionID at the existing
        /// definition's slot number. It then records the read id mapped to the existing id for the
        /// summary.
        /// </summary>
        private void RewriteUserItemId(ref IEnumerable<ItemModelBase> containedItems,
                                       EditArea.Models.ProgramModel tempProg,
                                       UserDefinedItemModel readUserItem,
                                       UserDefinedItemModel searchResult,
                                       Dictionary<int, int> existingUserItems)
        {
            //IDを新規登録しようとしたが、同一GuIDでのユーザ定義アイテムが既出しているパターン
            foreach (UserDefinedItemInstanceModel item in (containedItems ?? (containedItems = tempProg.ProgramBlock.ContainingItems)).Where(item => item is UserDefinedItemInstanceModel && (item as UserDefinedItemInstanceModel).Definition.DefinitionID == readUserItem.DefinitionID))
            {
                // Only ProgramId is rewritten. The instance keeps its own definition object.
                item.Definition.ProgramId = searchResult.ProgramId;
            }
            existingUserItems[readUserItem.ProgramId] = searchResult.ProgramId;
        }

        /// <summary>
        /// Registers a definition in a slot. Slot numbers are 1-based and array indexes 0-based, so
        /// slot n lives at index n - 1, and lowestAvailableSlotNum (an index) becomes id
        /// lowestAvailableSlotNum + 1.
        /// </summary>
        private void ReadNewUserItemDefsInReadProgram(UserDefinedItemModel readUserItem,
                                                      List<int> readAsIs,
                                                      Dictionary<int, int> renumberedUserItems,
                                                      int lowestAvailableSlotNum)
        {
            // The stored id is in range, so its own slot is tried first.
            if (readUserItem.ProgramId <= RuntimeConstants.GetInstance().UserDefinedItemNum
                        && readUserItem.ProgramId >= 1)
            {
                // Search if existing is InUse
                var existingUserItem = EditAreaModel.UserDefinedItemArray[readUserItem.ProgramId - 1];
                // Example: the read id is 4, index 3 holds a valid definition, and the lowest
                // blank index is 1. The definition gets id 2, renumberedUserItems[4] = 2, and it
                // is stored at index 1.
                if (existingUserItem != null && existingUserItem.IsValidDefinition)
                {
                    //書きたい番号はすでに埋まっていた
                    renumberedUserItems[readUserItem.ProgramId] = lowestAvailableSlotNum + 1;
                    readUserItem.ProgramId = lowestAvailableSlotNum + 1;
                    EditAreaModel.UserDefinedItemArray[lowestAvailableSlotNum] = readUserItem;
                }
                else //書きたい番号は埋まっていない
                {
                    // The free slot with the same number keeps the id unchanged.
                    EditAreaModel.UserDefinedItemArray[readUserItem.ProgramId - 1] = readUserItem;
                    readAsIs.Add(readUserItem.ProgramId);
                }
            }
            else if (readUserItem.ProgramId > RuntimeConstants.GetInstance().UserDefinedItemNum
                     && readUserItem.ProgramId >= 1)
            {
                // number not valid for slots so rewrite to the first blank slot
                renumberedUserItems[readUserItem.ProgramId] = lowestAvailableSlotNum + 1;
                // An id above the slot count cannot keep its number, so it moves to the lowest
                // blank slot the same way.
                readUserItem.ProgramId = lowestAvailableSlotNum + 1;
                EditAreaModel.UserDefinedItemArray[lowestAvailableSlotNum] = readUserItem;
            }
            else
            {
                // An id below 1 is treated as corrupt data. The definition is left unregistered.
                ShowDialogWindow(MessageType.Error, DefaultFocus.Ok, "DataCorruptTitle", "ErrorCorruptedDataMessage", "OkButton");
            }
        }

        /// <summary>
        /// Replaces each instance of the definition in the program, matched by
        /// ImportExportItemGuid, with a copy of the definition's contents. The instance itself is
        /// then deleted by id.
        /// </summary>
        private void ExpandAndRead(ref IEnumerable<ItemModelBase> containedItems,
                                   EditArea.Models.ProgramModel tempProg,
                                   UserDefinedItemModel readUserItem,
                                   List<int> expandedUserItems,
                                   List<string> expandedUserItemsName)
        {
            // Search and explode items derived from the ref defs
            foreach (ItemModelBase item in (containedItems ?? (containedItems = tempProg.ProgramBlock.ContainingItems)).Where(item => item is UserDefinedItemInstanceModel && (item as UserDefinedItemInstanceModel).ImportExportItemGuid == readUserItem.DefinitionID))
            {
                DoExpand(item as UserDefinedItemInstanceModel, tempProg);
                DeleteInstanceImportUserItemDefinition(item.Id, tempProg);
            }
            // References are rebuilt once after all insertions and deletions for this definition.
            tempProg.RebuildReferences();

            // The id and name are recorded so ShowResults can list the expanded definitions.
            expandedUserItems.Add(readUserItem.ProgramId);
            expandedUserItemsName.Add(readUserItem.UserItemName);
        }

        /// <summary>
        /// Inlines one instance. Its definition's first branch is deep-copied, the leading empty
        /// item and the trailing end item are dropped, and what remains is inserted right after the
        /// instance in its sequence.
        /// </summary>
        private void DoExpand(UserDefinedItemInstanceModel itemToExpand, EditArea.Models.ProgramModel tempProg)
        {
            // get the sequence model of the actual defintion to copy the inner items from
            //このリードしようとしているプログラムに定義されているbranchのリストと比較元のアイテムがある場所。
            ItemSequenceModel sourceModel = itemToExpand.Definition.ProgramBlock.branch[0];
            //リードしようとしているアイテムがいるシーケンスを取る
            ItemSequenceModel targetModel = tempProg.SequenceDictionary[itemToExpand.Id];
            // determine item index
            var index = targetModel.IndexOf(itemToExpand);
            // An instance that is missing from the sequence recorded for it is logged as fatal and
            // left unexpanded.
            if (index < 0)
            {
                _log.Fatal(string.Format("user item ({0}) search returned \"not found\"", itemToExpand.Id));
                return;
            }
            // Inserting at index + 1 keeps the copied items after the instance, which
            // ExpandAndRead deletes afterwards.
            var insPos = index + 1;

            //target セクエンスにソースセクエンスから、中に何もないことを表す要素(Process End, Macro End, Subroutine End)と、最初にくる空っぽの要素を排除したセクエンスを作る。
            ItemSequenceModel itemToInsert = Common.Helper.CopyObject.DeepCopy(sourceModel);
            // Example: the source [Empty, A, B, End] becomes [A, B]. The source must hold at least
            // one item between the first and last, or itemToInsert[0] below fails.
            itemToInsert.RemoveAt(itemToInsert.Count() - 1);//Macro End, Subroutine End, Process Endを削除。
            itemToInsert.RemoveAt(0); //ユーザ定義アイテムにいつもあるEmptyからはじまるのをなくす
            var copyCnt = itemToInsert.Count();
            // The copies get new ids before insertion, so they cannot collide with ids already in
            // the program.
            tempProg.RenewIDs(itemToInsert.ToList(), true); // Process Endなどがない状態で新規IDを作る

            // update references and copy
            for (int i = 0; i < copyCnt; i++)
            {
                // Items keep their order: item i goes to index insPos + i. Only the first inserted
                // item is then added to SequenceDictionary, pointing at the target sequence.
                ItemModelBase copyItem = itemToInsert[i];
                targetModel.Insert(insPos + i, copyItem);
            }
            //先頭のアイテムのリファレンスを作成
            tempProg.SequenceDictionary.Add(itemToInsert[0].Id, targetModel);
        }

        /// <summary>
        /// Gives a read definition a name no existing definition uses. It records the change and
        /// applies the new name to the matching instances' definitions in the program.
        /// </summary>
        private void RenameUserDefined(UserDefinedItemModel readUserItem,
                                       EditArea.Models.ProgramModel tempProg,
                                      ref Dictionary<string, string> replaceUserNameItems)
        {
            // UserItemName の変更
            var originalUserItemName = readUserItem.UserItemName;
            var newName = originalUserItemName;
            // Suffixes are tried in order. Example: if "Pick" and "Pick_1" both exist, the result
            // is "Pick_2".
            for (int i = 1; i < int.MaxValue; i++)
            {
                var sameNameInstance1 = from item in EditAreaModel.UserDefinedItemArray where newName.Equals(item.UserItemName) select item;
                if (sameNameInstance1 == null || sameNameInstance1.Count() == 0)
                    break;
                newName = string.Format("{0}_{1}", originalUserItemName, i.ToString());
            }

            // Rewrite ItemName
            if (originalUserItemName.Equals(newName))
                return;
            // Dictionary.Add throws if two read definitions with the same original name both need
            // renaming.
            replaceUserNameItems.Add(originalUserItemName, newName);
            readUserItem.UserItemName = newName;

            // tempProg にusermacroitemがあったら、そこもリネーム
            if (tempProg == null)
                return;
            // Instances are matched by ImportExportItemGuid, so the program shows the new name.
            foreach (UserDefinedItemInstanceModel targetItem in from item in tempProg.ProgramBlock.ContainingItems where item is UserDefinedItemInstanceModel && (item as UserDefinedItemInstanceModel).ImportExportItemGuid == readUserItem.DefinitionID select item)
            {
                targetItem.Definition.UserItemName = readUserItem.UserItemName;
            }
        }
    }
}
