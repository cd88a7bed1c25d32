using log4net;
using Prism.Mvvm;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Windows;
using System.Collections;
using System.Text;
using System.IO.Compression;
using Common.Globalization;
using Common.DialogWindow.ViewModels;

using EventAggregator;
using UserDefinitionView.ViewModels;
using SelCommon;
using SelCommon.Constants;
using SelCommon.Enums;
using SelCommon.Models;
using SelCommon.Views;
using EditArea.Models;
using EditArea.ViewModels;
using Fenrorex.Sel.SelFunctionBlock;

namespace ProgramArea.ViewModels
{
    /// <summary>
    /// ProgramAreaViewModel
    /// </summary>
    public partial class ProgramAreaViewModel : Common.DialogWindow.ViewModels.DialogWindowBaseViewModel
    {
        #region subroutine

        /// <summary>
        /// Clear the collection of the all subroutines.
        /// </summary>
        private void ClearItemsSubroutineCollection()
        {
            // The single-item property is cleared before the collection is emptied, and both names
            // are then raised so bindings on SubroutineViewModel and IsSubroutineVisible read the
            // emptied state.
            ItemSubroutineCollection = null;
            ItemsSubroutineCollection.Clear();
            RaisePropertyChanged("SubroutineViewModel");
            RaisePropertyChanged("IsSubroutineVisible");
        }

        /// <summary>
        /// Triggers the creation of a subroutine.
        /// </summary>
        public void CreateSubroutine_Execute()
        {
            int subroutineIdx = -1;
            IEnumerable<DiagramItemViewModel> selectedItemsVM = null;
            List<DiagramItemViewModel> blockItems = null;

            //error check
            if (IsAnyErrorBeforeSubroutineCreation(out subroutineIdx, out selectedItemsVM, out blockItems)) { return; }

            // Focus starts on Cancel and any answer other than OK aborts here, before a
            // transaction is opened, so a refusal leaves nothing to roll back.
            var btn = ShowDialogWindow(MessageType.Confirmation, DefaultFocus.CancelButton, "titleSubroutine", "msgSubroutineConfirmation",
                                       "OkButton", "CancelButton");
            if (btn != ReturnConfirmation.OK) { return; }


            // The transaction opens only after every check and the confirmation have passed, so
            // the main-routine and subroutine changes below fall inside it.
            ActiveEditAreaViewModel.StartTransaction(nameof(ProgramAreaViewModel), MethodBase.GetCurrentMethod().Name);

            //do main routine
            int EXSRid;
            // This must run before DoSubRoutine, which consumes the copied items returned here,
            // and before the EXSRid check below, which needs the id written here.
            var copiedItems = DoMainRoutine(subroutineIdx, selectedItemsVM, blockItems, out EXSRid);

            //do subrine
            DoSubRoutine(subroutineIdx, copiedItems);

            // confirm check
            ActiveEditAreaViewModel.IncompletedPropertyPrgNo(EXSRid);

            //confirm subroutine location
            if (!IsSubroutineVisible) { ExecuteViewSubroutine(); }

            //subroutine is selected.
            IsActiveSubroutine = true;
        }

        /// <summary>
        /// Is there any error before subroutine creation?
        /// </summary>
        /// <returns>True if subroutine creation is not allowed</returns>
        private bool IsAnyErrorBeforeSubroutineCreation(out int subroutineIdx, out IEnumerable<DiagramItemViewModel> selectedItemsVM,
                                                        out List<DiagramItemViewModel> blockItems)
        {
            // All outs are set first because every early return must leave them assigned; a caller
            // that sees true gets -1 and nulls.
            subroutineIdx = -1;
            selectedItemsVM = null;
            blockItems = null;

            //no subroutine space available
            if (!ActiveProgramModel.IsSubroutineSpaceAvailable(out subroutineIdx))
            {
                ShowDialogWindow(MessageType.Error, DefaultFocus.OkButton, "TitleCreateSubroutine",
                    "ErrorNoSubroutineSpaceAvailable", "OkButton");
                return true;
            }

            //empty selection
            var enumerable = ActiveEditAreaViewModel.SelectedItems?.Where(i => i is DiagramItemViewModel &&
                                                                !(i as DiagramItemViewModel).IsDummyItem);
            // An empty selection after dropping dummy items only logs, with no dialog, and
            // creation stops.
            if (enumerable == null || enumerable.Count() == 0)
            {
                _log.Error("subroutine creation tried but no selected nodes");
                return true;
            }

            // The query is lazy, so the selection is read again each time this sequence is
            // enumerated, including inside DoMainRoutine.
            selectedItemsVM = enumerable.Select(i => i as DiagramItemViewModel);

            //check for illegal item types
            if (selectedItemsVM.Any(item => item.ItemType == "EXSR" || 
                                    item.ItemType == "UDEF"))
            {
                ShowDialogWindow(MessageType.Error, DefaultFocus.OkButton, "TitleCreateSubroutine",
                    "ErrorIllegalItemsForSubroutine", "OkButton");
                return true;
            }

            //Add Block items if block items start selection
            blockItems = new List<DiagramItemViewModel>();
            // Items inside selected blocks are collected into blockItems, and the returned
            // sequence replaces the selection for the end-item check below.
            enumerable = ActiveEditAreaViewModel.AddBlockChildren(enumerable, blockItems);

            //must also check if there are any selected illegal items within any blocks
            if (blockItems != null && blockItems.Count>0)
            {
                // The earlier EXSR/UDEF check only covered directly selected items; block contents
                // need the same rule.
                if (blockItems.Any(item => item.ItemType == "EXSR" ||
                                           item.ItemType == "UDEF"))
                {
                    ShowDialogWindow(MessageType.Error, DefaultFocus.OkButton, "TitleCreateSubroutine",
                        "ErrorIllegalItemsForSubroutine", "OkButton");
                    return true;
                }
            }

            // IO-9488 : Check whether only block items are selected..
            if (IsSelectOnlyInBlockItem(enumerable, blockItems))
            {
                ShowDialogWindow(MessageType.Error, DefaultFocus.OkButton, "TitleCreateSubroutine",
                       "SubroutineOnlyInBlockItemError", "OkButton");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Are block end items selected without their whole block?
        /// </summary>
        /// <returns>True if a selected block end item is not within the block items</returns>
        private bool IsSelectOnlyInBlockItem(IEnumerable<object> selectItems, List<DiagramItemViewModel> blockItems)
        {
            if (selectItems == null || selectItems.Count() == 0)
            {
                return false;
            }

            // select final item and conditional block start 
            var enumerable = selectItems.Where(item => item is DiagramItemViewModel && new[] { DiagramItemType.IfEnd, DiagramItemType.SlEnd, DiagramItemType.DwEnd, DiagramItemType.IfStart, DiagramItemType.SlStart }.Contains((item as DiagramItemViewModel).DiagramType));
            if (enumerable == null || enumerable.Count() == 0)
            {
                return false;
            }
            else if (blockItems == null || blockItems.Count == 0)
            {
                // Block end or conditional start items are selected but no block was expanded, so
                // they cannot belong to a whole selected block.
                return true;
            }

            foreach (var item in enumerable)
            {
                if (!blockItems.Contains(item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Do main routine operation. ex. changes of selected items, and main routine track all the way down.
        /// </summary>
        /// <param name="subroutineIdx"></param>
        /// <param name="_selectedItemsVM"></param>
        /// <returns></returns>
        private ObservableCollection<ItemModelBase> DoMainRoutine(
          int subroutineIdx,
          IEnumerable<DiagramItemViewModel> _selectedItemsVM, List<DiagramItemViewModel> blockItems, out int EXSRid)
        {
            return ActiveEditAreaViewModel.DoMainRoutine(subroutineIdx, _selectedItemsVM, blockItems, out EXSRid);
        }

        /// <summary>
        /// Do subroutine.
        /// </summary>
        /// <param name="subroutineIdx"></param>
        /// <param name="copiedItems"></param>
        private void DoSubRoutine(int subroutineIdx, ObservableCollection<ItemModelBase> copiedItems)
        {
            // The subroutine group belongs to the program in the active tab; without one, nothing
            // is moved and SelectedSubroutineNo is left as it was.
            SubroutineViewModelWithProgNo progColModel = ItemsSubroutineCollection.FirstOrDefault
                                (subCol => subCol.ProgramNo == this.ActiveTabName);
            if (progColModel == null || progColModel.Equals(null))
            {
                return;
            }

            // The target subroutine is the one whose ProgramId equals the free index found by
            // IsSubroutineSpaceAvailable.
            SubroutineEditAreaViewModel subrouLast = progColModel.SubroutineCollection.FirstOrDefault
                                (subr => subr.Model.Program.ProgramId == subroutineIdx);
            if (subrouLast == null || progColModel.Equals(null))
            {
                return;
            }

            ActiveEditAreaViewModel.DoSubRoutine(subrouLast, copiedItems);

            // Selection switches to the new subroutine only after its items have been placed.
            this.SelectedSubroutineNo = subroutineIdx;
        }

        /// <summary>
        /// Show SubroutineView.
        /// </summary>
        private void ViewSubroutine_Execute()
        {
            IsSubroutineVisible = !IsSubroutineVisible;
        }

        /// <summary>
        /// Such button state can be excuted or not.
        /// </summary>
        /// <returns></returns>
        private bool ViewSubroutine_CanExecute()
        {
            return true;
        }

        /// <summary>
        /// One subroutine is selected.
        /// </summary>
        /// <param name="subroutineNo">selected subroutine number.</param>
        private void SelectedThisSubroutine(int subroutineNo)
        {
            SelectedSubroutineNo = subroutineNo;

            if (!IsSubroutineVisible)
            {
                ExecuteViewSubroutine();
            }
        }

        /// <summary>
        /// Event that occurs when subroutine tab is selected
        /// </summary>
        /// <param name="selectItemInfo">Used to select the Subroutine Item. Contains the required tab indexes and diagram item index.</param>
        private void SelectSubroutineItem(EventAggregator.SelectItemIndexValue selectItemInfo)
        {
            if(selectItemInfo == null) { return; }

            //select correct tab
            SelectedThisSubroutine(selectItemInfo.ProgramNo);

            //if the item index is given, select the item
            if (selectItemInfo.SelectItemIDIndex.HasValue)
            {
                // The old selection is cleared first, so only the requested item ends up selected.
                SubroutineViewModel.SelectedItems = null;
                SubroutineViewModel.SelectItem(selectItemInfo.SelectItemIDIndex.Value);
            }
        }

        /// <summary>
        /// Clear the editor area selected items
        /// </summary>
        public Action ClearSelectedItemsCallback => ClearEditAreaSelectedItems;

        /// <summary>
        /// Clear the subroutine area selected items
        /// </summary>
        public Action ClearSubroutineSelectedItemsCallback => ClearSubroutineSelectedItems;

        /// <summary>
        /// Apply the nest count in the subroutine
        /// </summary>
        public Action ApplySubroutineNestCallback => ApplySubroutineNest;

        /// <summary>
        /// Clear the editor area selected items
        /// </summary>
        private void ClearEditAreaSelectedItems()
        {
            ActiveEditAreaViewModel.SelectedItems = null;
        }

        /// <summary>
        /// Clear the subroutine area selected items
        /// </summary>
        private void ClearSubroutineSelectedItems()
        {
            if (SubroutineViewModel == null)
            {
                return;
            }
            SubroutineViewModel.SelectedItems = null;
        }

        /// <summary>
        /// Apply the nest count in ths subroutine.
        /// Receive the owner edit program model and the selected subroutine model.
        /// Count the deepest nest from the program model with the selected subroutine no param.
        /// Store the count to selected subroutine item.
        /// </summary>
        private void ApplySubroutineNest()
        {
            if (ActiveProgramModel == null)
            {
                return;
            }
            if (SubroutineViewModel == null)
            {
                return;
            }

            // SelectedSubroutineNo counts from 1 and the search takes a 0-based index; subroutine
            // 3 is searched as index 2.
            int selectedSubroutineIndex = SelectedSubroutineNo - 1;
            int ifLoopDepth;
            int selectDepth;
            EditArea.Models.EditAreaModel.SearchDeepestSubroutineCall(ActiveProgramModel, selectedSubroutineIndex, out ifLoopDepth, out selectDepth);
            SubroutineViewModel.ThisModel.DeepestCallerIFLOOPDepth = ifLoopDepth;
            SubroutineViewModel.ThisModel.DeepestCallerSELECTDepth = selectDepth;
        }

        #endregion subroutine


        #region program storing


        /// <summary>
        /// Converts stepdata to a valid SEL Textfile body to be save to a .PRG file.
        /// </summary>
        /// <param name="stepData">step data from the ItemModel's step data properties</param>
        /// <param name="prgData">converted lines of text to be written to the file</param>
        /// <returns>true if no error</returns>
        private bool ConvertStepDataToProgram(ProgramModel programModel, Collection<StepData> stepData, out Collection<String> prgData)
        {
            // The file layout is header, then the program number line (RSEL only), then the body,
            // then ;FEND; any false result drops the whole output.
            prgData = new Collection<string>();

            if (!GenerateHeader(prgData))
            {
                return false;
            }

            if(StartupData.IsRSEL() && !GenerateProgramNo(programModel, prgData))
            {
                return false;
            }
            
            if (!StepDataToTextCollection(stepData, prgData))
            {
                return false;
            }

            return GeneratePostAmble(prgData);
        }

        /// <summary>
        /// Converts the step data of every program in the dictionary into a textfile form, which will eventually be written to the
        /// .PRG file.
        /// </summary>
        /// <param name="allStepData">Each program's step data listed in ascending program number</param>
        /// <param name="prgData">completed converted textfile to be written to the file</param>
        /// <returns>true if there is no error</returns>
        private bool ConvertAllStepDataToProgram(SortedDictionary<ProgramModel, Collection<StepData>> allStepData, out Collection<String> prgData)
        {
            prgData = new Collection<string>();

            if (!GenerateHeader(prgData))
            {
                return false;
            }

            // Programs are written in the dictionary's key order, each with its own Prog line
            // before its body, under one shared header and one ;FEND.
            foreach (KeyValuePair<ProgramModel, Collection<StepData>> pair in allStepData)
            {
                if (!GenerateProgramNo(pair.Key, prgData))
                {
                    return false;
                }
                Collection<StepData> stepData = pair.Value;
                if (!StepDataToTextCollection(stepData, prgData))
                {
                    return false;
                }
            }

            return GeneratePostAmble(prgData);
        }

        /// <summary>
        /// Converts the body of each program into a textfile from the step data.
        /// </summary>
        /// <param name="stepData">The step data in which the body must be converted to the textfile</param>
        /// <param name="prgData">the valid SEL Textfile form to be written in the prg file</param>
        /// <returns>true if there is no error</returns>
        private bool StepDataToTextCollection(Collection<StepData> stepData, Collection<String> prgData)
        {
            // encoding used during .prg file generation
            Encoding ENCODING = SelCommon.EncoderUtils.GetEncoding();

            // The limits are byte counts in the file encoding, not character counts, so this must
            // be the same encoding the writer uses when saving.
            try
            {
                foreach (var curSelStepData in stepData)
                {
                    // if is line-comment item...
                    if (curSelStepData.IsLineComment)
                    {
                        // trim this line's comment so its in the spec
                        string commentTrimmed;
                        // Characters are removed from the end one at a time until the byte count
                        // fits. With a 10-byte limit, six 2-byte characters (12 bytes) lose one
                        // character and 10 bytes remain.
                        if (ENCODING.GetByteCount(curSelStepData.LineComment) > StaticConstants.MaxLineCommentLength)
                        {
                            // Cut characters until it fits within spec
                            var tempComment = curSelStepData.LineComment;
                            do
                            {
                                tempComment = tempComment.Substring(0, tempComment.Length - 1);
                            } while (ENCODING.GetByteCount(tempComment) > StaticConstants.MaxLineCommentLength);

                            commentTrimmed = tempComment;
                        }
                        else
                        {
                            commentTrimmed = curSelStepData.LineComment;
                        }

                        // A line comment is written as //"text" with each inner quote doubled; a"b
                        // becomes //"a""b". The byte limit applies before the quotes are doubled.
                        prgData.Add($"//\"{commentTrimmed.Replace("\"", "\"\"")}\"");// should escape quotation mark with another quotation
                        continue;
                    }

                    // Seven fields, each followed by a comma, so the line always ends with a comma
                    // and an inline comment, if any, follows it directly in quotes.
                    var prgLine = $"{curSelStepData.Ext}," +
                        $"{curSelStepData.Not}," +
                        $"{curSelStepData.Condition}," +
                        $"{curSelStepData.Command}," +
                        $"{curSelStepData.Operand1}," +
                        $"{curSelStepData.Operand2}," +
                        $"{curSelStepData.Pst}," +
                        "";

                    //Comment trimming
                    string trimmedComment;
                    if (ENCODING.GetByteCount(curSelStepData.Comment) > StaticConstants.MaxInlineCommentLength)
                    {
                        // Cut characters until it fits within spec
                        var tempComment = curSelStepData.Comment;
                        do
                        {
                            tempComment = tempComment.Substring(0, tempComment.Length - 1);
                        } while (ENCODING.GetByteCount(tempComment) > StaticConstants.MaxInlineCommentLength);

                        trimmedComment = tempComment;
                    }
                    else
                    {
                        trimmedComment = curSelStepData.Comment;
                    }

                    //if comment null or 0 length then no quotations and directly add the step data
                    if (trimmedComment == null || trimmedComment.Length == 0)
                    {
                        // With no comment the line keeps its trailing comma and gets no quotes.
                        prgData.Add(prgLine);
                        continue;
                    }

                    // escape quotation marks
                    trimmedComment = trimmedComment.Replace("\"", "\"\"");

                    // As with line comments, the byte limit is checked on the text before its
                    // quotes are doubled.
                    prgLine = $"{prgLine}\"{trimmedComment}\"";
                    prgData.Add(prgLine);
                }
            }
            catch (StepDataConversionException convertError)
            {
                // The specific conversion error is caught first so its message is logged; any
                // other exception logs only its type name.
                _log.Error($"Unknown error occurred during step data conversion. ({convertError.Message})");
                return false;
            }
            catch (Exception e)
            {
                _log.Error($"Unknown error occurred during step data conversion. ({e.GetType().Name})");
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Generate the header to the SEL prg file.
        /// </summary>
        /// <param name="prgData">the converted header line to e written to the file</param>
        private bool GenerateHeader(Collection<String> prgData)
        {
            // Lines are gathered apart from prgData and copied only on success, so a failed header
            // leaves prgData untouched.
            Collection<string> prgHeader = new Collection<string>();
            try
            {
                // DSF is the local time of this save, not the time the program was last edited.
                string dsf = $";DSF={DateTime.Now.ToString(@"yyyy/MM/dd HH:mm:ss")}";
                prgHeader.Add(dsf);
                string ctl;
                if (StartupData.IsIAMOTION())
                {
                    ctl = $";CTL={StaticConstants.IAHeaderCtl}";
                }
                else if (StartupData.IsRSEL())
                {
                    ctl = $";CTL={StaticConstants.RSELHeaderCtl}";
                }
                else
                {
                    // The controller number is written as eight uppercase hex digits, e.g. 255
                    // becomes 000000FF.
                    ctl = $";CTL={StartupData.MasterControllerNumInByte:X8}";
                }
                prgHeader.Add(ctl);
                prgHeader.Add(";VMA=00000000");
                prgHeader.Add(";DMA=0000/00/00 00:00:00");
                prgHeader.Add(";SNM=");
                string vpa = $";VPA={MiscUtils.GetAppVersion(true)}";
                prgHeader.Add(vpa);

                string dpc;
                // The entry assembly is only tested for null, which happens when the process was
                // not started from managed code; the build date itself comes from a resource
                // string.
                Assembly assembly = Assembly.GetEntryAssembly();
                if (assembly == null)
                {
                    dpc = ";DPC=0000/00/00 00:00:00";
                }
                else
                {
                    // GetBuildDateTime can throw on a malformed string; the catch below turns that
                    // into a false result.
                    dpc = $";DPC={GetBuildDateTime().ToString(@"yyyy/MM/dd HH:mm:ss")}";
                }
                prgHeader.Add(dpc);
                var cmnt = $";CMNT={ResourceService.GetString("ApplicationTitle")}[{ResourceService.GetString("ProjectFileNameLiteral")}:{Models.FileIO.ProjectName}]";
                prgHeader.Add(cmnt);
            }
            catch(Exception error)
            {
                _log.Error($"unknown error occured while trying to create a SEL program file header. {error.GetType().Name}");
                return false;
            }

            foreach (var line in prgHeader) prgData.Add(line);
            return true;
        }

        /// <summary>
        /// generate RSEL program header "Prog = 00,00000001"
        /// </summary>
        /// <param name="programModel"></param>
        /// <param name="prgData"></param>
        /// <returns></returns>
        private bool GenerateProgramNo(ProgramModel programModel, Collection<string> prgData)
        {
            // The id is padded to at least two digits: ProgramId 5 gives "Prog = 05,00000001".
            prgData.Add($"Prog = {programModel.ProgramId:00},00000001");
            return true;
        }

        /// <summary>
        /// Generate the closing line of the SEL program file.
        /// </summary>
        /// <param name="prgData"></param>
        /// <returns></returns>
        private bool GeneratePostAmble(Collection<string> prgData)
        {
            prgData.Add(";FEND");
            return true;
        }

        /// <summary>
        /// Save all program.
        /// </summary>
        /// <param name="file">file path</param>
        /// <param name="prgData">program data</param>
        /// <returns>success</returns>
        private bool SaveAllProgram(Collection<string> prgData, string filePath, out bool isCanceled, out string errmessage, ref List<string> errParams)
        {
            isCanceled = false;
            errmessage = "";
            try
            {
                // false overwrites any existing file. The encoding must match the one used to
                // measure comment bytes, or trimmed comments may exceed the limit once written.
                using (StreamWriter sw = new StreamWriter(filePath, false, SelCommon.EncoderUtils.GetEncoding()))
                {
                    foreach (string line in prgData)
                    {
                        sw.WriteLine(line);
                    }
                }
            }
            catch (PathTooLongException error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                errmessage = "PathTooLongErrMessage";
                return false;
            }
            catch (IOException error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                // "20" and the bare file name are message parameters for WriteProgErrMessage;
                // their order is what the caller's formatting expects.
                errParams.Add("20");
                errParams.Add(Path.GetFileName(filePath));
                errmessage = "WriteProgErrMessage";
                return false;
            }
            catch (UnauthorizedAccessException error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                errmessage = "SecurityErrMessage";
                return false;
            }
            catch (SecurityException error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                errmessage = "SecurityErrMessage";
                return false;
            }
            catch (Exception error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                errmessage = "SaveErrorMessage";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Save program.
        /// </summary>
        /// <param name="ProgNum">current program number</param>
        /// <param name="file">file path</param>
        /// <param name="prgData">program data</param>
        /// <returns>success</returns>
        private bool SaveProgram(int ProgNum, Collection<string> prgData, string filePath, out bool isCanceled, out string errmessage, ref List<string> errParams)
        {
            isCanceled = false;
            errmessage = "";
            try
            {
                // Same writing and error mapping as SaveAllProgram; ProgNum is not used, and
                // isCanceled is always false on return.
                using (StreamWriter sw = new StreamWriter(filePath, false, SelCommon.EncoderUtils.GetEncoding()))
                {
                    foreach (String line in prgData)
                    {
                        sw.WriteLine(line);
                    }
                }
            }
            catch (PathTooLongException error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                errmessage = "PathTooLongErrMessage";
                return false;
            }
            catch (IOException error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                errParams.Add("20");
                errParams.Add(Path.GetFileName(filePath));
                errmessage = "WriteProgErrMessage";
                return false;
            }
            catch (UnauthorizedAccessException error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                errmessage = "SecurityErrMessage";
                return false;
            }
            catch (SecurityException error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                errmessage = "SecurityErrMessage";
                return false;
            }
            catch (Exception error)
            {
                _log.Error($"{error.GetType().Name} {filePath}");
                errmessage = "SaveErrorMessage";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the buld datetime
        /// </summary>
        /// <returns></returns>
        private DateTime GetBuildDateTime()
        {
            // DateTime.Parse follows the current culture and throws FormatException if the
            // resource string does not parse.
            return DateTime.Parse(Common.Properties.Resources.BuildDate);
        }

        #endregion program storing

        #region user defined

        /// <summary>
        /// User definition change flag
        /// </summary>
        public bool IsUserDefinitionModified
        {
            get { return _isUserDefinitionModified; }
            set { SetProperty(ref _isUserDefinitionModified, value); }
        }


        #region Edit

        /// <summary>
        /// Edit user definition item.
        /// </summary>
        /// <param name="itemData">Target user definition item data.</param>
        private void EditUserDefined(ItemData itemData)
        {
            if (itemData == null)
            {
                _log.Error($"Item data is null.");
                return;
            }

            // The number after "UDEF" is the array index; the matching item's ProgramId is one
            // higher. UDEF3 looks up ProgramId 4 and is stored back at index 3.
            var definitionId = GetUserDefId(itemData.ItemTitle);
            if (!definitionId.HasValue)
            {
                _log.Error($"Item data is not UserDefiniton.");
                return;
            }

            var userDefine = EditArea.Models.EditAreaModel.UserDefinedItemArray
                .Where(item => item.ProgramId == definitionId.Value + 1).FirstOrDefault();
            if (userDefine == null)
            {
                _log.Error($"Target item is not found from UserDefinedItemArray. UserIdentifiler : {itemData.ItemTitle}, UserName : {itemData.ItemTitleDisplay}");
                return;
            }

            // ユーザ項目定義の反映範囲説明メッセージ表示
            if (SelCommon.Models.OptionModel.ShowUserDefinitionExplanation)
            {
                ShowUserDefApplyExplanation();
            }

            // for internal update
            var isNeedToUpdateByItemName = false;
            var isNeedFileModification = false;

            // check the changes.
            var oldDefine = Common.Helper.CopyObject.DeepCopy(userDefine);
            ShowEditUserDefinition(ref userDefine, ref isNeedToUpdateByItemName, ref isNeedFileModification, UserDefineEditMode.Edit);
            // Neither flag set means the dialog changed nothing or was cancelled, so nothing is
            // applied or marked modified.
            if (!isNeedFileModification && !isNeedToUpdateByItemName)
            {
                _log.Info($"User edit is cancel.");
                return;
            }

            // project must be changed when edit is OK.
            if (isNeedFileModification)
            {
                _progAreaData.IsUserDefinitionModified = true;
            }

            // ProgramId is set again after the dialog so the stored item keeps index + 1 even if
            // the dialog replaced the object.
            userDefine.ProgramId = definitionId.Value + 1;
            // Both branches apply the same change and differ only in the final flag, which is
            // false when the item name must be updated.
            if (isNeedToUpdateByItemName)
            {
                UserDefinedItemModelHelper.ApplyChanges(
                    ProgramArea.Models.FileIO.InternalProgCollection.Select(item => item.ProgModel),
                    oldDefine.ProgramBlock, userDefine.ProgramBlock, userDefine.DefinitionID, ActiveEditAreaViewModel.Model, userDefine.UserItemName, false, _ea);
            }
            else
            {
                UserDefinedItemModelHelper.ApplyChanges(
                    ProgramArea.Models.FileIO.InternalProgCollection.Select(item => item.ProgModel),
                    oldDefine.ProgramBlock, userDefine.ProgramBlock, userDefine.DefinitionID, ActiveEditAreaViewModel.Model, userDefine.UserItemName, true, _ea);
            }
            // The array is written only after ApplyChanges has used the old and new blocks.
            EditArea.Models.EditAreaModel.UserDefinedItemArray[definitionId.Value] = userDefine;

            // copied user items must be cleared.
            EditArea.Services.PasteService.ClearCopiedUserItems();

            // update user definition in tool box
            UpdateToolBox();

            // update user definition in editor
            UpdateEditAreaUserDefinedName();

            // VCDL修正時、古いUDEFの情報がProgarの管理に残って復旧しなくなるためProgarの管理情報を
            // 最新の状態に更新する。
            Models.FileIO.UpdateUserItemGUID(userDefine);
        }

        private void ShowUserDefApplyExplanation()
        {
            using (var viewModel = new UserDefApplyExplanationViewModel())
            {
                ShowUserDefApplyExplanationRequest.Raise(new DialogWindowConfirmation() { Content = viewModel });

                // The option is saved only when the user opts out, which turns the explanation off
                // and writes the setting file.
                if (viewModel.IsDontShowUserDefinitionExplanation)
                {
                    SelCommon.Models.OptionModel.ShowUserDefinitionExplanation = !viewModel.IsDontShowUserDefinitionExplanation;
                    SelCommon.Models.OptionModel.WriteXMLFile();
                }
            }
        }

        #endregion edit

        #region Delete

        /// <summary>
        /// Delete User Specified Item
        /// </summary>
        private void DeleteUserDefined(ItemData itemData)
        {
            DeleteUserDefined(itemData.ItemTitle, itemData.ItemTitleDisplay);
        }

        /// <summary>
        /// Delete User Specified Item
        /// </summary>
        /// <param name="itemTitle">item identifier</param>
        /// <param name="itemTitleDisplay">User definition item name</param>
        /// <param name="isModified">Whether to set the modified flag when updating the project</param>
        private void DeleteUserDefined(string itemTitle, string itemTitleDisplay, bool isModified=true)
        {
            // Get definitionID
            var definitionId = GetUserDefId(itemTitle);
            if (!definitionId.HasValue)
            {
                _log.Error($"Illegal itemdata passed. itemData:{itemTitleDisplay}");
                return;
            }
            var definitionIdValue = definitionId.Value;

            DeleteUserItemDefinition(definitionIdValue);

            // Callers pass false to delete without marking the project as modified.
            if (isModified)
            {
                _progAreaData.IsUserDefinitionModified = true;
            }
        }

        #endregion Delete

        #region Expand

        /// <summary>
        /// Expand User Specified Item
        /// </summary>
        private void ExpandUserDefined(ItemData itemData)
        {
            ExpandUserDefined(itemData.ItemTitle, itemData.ItemTitleDisplay);
        }

        /// <summary>
        /// Expand User Specified Item
        /// </summary>
        /// <param name="itemTitle">item identifier</param>
        /// <param name="itemTitleDisplay">User definition item name</param>
        private void ExpandUserDefined(string itemTitle, string itemTitleDisplay)
        {
            // Get definitionID
            var definitionId = GetUserDefId(itemTitle);
            if (!definitionId.HasValue)
            {
                _log.Error($"Illegal itemdata passed. itemData:{itemTitle}");
                return;
            }

            ReplaceAndDeleteUserItemDefinition(definitionId.Value, false);

            _progAreaData.IsUserDefinitionModified = true;
        }
        #endregion Expand

        #region Common Method

        /// <summary>
        /// Get definition id from item title.
        /// </summary>
        /// <param name="itemTitle">item identifier</param>
        /// <returns>Definition ID if Available UserDefinitionItem</returns>
        private int? GetUserDefId(string itemTitle)
        {
            // Only titles starting with "UDEF" are accepted; null, blank or other titles return
            // null with an info log.
            if (string.IsNullOrWhiteSpace(itemTitle) || !itemTitle.StartsWith("UDEF"))
            {
                _log.Info($"Target item is not UserDefinition item.");
                return null;
            }

            // TrimStart removes every leading U, D, E or F character, not the prefix exactly once;
            // "UDEF12" gives "12".
            var temp = itemTitle.TrimStart("UDEF".ToArray());
            int definitionId;
            if (!Int32.TryParse(temp, out definitionId))
            {
                _log.Error($"Target UserDefinition item identifier is invalid.");
                return null;
            }

            return definitionId;
        }

        #endregion Common Method

        /// <summary>
        /// Creation of user definition
        /// </summary>
        private void CreateUserDefinition()
        {
            // 0 means no id, because valid ids start at 1 and are stored at index id - 1.
            const int invalidDefinitionID = 0;
            int definitionId = invalidDefinitionID;

            // 選択状態のチェック
            if (ActiveProgramModel == null)
            {
                return;
            }

            // UDEFまたはEXSRを含む場合にはユーザ定義を作成できない。
            var list = this.ActiveEditAreaViewModel.GetSelectedModels();
            // A null list skips this check entirely.
            if (list != null && IsUDEForEXSRcontained(list))
            {
                ShowDialogWindow(MessageType.Error, DefaultFocus.OkButton, "titleUserDefCreate", "msgEXSRorUDEFinvolvedError", "OkButton");
                return;
            }

            // 選択したアイテムにブロック終端のみが存在することをチェック
            if (ActiveEditAreaViewModel.SelectedItems != null && ActiveEditAreaViewModel.SelectedItems.Count() > 0)
            {
                var enumerables = ActiveEditAreaViewModel.SelectedItems
                      ?.Where(i => i is DiagramItemViewModel && !(i as DiagramItemViewModel).IsDummyItem);
                var selectedItemsVM = enumerables;
                List<DiagramItemViewModel> blockItems = new List<DiagramItemViewModel>();

                ActiveEditAreaViewModel.AddBlockChildren(selectedItemsVM, blockItems);

                if (IsSelectOnlyInBlockItem(selectedItemsVM, blockItems))
                {
                    ShowDialogWindow(MessageType.Error, DefaultFocus.OkButton, "titleUserDefCreate",
                        "UserDefOnlyInBlockItemError", "OkButton");
                    return;
                }
            }

            // 前提条件のチェック
            string suggestedName;
            string newProgramBlock;
            bool isOk;
            // This supplies the new definition id, the suggested name and the initial program
            // block; isOk false stops creation before any dialog opens.
            PreRequisitoryEntry(out suggestedName, out newProgramBlock, out isOk, out definitionId);
            if (!isOk)
            {
                return;
            }

            var newUserDefinedItem = new EditArea.Models.UserDefinedItemModel()
            {
                ProgramId = definitionId
            };

            // UserDefineEditWindowの表示
            EditArea.Models.UserDefinedItemModel selectedUserDefItemData = null;
            bool isOK;
            bool createTabPage;
            bool alignNewInsert;
            LaunchUdefEditWithSelected(definitionId, suggestedName, newProgramBlock, newUserDefinedItem, ref selectedUserDefItemData,
                out isOK, out createTabPage, out alignNewInsert);

            // A null result returns before the array, the editor or the undo history is touched.
            if (selectedUserDefItemData == null)
            {
                return;
            }

            if (isOK)
            {
                // definitionId counts from 1, so id 4 is stored at index 3.
                EditArea.Models.EditAreaModel.UserDefinedItemArray[definitionId - 1] = selectedUserDefItemData;
                _progAreaData.IsUserDefinitionModified = true;
            }

            // １行挿入
            if (alignNewInsert)
            {
                // ユーザ定義を編集区画に挿入
                var userDefInstance = EditArea.Models.FactoryHolder.UserDefinedItemInstanceFactory.Create(ActiveProgramModel, definitionId);
                ActiveEditAreaViewModel.ReplaceSelectedWithUserDefinedItemInstance(userDefInstance);
            }

            // アンドゥヒストリクリア
            if (ActiveProgramModel._UndoManager != null)
            {
                ActiveProgramModel._UndoManager.ClearHistory();
            }

            // ツールボックスの更新
            UpdateToolBox();
        }

        private bool IsUDEForEXSRcontained(IEnumerable<EditArea.Models.ItemModelBase> list)
        {
            foreach (var item in list)
            {
                if (item is EditArea.Models.BlockItemModel)
                {
                    // Only one level of block contents is searched, through ContainingItems.
                    if ((item as EditArea.Models.BlockItemModel).ContainingItems.Any(
                        contItem => ((contItem is EditArea.Models.UserDefinedItemInstanceModel) || (contItem.ItemType == "EXSR"))))
                    {
                        return true;
                    }
                }

                // User definition instances are recognised by model type, EXSR only by its
                // ItemType string.
                if ((item is EditArea.Models.UserDefinedItemInstanceModel) || (item.ItemType == "EXSR"))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion user defined
    }
}
