using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Common.DialogWindow;
using Common.DialogWindow.DialogIcon;
using Common.DialogWindow.ViewModels;
using System.Linq;
using EditArea.ViewModels;
using Common.Properties;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using Common.FileIOClasses;
using SelCommon.Constants;
using System.Windows.Interactivity;
using System.Text;
using EditArea.Models;
using EditArea.Constants;
using Common.FileIO;
using SelCommon.Enums;
using log4net;
using ProgramArea.Models;

namespace ProgramArea.ViewModels
{
    using StaticConstants = SelCommon.Constants.StaticConstants;

    public partial class ProgramAreaViewModel : DialogWindowBaseViewModel
    {
        /// <summary>
        /// ユーザー定義アイテムとプログラムの両方が含まれたファイルを読み込む
        /// </summary>
        /// <param name="filePath">patch to file</param>
        /// <param name="tempProg"></param>
        /// <returns>result</returns>
        /// <remarks>userItemsのisValidAndUsageMainやUserItems[プログラム番号-1]の値を当テーブの保持と一致させる</remarks>
        private XMLOperationResult ReadProgramExport(string filePath, out ProgramModel tempProg, ref Collection<UserDefinedItemModel> userItems)
        {
            // The out parameter must be assigned before any return. Every failure path below
            // leaves it null, so callers can rely on null meaning nothing was loaded.
            tempProg = null;
            try
            {
                using (var archiveFile = ZipFile.Open(filePath, ZipArchiveMode.Read))
                {
                    var entries = archiveFile.Entries;

                    // There are archived files ready for use in programming and optional user definition items.
                    var progEntry = entries.First(item => item.Name.StartsWith(StaticConstants.ProgNumberHeader));
                    // Where is deferred and enumerates the archive's entries each time it is used.
                    // Count() and the foreach below must stay inside the using block, because the
                    // archive is disposed when it ends.
                    var udimEntries = entries.Where(item => item.Name.StartsWith(StaticConstants.UserDefinedItemFileNameFormat));

                    // If there are no entries in the program body and userItems, there is a breakdown.
                    if (progEntry == null && udimEntries == null)
                    {
                        tempProg = null;
                        _log.Error("Zip file contents broken (inner file doesn't match) " + filePath);
                        return XMLOperationResult.CorruptedFile;
                    }

                    if (progEntry != null)
                    {
                        var progSerializer = ProgramModel.GetProgramModelXMLSerializer();
                        using (var progStream = progEntry.Open())
                        {
                            tempProg = (ProgramModel)progSerializer.Deserialize(progStream);
                        }

                        // An item taken out from the zip file is given a reference.
                        tempProg.RebuildReferences();
                    }

                    // userItems is replaced only when the archive holds at least one user-item
                    // entry. With none, the caller's collection is left as it was passed in.
                    if (udimEntries.Count() != 0)
                    {
                        XmlSerializer udimSerializer = UserDefinedItemModel.GetUserDefinedItemModelXMLSerializer();
                        // This replaces the caller's collection through the ref parameter. Items
                        // it held before are not merged into the new one.
                        userItems = new Collection<UserDefinedItemModel>();

                        foreach (var udimEntry in udimEntries)
                        {
                            using (var udimStream = udimEntry.Open())
                            {
                                var udim = (UserDefinedItemModel)udimSerializer.Deserialize(udimStream);

                                if (udim != null)
                                {
                                    userItems.Add(udim);
                                }

                                // An item taken out from the zip file is given a reference.
                                udim.RebuildReferences();
                            }
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException e)
            {
                tempProg = null;
                _log.Error(e.Message + filePath);
                return XMLOperationResult.UnauthorizedAccess;
            }
            catch (ArgumentNullException e)
            {
                tempProg = null;
                _log.Error(e.Message + filePath);
                return XMLOperationResult.InvalidFilePathFormat;
            }
            catch (ArgumentException e)
            {
                // This must stay after the ArgumentNullException catch, because
                // ArgumentNullException derives from ArgumentException and C# rejects a more
                // general catch placed before a more specific one.
                tempProg = null;
                _log.Error(e.Message + filePath);
                return XMLOperationResult.InvalidFilePathFormat;
            }
            catch (DirectoryNotFoundException e)
            {
                tempProg = null;
                _log.Error(e.Message + filePath);
                return XMLOperationResult.PathNotFound;
            }
            catch (PathTooLongException e)
            {
                tempProg = null;
                _log.Error(e.Message + filePath);
                return XMLOperationResult.TooLongPath;
            }
            catch (IOException e)
            {
                // DirectoryNotFoundException and PathTooLongException both derive from
                // IOException, so their catches must come before this one.
                tempProg = null;
                _log.Error(e.Message + filePath);
                return XMLOperationResult.OtherError;
            }
            catch (System.Security.SecurityException e)
            {
                tempProg = null;
                _log.Error(e.Message + filePath);
                return XMLOperationResult.UnauthorizedAccess;
            }
            catch (InvalidOperationException e)
            {
                // Handles when there is a problem in the serialization engine part
                if (e.InnerException is UnknownItemTypeException)
                {
                    // XmlSerializer wraps its failures in InvalidOperationException. The inner
                    // exception type is what separates an unknown-element file from a plainly
                    // corrupted one.
                    tempProg = null;
                    _log.Error(e.Message + filePath);
                    return XMLOperationResult.UnknowleFieldExists;
                }
                else
                {
                    tempProg = null;
                    _log.Error(e.Message + filePath);
                    return XMLOperationResult.CorruptedFile;
                }
            }
            return XMLOperationResult.Succeeded;
        }

        /// <summary>
        /// Export the user definition item to file.
        /// </summary>
        public void ExportUserDefinedItem()
        {
            string message = Common.Globalization.ResourceService.GetString("SelectUserDefinitionItemToExport");
            string title = Common.Globalization.ResourceService.GetString("TitleUserDefinedItemExport");

            ReturnConfirmation ItemSelResult = ReturnConfirmation.Cancel;
            int Selected = -1;

            // Create a UserDefinedItem provisionally based on the information on the program area.
            var definedItems = new Collection<UserDefinedItemModel>();
            // Null slots and invalid definitions are not offered for export.
            foreach (var item in EditAreaModel.UserDefinedItemArray)
            {
                // User defined item information provisionally made in program area information
                if (item != null && item.IsValidDefinition)
                {
                    definedItems.Add(item);
                }
            }
            // With nothing to offer, an error is shown instead of an empty selection dialog.
            if (definedItems.Count == 0)
            {
                // Registration information
                ShowDialogWindow(MessageType.Error, DefaultFocus.Ok, /* DefaultButton */
                               "TitleUserDefinedItemExport",
                               "ErrorNoAvailableUserItemToExportMessage",
                               "OkButton"
                               );
                return;
            }
            // This is a deferred query, so each ElementAt re-runs the sort. Selected is an index
            // into this name-sorted order, which is the order the combo box was given. The
            // ordering must not change between showing the dialog and reading the selection.
            var registeredItems = from item in definedItems orderby item.UserItemName select item;

            using (var dialogContentVM = new ComboBoxDialogViewModel(registeredItems, message,title))
            {
                // Show dialog
                ShowUserDefinedItemSelectionRequest.Raise(
                    new DialogWindowConfirmation
                    {
                        Content = dialogContentVM,
                    },
                    (confirmed) =>
                    {
                        // Process of "OK" dialog.
                        ItemSelResult = dialogContentVM.IsOK ? ReturnConfirmation.Ok : ReturnConfirmation.Cancel;
                        Selected = dialogContentVM.SelectedItem;
                    });
            }

            // ItemSelResult and Selected keep Cancel and -1 unless the dialog callback ran with
            // OK. Returning here keeps ElementAt from being called with the initial -1.
            if (ItemSelResult != ReturnConfirmation.Ok)
            {
                return;
            }

            // Get "Export" dialog.
            string exportFilePath = null;

            // Get user definition item to store in program file
            UserDefinedItemModel udim = registeredItems.ElementAt(Selected);
            var prog = registeredItems.ElementAt(Selected).ProgramId;// Hold the ID for dialog operation, etc. for convenience.

            /** Save dialog start 
             * Show the save dialog of the user definition item.
             */
            if (!choosers.SaveFileChooseLogic(ref exportFilePath,
                                            choosers.ShowXMLSaveFileChooser,
                                            "TitleExportUserDefinedItemDialog",
                                            string.Format("{0}-{1}{2}.xml", FileIO.ProjectName, StaticConstants.UserDefinedItemFileNameFormat, prog),
                                            ".xml")
               )
            {
                return;
            }

            // The chosen folder becomes the starting folder for the next user-item export or
            // import.
            FileChoosers.InitialUserDefinedItemDir = Path.GetDirectoryName(exportFilePath);

            // Clarify the origin of the information to be written out.
            FileIO.UpdateUserItemGUID(udim);

            // IsModified is cleared only when the write succeeds. After a failed export the item
            // stays marked as modified.
            if (WriteUdef(udim, exportFilePath) == XMLOperationResult.Succeeded)
            {
                udim.IsModified = false; // If the export succeeds, set the IsModified flag to false
            }

            _log.Info($"Chosen in dialog = {Selected},{prog},{udim.UserItemName}");
        }

        /// <summary>
        /// Search for the top empty slot in the user definition item
        /// </summary>
        /// <returns>empty slot</returns>
        private int SearchLowestBlankSlot()
        {
            // The result is a 0-based slot index, or -1 when all UserDefinedItemNum slots hold
            // valid definitions. A null slot and an invalid definition both count as free. For
            // example, if slots 0 and 1 are valid and slot 2 is null, the result is 2.
            int result = -1;
            for (int i = 0; i < RuntimeConstants.GetInstance().UserDefinedItemNum; i++)
            {
                if (EditAreaModel.UserDefinedItemArray[i] == null || !(EditAreaModel.UserDefinedItemArray[i].IsValidDefinition))
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Import the user definition item to the program area.
        /// </summary>
        public void ImportUserDefinedItem()
        {
            // Search for a blank slot element that can be registered from the beginning.
            // If no empty slot found, an error message box is displayed and the process ends.
            int emptySlotIdx = SearchLowestBlankSlot();
            // This check comes before the file dialog, so the user is not asked to pick a file
            // that could not be stored.
            if (emptySlotIdx < 0)
            {
                // There is no more free slot ("No more slots to register user-defined items")
                ShowDialogWindow(MessageType.Error, DefaultFocus.Ok, /* DefaultButton */
                               "UserDefTitle",
                               "ErrorNoMoreUserItemSlot",
                               "OkButton"
                               );
                return;
            }

            // Reading flow start
            string filePath = null;

            if (!choosers.ReadFileChooseLogic(ref filePath,
                                            choosers.ShowXMLReadFileChooser,
                                            "TitleImportUserDefinedItem", "",
                                            ".xml")
               )
            {
                return;
            }

            FileChoosers.InitialUserDefinedItemDir = Path.GetDirectoryName(filePath);

            // Read the user definition item file
            UserDefinedItemModel readUdim;
            // A failed read ends the import without a dialog. The reason is only logged inside
            // ReadUdef.
            if (ReadUdef(out readUdim, filePath) != XMLOperationResult.Succeeded)
            {
                // processing when read fail
                return;
            }

            // Check whether the same definition already exists in the project
            UserDefinedItemModel existUdim = EditAreaModel.UserDefinedItemArray
                .FirstOrDefault(item => item != null && item.IsValidDefinition == true && item.DefinitionID == readUdim.DefinitionID);

            if (null != existUdim && !existUdim.Equals(null))
            {
                ShowDialogWindow(MessageType.Info, DefaultFocus.Ok, /* DefaultButton */
                                "UserDefinedItem",
                                "InfoSameDefinitionExisits",
                                "OkButton"
                                );
                return;
            }

            Dictionary<string, string> renameDict = new Dictionary<string, string>();
            // renameDict receives old-to-new name pairs, which ShowReadUserItemResult lists after
            // the import.
            RenameUserDefined(readUdim, null, ref renameDict);

            // If the ID of the persistence form file is inappropriate, write it in the blank slot read earlier
            if (readUdim.ProgramId > RuntimeConstants.GetInstance().UserDefinedItemNum
                || readUdim.ProgramId < 1)
            {
                readUdim.ProgramId = emptySlotIdx + 1;
            }

            // Give a reference of the information to be written out.
            readUdim.RebuildReferences();

            // When the slot of the read ID is already in use, write it to the blank slot found earlier instead.
            var currentUdim = EditAreaModel.UserDefinedItemArray[readUdim.ProgramId - 1];
            // A slot holding a valid definition is never overwritten. The item goes to the lowest
            // free slot instead, and its ProgramId is changed to match that slot.
            if (currentUdim != null && currentUdim.IsValidDefinition == true)
            {
                readUdim.ProgramId = emptySlotIdx + 1;
                EditAreaModel.UserDefinedItemArray[emptySlotIdx] = readUdim;
            }
            else
            {
                // Actually write the user definition item
                EditAreaModel.UserDefinedItemArray[readUdim.ProgramId - 1] = readUdim;
            }

            ShowReadUserItemResult(renameDict);

            // Set the flag that user definition items have been updated later and reflect
            _progAreaData.IsUserDefinitionModified = true;
            UpdateToolBox();
        }

        /// <summary>
        /// Program Area Read and Import Results
        /// </summary>
        /// <param name="renameDict">Renamed continuation name dictionary</param>
        private void ShowReadUserItemResult(Dictionary<string, string> renameDict)
        {
            // Show processing success and rename information if necessary
            if (renameDict == null || renameDict.Count == 0)
            {
                // Called when no rename has occurred
                ShowDialogWindow(MessageType.Info, DefaultFocus.Ok, /* DefaultButton */
                               "TitleImportUserDefinedItem",
                               "MessageUserDefinedImportResultSuccess",
                               "OkButton"
                                );
            }
            else
            {
                // Each pair becomes one line. For example, {"A": "A_1"} gives "A -> A_1".
                string message = renameDict.Count > 0 ? string.Join(Environment.NewLine, renameDict.Select(i => string.Format("{0} -> {1}", i.Key, i.Value))) : string.Empty;
                string content = Resources.MessageUserDefinedImportResultExpand + Environment.NewLine + Resources.MessageUserDefinedImportResultRename + Environment.NewLine + message;
                ShowDialogWindow(MessageType.Info, DefaultFocus.Ok, /* DefaultButton */
                               "TitleImportUserDefinedItem",        // 読み込み
                               content,
                               "OkButton"
                               );
            }
        }

        /// <summary>
        /// Write the user definition item to the file.
        /// </summary>
        /// <param name="udim">Information to be written out</param>
        /// <param name="filePath">Export file path</param>
        /// <returns>Write results</returns>
        private XMLOperationResult WriteUdef(UserDefinedItemModel udim, string filePath)
        {
            try
            {
                // Open the target for serialization
                XmlSerializer udimSerializer = UserDefinedItemModel.GetUserDefinedItemModelXMLSerializer();
                // A null or invalid item writes nothing, and execution still reaches the Succeeded
                // return.
                if (udim != null && udim.IsValidDefinition)
                {
                    // The GUID is renewed before serialising, so the written file carries the new
                    // value.
                    if (udim.IsGuidUpdateNeeded())
                    {
                        udim.RenewGuid();
                    }

                    // Write data to file
                    using (StreamWriter sw = new StreamWriter(filePath, false, new UTF8Encoding(false)))
                    {
                        udimSerializer.Serialize(sw, udim);
                    }

                    // This runs only after Serialize returned and the writer was closed. If
                    // serialising throws, the item's state is not cleared.
                    udim.ClearingUpAfterSave();
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // Controls to call when there are no write permissions
                _log.Error(e.Message + filePath);
                return XMLOperationResult.UnauthorizedAccess;
            }
            catch (ArgumentNullException e)
            {
                // Controls to call when the write file path is empty
                _log.Error(e.Message + filePath);
                return XMLOperationResult.InvalidFilePathFormat;
            }
            catch (ArgumentException e)
            {
                // Controls to call when the file path of the write contains invalid characters
                _log.Error(e.Message + filePath);
                return XMLOperationResult.InvalidFilePathFormat;
            }
            catch (DirectoryNotFoundException e)
            {
                // Controls to call when the write file path contains a directory that does not exist
                _log.Error(e.Message + filePath);
                return XMLOperationResult.PathNotFound;
            }
            catch (PathTooLongException e)
            {
                // Controls to call when the write file path has too many characters
                _log.Error(e.Message + filePath);
                return XMLOperationResult.TooLongPath;
            }
            catch (IOException e)
            {
                // Controls to call when an I / O error occurs during writing
                _log.Error(e.Message + filePath);
                return XMLOperationResult.OtherError;
            }
            catch (System.Security.SecurityException e)
            {
                // Controls to call when the security required for writing is not granted
                _log.Error(e.Message + filePath);
                return XMLOperationResult.UnauthorizedAccess;
            }
            return XMLOperationResult.Succeeded;
        }

        // User definition item file ⇒ Internal instance
        /// <summary>
        /// Read the user definition item from the designated file and write it into the read instance.
        /// </summary>
        /// <param name="udim">Read instance</param>
        /// <param name="filePath">Read file path</param>
        /// <returns></returns>
        private XMLOperationResult ReadUdef(out UserDefinedItemModel udim, string filePath)
        {
            // Every failure path leaves the out parameter null.
            udim = null;

            try
            {
                // Open the target for serialization
                XmlSerializer udimSerializer = UserDefinedItemModel.GetUserDefinedItemModelXMLSerializer();

                object retObj;
                // The StreamReader still detects a byte order mark if the file has one. The given
                // encoding applies only when no mark is present.
                using (StreamReader sr = new StreamReader(filePath, new UTF8Encoding(false)))
                {
                    retObj = udimSerializer.Deserialize(sr);
                }

                // The out parameter is set only when the deserialised object has the expected
                // type. Any other type is reported as UnknowleFieldExists.
                if (retObj is UserDefinedItemModel)
                {
                    udim = (UserDefinedItemModel)retObj;
                }
                else
                {
                    _log.Error(string.Format("read Item from {0} is not a UserDefinedItemModel({1})", filePath, retObj.GetType().ToString()));
                    return XMLOperationResult.UnknowleFieldExists;
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // Controls to call when there are no write permissions
                _log.Error(e.Message + filePath);
                return XMLOperationResult.UnauthorizedAccess;
            }
            catch (ArgumentNullException e)
            {
                // Controls to call when the write file path is empty
                _log.Error(e.Message + filePath);
                return XMLOperationResult.InvalidFilePathFormat;
            }
            catch (ArgumentException e)
            {
                // Controls to call when the file path of the write contains invalid characters
                _log.Error(e.Message + filePath);
                return XMLOperationResult.InvalidFilePathFormat;
            }
            catch (DirectoryNotFoundException e)
            {
                // Controls to call when the write file path contains a directory that does not exist
                _log.Error(e.Message + filePath);
                return XMLOperationResult.PathNotFound;
            }
            catch (PathTooLongException e)
            {
                // Controls to call when the write file path has too many characters
                _log.Error(e.Message + filePath);
                return XMLOperationResult.TooLongPath;
            }
            catch (IOException e)
            {
                // Controls to call when an I / O error occurs during writing
                _log.Error(e.Message + filePath);
                return XMLOperationResult.OtherError;
            }
            catch (System.Security.SecurityException e)
            {
                // Controls to call when the security required for writing is not granted
                _log.Error(e.Message + filePath);
                return XMLOperationResult.UnauthorizedAccess;
            }
            catch (InvalidOperationException e)
            {
                // Handles when there is a problem in the serialization engine part
                _log.Error(e.Message + filePath);
                if (e.InnerException is UnknownItemTypeException)
                {
                    return XMLOperationResult.UnknowleFieldExists;
                }
                return XMLOperationResult.CorruptedFile;
            }

            return XMLOperationResult.Succeeded;
        }

        /// <summary>
        /// Work with the optional dialog from the menu
        /// </summary>
        public void ShowOptionDialogs()
        {
            ReturnConfirmation OptionResult = ReturnConfirmation.Cancel;
            string resultPj = null;
            string resultImportExport = null;

            using (var dialogContentVM = new ProgramArea.OptionDialog.ViewModels.OptionDialogViewModel())
            {
                // Show dialog
                ShowOptionScreenRequest.Raise(
                    new DialogWindowConfirmation
                    {
                        Content = dialogContentVM,
                    },
                    (confirmed) =>
                    {
                        // Process of "OK" dialog
                        OptionResult = dialogContentVM.IsOK ? ReturnConfirmation.Ok : ReturnConfirmation.Cancel;
                        resultPj = dialogContentVM.DialogProjectFolderPathString;
                        resultImportExport = dialogContentVM.DialogExportImportFolderPathString;
                    });
            }

            // Both folder settings are applied only on OK. Cancelling leaves the current paths
            // untouched.
            if (OptionResult == ReturnConfirmation.Ok)
            {
                // Allow "OK"
                // Save information in external dependency properties. Add the UI.
                FileIO.PrjSavePath = resultPj;
                FileChoosers.InitialSELProgramSaveDir = resultImportExport;
            }
        }

        /// <summary>
        /// It executes a change of calculation data in EditArea.
        /// </summary>
        public bool IsExecuteReinitialize
        {
            get
            {
                return this._isExecuteReinitialize;
            }

            set
            {
                // SetProperty returns true only on a real change. Setting true notifies listeners
                // and then immediately resets the value to false, which notifies them again. The
                // inner set to false does not recurse further, so the property acts as a one-shot
                // pulse.
                if (this.SetProperty<bool>(ref this._isExecuteReinitialize, value, "IsExecuteReinitialize"))
                {
                    // Since it is not usually used except while processing, End process and revert flag.
                    if (this.IsExecuteReinitialize)
                    {
                        this.IsExecuteReinitialize = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reinitialize the edit area.
        /// </summary>
        public void ReinitializeData()
        {
            this._ea.GetEvent<EventAggregator.ShowSubroutineNavigationEvent>().Publish(new EventAggregator.ShowNavigationValue(false));
            try
            {
                Collection<SubroutineEditAreaViewModel> subCol = this.ItemSubroutineCollection.SubroutineCollection;
                EditAreaViewModel ea = this.ActiveEditAreaViewModel;
                ea.DeleteAllItems();
                foreach (SubroutineEditAreaViewModel seavm in subCol)
                {
                    seavm.DeleteAllItems();
                }

                // Select the row and display the result
                if (this.SelectedSubroutineNo == 1)
                {
                    // Change the number once because it does not change in the initial state
                    // ※It is changed to redraw
                    // ※ Setting the number will do another initialization         
                    this.SelectedSubroutineNo = subCol.Count;
                }
                this.SelectedSubroutineNo = 1;

                // Clear history
                ea.Model.Program._UndoManager.ClearHistory();
            }
            finally
            {
                // This runs in finally, so navigation is restored and the reinitialise pulse fires
                // even if clearing the items throws.
                this._ea.GetEvent<EventAggregator.ShowSubroutineNavigationEvent>().Publish(new EventAggregator.ShowNavigationValue(this.isNavigation));
                this.IsExecuteReinitialize = true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:IndexOutOfRange", Justification = "Always prog present.")]
        internal bool IsModifiedFlagSetLater<T>(T prog) where T: DiagramModelBase
        {
            // The "later the flag modified later" is not valid.
            if (prog.IsModified)
            {
                return true;
            }

            // There are cases where the actual model does not change although history exists
            if (prog.IdDictionary.Count > 5)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 保存画像のメインのファイル名
        /// </summary>
        /// <returns>メインの名称</returns>
        internal string SaveBitmapMainFileName
        {
            get
            {
                // Returns null when the project name is null, empty or whitespace, or when no
                // program is active.
                if (string.IsNullOrWhiteSpace(FileIO.ProjectName) || this.ActiveProgramModel == null)
                {
                    return null;
                }
                // Built as ProjectName-ProgramId-{BitmapMainFileName}{BitmapFileExtention}. For
                // example, project "P" and program 2 give P-2-{main}{ext}.
                return string.Format("{0}-{1}-{2}{3}", FileIO.ProjectName, this.ActiveProgramModel.ProgramId, StaticConstants.BitmapMainFileName, StaticConstants.BitmapFileExtention);
            }
        }
        /// <summary>
        /// 保存画像のサブルーチンのファイル名
        /// </summary>
        /// <returns>サブルーチンの名称</returns>
        internal string SaveBitmapSubFileName(int subNo)
        {
            if (string.IsNullOrWhiteSpace(FileIO.ProjectName) || this.ActiveProgramModel == null)
            {
                return null;
            }
            // The subroutine number is appended after the sub-file name. For example, project "P",
            // program 2 and subNo 3 give P-2-{sub}3{ext}.
            return string.Format("{0}-{1}-{2}{3}{4}", FileIO.ProjectName, this.ActiveProgramModel.ProgramId, StaticConstants.BitmapSubFileName, subNo.ToString(), StaticConstants.BitmapFileExtention);
        }

        /// <summary>
        /// 保存ダイアログの表示
        /// </summary>
        /// <param name="fileName">保存するファイル名</param>
        /// <returns>保存するフォルダのパス。キャンセルされた場合はnull。</returns>
        internal string ShowSaveBitmapDialog(string fileName)
        {
            string dirPath = "";
            System.Windows.Forms.DialogResult dialogResult;
            using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                fbd.SelectedPath = FileChoosers.InitialSaveBitmapDir;
                dialogResult = fbd.ShowDialog();
                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The folder is remembered only when the dialog was confirmed.
                    dirPath = FileChoosers.InitialSaveBitmapDir = fbd.SelectedPath;
                }
            }
            if (dialogResult != System.Windows.Forms.DialogResult.OK)
            {
                return null;
            }

            // CheckFilePath returns null when the path is acceptable. Otherwise it returns the
            // message text shown to the user.
            string errorMessage = this.CheckFilePath(dirPath);
            if (errorMessage != null)
            {
                this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok,
                                               "SelectPathErrTitle",
                                               "Message18",
                                               "OkButton",
                                               new string[] { errorMessage });
                return null;
            }

            // The existing file's name is passed as a message argument, and focus defaults to
            // Cancel. Declining reopens the folder dialog recursively, and its result becomes this
            // call's result.
            if (File.Exists(Path.Combine(dirPath, fileName)))
            {
                if (this.ShowDialogWindow(MessageType.Confirm, DefaultFocus.Cancel,
                                               "SaveDialogTitle",
                                               "SaveDialogMessage",
                                               "OkButton",
                                               "CancelButton",
                                               new string[] { fileName }) == ReturnConfirmation.Cancel)
                {
                    // 再選択
                    return this.ShowSaveBitmapDialog(fileName);
                }
            }

            // On OK for an existing file, the same folder is returned and the caller may overwrite
            // the file.
            return dirPath;
        }

        /// <summary>
        /// ファイルパスの検証
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>エラーの場合はfalse</returns>
        internal bool CheckFilePathAndShowError(string filePath)
        {
            string errorMessage = this.CheckFilePath(filePath);
            if (errorMessage != null)
            {
                this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok,
                                               "SelectPathErrTitle",
                                               "Message18",
                                               "OkButton",
                                               new string[] { errorMessage });
                // Returns false after the error dialog has already been shown. Callers only need
                // to stop.
                return false;
            }
            return true;
        }

        internal void ShowSaveBitmapErrorMessage(string filePath)
        {
            this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok,
                                           "SaveBitmapTitle",
                                           "SaveBitmapFailedMessage",
                                           "OkButton",
                                           new string[] { filePath });
        }

        internal void ShowSaveBitmapSuccessMessage()
        {
            this.ShowDialogWindow(MessageType.Info, DefaultFocus.Ok,
                                           "SaveBitmapTitle",
                                           "SaveBitmapSuccessMessage",
                                           "OkButton");
        }

        internal List<SubroutineEditAreaViewModel> GetNeedSaveSubroutineViewModelList()
        {
            List<SubroutineEditAreaViewModel> subList = new List<SubroutineEditAreaViewModel>();
            foreach (SubroutineEditAreaViewModel seavm in this.ItemSubroutineCollection.SubroutineCollection)
            {
                // Subroutines whose Items is null, or which hold two items or fewer, are left out
                // of the list.
                if (seavm.Items != null && seavm.Items.Count > 2)
                {
                    subList.Add(seavm);
                }
            }
            return subList;
        }

        /// <summary>
        /// Receive a detail help display request
        /// </summary>
        /// <param name="value">Information of the program model</param>
        private void ReceiveShowDetailHelpRequest(EventAggregator.ShowDetailHelpValue value)
        {
            // Only requests whose edit type string equals the Program enum name are handled. All
            // others are ignored.
            if (value.EditType == EditType.Program.ToString())
            {
                Prism.Interactivity.InteractionRequest.Confirmation confirmationMessage = new Prism.Interactivity.InteractionRequest.Confirmation
                {
                    Content = value.ItemKey
                };
                this.HelpViewModel.ShowDetailHelpRequest.Raise(confirmationMessage);
                // Confirmed is read right after Raise. A request the help view did not confirm is
                // reported as a help error.
                if (!confirmationMessage.Confirmed)
                {
                    this.ShowDialogWindow(MessageType.Error, DefaultFocus.Ok,
                                   "HelpErrTitle",
                                   "HelpErrMessage",
                                   "OkButton");
                }
            }
        }

        /// <summary>
        /// Set whether Subroutine Pane is displayed or not
        /// </summary>
        public bool IsSubroutineVisible
        {
            get
            {
                // Without a matching subroutine view model the pane reports hidden, whatever value
                // was stored.
                if (this.SubroutineViewModel == null)
                {
                    return false;
                }
                return this._isSubroutineVisible;
            }

            set
            {
                this.SetProperty<bool>(ref this._isSubroutineVisible, value, "IsSubroutineVisible");
                // The caption depends on IsSubroutineVisible, so it is re-raised with it.
                this.RaisePropertyChanged("ShowSubroutineCaption");
            }
        }

        public int SelectedSubroutineNo
        {
            get
            {
                return this._selectedSubroutineNo;
            }
            set
            {
                var dispatcher = System.Windows.Application.Current.Dispatcher;
                // On the UI thread the update is applied at once. From any other thread it is
                // queued with BeginInvoke, so the getter keeps returning the old number until the
                // queued call runs.
                if (dispatcher == null || dispatcher.CheckAccess())
                {
                    updateSelectedSubroutineNo(value);
                    return;
                }
                // 別スレッドであればUIのスレッドを通して更新する
                dispatcher.BeginInvoke(new Action<int>(updateSelectedSubroutineNo), value);
            }
        }

        private void updateSelectedSubroutineNo(int no)
        {
            if (this._selectedSubroutineNo != no)
            {
                this.SetProperty<int>(ref this._selectedSubroutineNo, no, "SelectedSubroutineNo");
                this.RaisePropertyChanged("SubroutineViewModel");
                this.RaisePropertyChanged("IsSubroutineVisible");
                this.RaisePropertyChanged("ShowSubroutineCaption");
            }
        }

        public SubroutineEditAreaViewModel SubroutineViewModel
        {
            get
            {
                if (this.ItemSubroutineCollection == null)
                {
                    return null;
                }

                // Matching is by SubroutineNo, not by position in the collection. The result is
                // null when no subroutine carries the selected number.
                return this.ItemSubroutineCollection.SubroutineCollection.Where(sub => sub.SubroutineNo == this.SelectedSubroutineNo).FirstOrDefault();
            }
        }

        private SubroutineViewModelWithProgNo ItemSubroutineCollection
        {
            get
            {
                return this._itemSubroutineCollection;
            }

            set
            {
                // Assigning the same instance raises no notifications.
                if (this._itemSubroutineCollection == value)
                {
                    return;
                }

                this._itemSubroutineCollection = value;
                this.RaisePropertyChanged("SubroutineViewModel");
                this.RaisePropertyChanged("IsSubroutineVisible");
            }
        }

        public string ShowSubroutineCaption
        {
            get
            {
                if (!this.IsSubroutineVisible)
                {
                    return Common.Globalization.ResourceService.GetString("SubroutineShowRibbon");
                }

                return Common.Globalization.ResourceService.GetString("SubroutineHiddenRibbon");
            }
        }

        /// <summary>
        /// Set whether to activate SubroutinePane
        /// </summary>
        public bool IsActiveSubroutine
        {
            get
            {
                return this._isActiveSubroutine;
            }

            set
            {
                this.SetProperty<bool>(ref this._isActiveSubroutine, value, "IsActiveSubroutine");
                if (value)
                {
                    // Perform initial setting
                    // Since it is not usually used except while processing, End process and revert flag.

                    IsActiveSubroutine = false;
                }
            }
        }

        /// <summary>
        /// Set whether focus on Subroutine Pane
        /// </summary>
        public bool IsFocusSubroutine
        {
            get
            {
                return this._isFocusSubroutine;
            }

            set
            {
                this.SetProperty<bool>(ref this._isFocusSubroutine, value, "IsFocusSubroutine");

                // Navigation setting
                if(value)
                {
                    // The current navigation state must be saved before the other pane's state is
                    // restored. Swapping these two lines would lose the value. This save and
                    // restore runs on every set, even when the value did not change.
                    this._isEditAreaNavigation = this.IsNavigation;   // Save EditArea navigation
                    this.IsNavigation = this._isSubroutineNavigation;  // Restore Subroutine navigation
                }
                else
                {
                    this._isSubroutineNavigation = this.IsNavigation;   // Save Subroutine navigation
                    this.IsNavigation = this._isEditAreaNavigation;    // Restore EditArea navigation
                }

                // Change the Navigation Button Caption display
                this.RaisePropertyChanged("NavigationButtonCaption");
            }
        }

        /// <summary>
        /// Get Navigation Button Caption string
        /// </summary>
        public string NavigationButtonCaption
        {
            get
            {
                if (this.IsNavigation)
                {
                    return Common.Globalization.ResourceService.GetString("NavigationCloseCaption");
                }
                else
                {
                    return Common.Globalization.ResourceService.GetString("NavigationShowCaption");
                }
            }
        }

        /// <summary>
        /// Get a list of judgment on subroutine number subscription
        /// </summary>
        public List<bool> UsageSubroutineList
        {
            get
            {
                if (this.ItemSubroutineCollection == null ||
                    this.ItemSubroutineCollection.SubroutineCollection == null ||
                    this.ItemSubroutineCollection.SubroutineCollection.Count == 0)
                {
                    // Returns null, not an empty list, when there is no collection or it is empty.
                    return null;
                }

                // The same list instance is cleared and refilled on every get. A list obtained
                // from an earlier get changes its contents as well.
                this._usageSubroutineList.Clear();
                foreach (SubroutineEditAreaViewModel en in this.ItemSubroutineCollection.SubroutineCollection)
                {
                    this._usageSubroutineList.Add(en.IsIsValidAndUsageMain);
                }

                return this._usageSubroutineList;
            }
        }

        /// <summary>
        /// Change the subroutine of EditArea selected
        /// </summary>
        private void ChangeSelectedEditAreaSubroutines(string activeTabName)
        {
            // When no collection matches the tab name, ItemSubroutineCollection becomes null, and
            // the dependent properties report null or hidden.
            this.ItemSubroutineCollection = this.ItemsSubroutineCollection.Where(subCol => subCol.ProgramNo == activeTabName).FirstOrDefault();

            // Set the referring number to the default
            this.SelectedSubroutineNo = 1;
        }

        /// <summary>
        /// Generate a subroutine collection
        /// </summary>
        private void CreateSubroutineCollection(ItemArrayInfo item)
        {
            // Generate a subroutine collection
            if (item.ProgModel.Subroutines != null && item.ProgModel.Subroutines.Count() > 0)
            {
                // Subroutine processing
                ObservableCollection<SubroutineEditAreaViewModel> subColl = new ObservableCollection<SubroutineEditAreaViewModel>();
                foreach (var sub in item.ProgModel.Subroutines)
                {
                    // Set after generation, but to be safe
                    if (sub.SelectedThisSubroutine == null)
                    {
                        // A subroutine without a selection handler gets this view model's handler.
                        sub.SelectedThisSubroutine = this.SelectedThisSubroutine;
                    }

                    subColl.Add(new SubroutineEditAreaViewModel(sub, this._ea, 0));
                }
                var subVm = new SubroutineViewModelWithProgNo(item.ProgNo, subColl);
                this.ItemsSubroutineCollection.Add(subVm);
            }
        }
    }
}
