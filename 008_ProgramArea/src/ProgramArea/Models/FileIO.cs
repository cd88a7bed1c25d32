/*
 * Loads, saves, creates and closes a project: a project XML file with one entry per program, one
 * XML file per created program, one breakpoint file per program and one XML file per valid
 * user-defined item, all in one folder. All state is static, and the constructor must run before
 * the static methods because it stores the event aggregator, the area data, its item collection
 * and the program list data that most of them dereference. ReadPrj sets the paths and reads the
 * project file, which also refills the saved tabs and the program list. It then reads the
 * user-defined items and each created program, and finally restores and selects the editor tabs.
 * SavePrj refreshes completion flags and writes the user-defined items, then the modified or
 * copied program files, then the project file, and clears the modified flags only when all of
 * these succeed.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SelCommon;
using SelCommon.Constants;
using Common.FileIO;
using EditArea.Constants;
using EditArea.Define;
using EditArea.Models;
using ProgramArea.Interfaces;
using Prism.Commands;
using Prism.Events;
using System.Collections.Generic;
using System;
using System.Security;
using System.Text;
using log4net;
using IFRegProtocol;
using SelCommon.Models;
using EventAggregator;
using Common;
using ProgramList.Models;

namespace ProgramArea.Models
{
    /// <summary>
    /// Every member other than the constructor and GetTabDataCommand is static, so constructing
    /// another instance replaces the shared area data, program list and aggregator for every
    /// caller.
    /// </summary>
    public class FileIO
    {
        #region const
        /// <summary>Project file name</summary>
        public static readonly string ProjectFileName = "Project.xml";

        #endregion

        #region static field

        /// <summary>Logger</summary>
        private static readonly ILog _log = Logger.GetLogger();

        /// <summary>Project model</summary>
        internal static SelProgramProject ProjectData = null;

        /// <summary>IEventAggregator of Application level</summary>
        private static IEventAggregator _ea;

        /// <summary>Collection of ItemArrayInfo</summary>
        internal static ObservableCollection<ItemArrayInfo>
            InternalProgCollection { get; } = new ObservableCollection<ItemArrayInfo>();

        /// <summary>Project save destination</summary>
        public static string PrjSavePath { get; set; } = OptionModel.ProjectFolderPathString;

        /// <summary>Project folder path</summary>
        public static string PrjFolderPath { get; set; } = null;

        /// <summary>Programming Area data</summary>
        private static ProgramAreaData _programAreaData;

        /// <summary>Project file name</summary>
        public static string ProjectName { get; set; } = null;

        /// <summary>Project file path</summary>
        public static string PrjFilePath { get; set; } = null;
        /// <summary>Temporary ProjectFolderPath</summary>
        public static string TmpPrjFilePath { get; set; } = null;

        /// <summary>Project folder path before save as</summary>
        public static string FormerPrjFolderPath { get; set; } = null;

        /// <summary>Additional save
        ///   true:Name to save, false:Overwrite save</summary>
        public static bool IsNameSave { get; set; } = false;

        /// <summary>List of tab</summary>
        private static Collection<ITabList> _tabItems { get; set; }
            = new Collection<ITabList>();

        #endregion

        /// <summary>
        /// Stores the dependencies in static fields. ProgramCollection receives whatever
        /// areaData.ItemCollection returns at this point, and RestoreEditTab later adds the
        /// restored editor tabs to it.
        /// </summary>
        public FileIO(IEventAggregator ea, ProgramAreaData areaData)
        {
            _ea = ea;
            _programAreaData = areaData;
            ProgramCollection = _programAreaData.ItemCollection;
            _progListData = areaData.ProgramListData;
        }

        public DelegateCommand GetTabDataCommand { get; private set; }

        /// <summary> collection of program </summary>
        internal static ObservableCollection<ItemArrayInfo> ProgramCollection { get; private set; }

        /// <summary> data of program </summary>
        private static ProgramListItem _progListData { get; set; }

        /// <summary>
        /// Read from StartupData on every access; GetContrlrType stores this value as the
        /// controller type in the project file.
        /// </summary>
        public static string MasterControllerNum => StartupData.MasterControllerNum;

        /// <summary>
        /// Reports unsaved changes when any one of three flags is set: the area's modified flag,
        /// the program list's modify flag, or the area's user-definition flag. A null source counts
        /// as unchanged, so before construction the result is false.
        /// </summary>
        public static bool IsEdited
        {
            get
            {
                if (_programAreaData != null && _programAreaData.IsModified)
                    return true;
                if (_progListData != null && _progListData.IsModify)
                    return true;
                if (_programAreaData != null && _programAreaData.IsUserDefinitionModified)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Returns a new collection holding the same ItemArrayInfo objects whose TaskStatus has a
        /// value different from the enum's default. A null status and the default value are both
        /// left out.
        /// </summary>
        public static void GetRunningProgram(out Collection<ItemArrayInfo> runningCollection)
        {
            runningCollection = new Collection<ItemArrayInfo>();
            foreach (var item in InternalProgCollection)
            {
                var taskStatus = item.ProgModel.TaskStatus;
                if (taskStatus.HasValue && taskStatus != default(IFRegProtocol.FENROREXProtocol.TaskStatusType))
                    runningCollection.Add(item);
            }
        }

        #region public static function

        /// <summary>
        /// Matches on the numeric ProgramId, which ReadPrj derives from each program number. The
        /// result is false when no loaded program has that id, or when the matching one reports
        /// IsInUse false.
        /// </summary>
        public static bool IsProgramModelInUse(int progno)
        {
            return InternalProgCollection.Any(item =>
                item.ProgModel.ProgramId == progno && item.ProgModel.IsInUse);
        }


        /// <summary>
        /// True as soon as one loaded program's IdDictionary has more than five entries. An empty
        /// program collection gives false.
        /// </summary>
        public static bool IsAnyValidDiagram()
        {
            return InternalProgCollection.Any(item =>
                item.ProgModel.IdDictionary.Count > 5);
        }

        /// <summary>
        /// Looks for the first loaded program whose own IdDictionary has exactly five entries while
        /// at least one of its subroutines has more than five. On a match, option receives that
        /// program's ProgNo and the result is true; otherwise option stays null and the result is
        /// false.
        /// </summary>
        public static bool IsAnySubroutineOnlyProgram(out object option)
        {
            option = null;
            ItemArrayInfo item = InternalProgCollection
                .FirstOrDefault(item_ =>
                    (item_.ProgModel.IdDictionary.Count == 5) &&
                    item_.ProgModel.Subroutines.Any(subr => subr.IdDictionary.Count > 5));
            if (item != null && !item.Equals(null))
            {
                option = item.ProgNo;
                return true;
            }


            return false;
        }

        /// <summary>
        /// Returns null on success, or a message key for the failure. ArgumentException and
        /// NotSupportedException share the NotSupportedErrMessage key. Only files directly inside
        /// the folder are deleted; subfolders are left in place.
        /// </summary>
        public static string CreatePrj()
        {
            // C# requires derived exception handlers before their bases, so ArgumentNullException
            // precedes ArgumentException and PathTooLongException precedes IOException. Reordering
            // them would make the specific handlers unreachable.
            try
            {
                // Directory.Exists returns false for a null path, so when no project folder is
                // set, the deletion step is skipped and only the in-memory reset runs.
                if (Directory.Exists(PrjFolderPath))
                {
                    string[] files = Directory.GetFiles(PrjFolderPath);
                    foreach (string file in files)
                    {
                        File.Delete(file);
                    }
                }

                // This reset runs only after every deletion has succeeded, because a thrown
                // exception jumps straight to the handlers. It replaces the project model and
                // clears the program list, editor items, loaded programs, saved tabs and
                // user-defined items, so nothing from the previous project remains.
                ProjectData = new SelProgramProject();
                _progListData.Initialize();
                _programAreaData.ClearItemCollection();
                InternalProgCollection.Clear();
                _tabItems.Clear();
                EditAreaModel.ClearUserItems();
                return null;
            }
            catch (ArgumentNullException e)
            {
                // The folder path is appended directly after the exception text, with no
                // separator.
                _log.Error(e.Message + PrjFolderPath);
                return "ArgumentNullErrMessage";
            }
            catch (ArgumentException e)
            {
                _log.Error(e.Message + PrjFolderPath);
                return "NotSupportedErrMessage";
            }
            catch (NotSupportedException e)
            {
                _log.Error(e.Message + PrjFolderPath);
                return "NotSupportedErrMessage";
            }
            catch (PathTooLongException e)
            {
                _log.Error(e.Message + PrjFolderPath);
                return "PathTooLongErrMessage";
            }
            catch (UnauthorizedAccessException e)
            {
                _log.Error(e.Message + PrjFolderPath);
                return "SecurityErrMessage";
            }
            catch (IOException e)
            {
                _log.Error(e.Message + PrjFolderPath);
                return "IOErrMessage";
            }
        }

        /// <summary>
        /// Returns true once the project is loaded, even when some program files were missing or
        /// held unknown items; those programs are reported through missFileCollection and
        /// unknownItems instead. False means one of these: the project file is absent or unreadable
        /// (missFileCollection is null), the user items failed to load, a program has too many
        /// subroutines (IsSubroutineNumError is set and outparams holds the counts), or a program
        /// uses an undefined user item (IsUserItemReadSuccess is false).
        /// </summary>
        public static bool ReadPrj(string filePath, out MissingFileDialogItem missFileCollection,
            ref string unknownItems, ref string illegalItems, out bool IsUserItemReadSuccess,
            out bool IsSubroutineNumError, out string[] outparams)
        {
            outparams = null;
            IsSubroutineNumError = false;
            IsUserItemReadSuccess = true;
            missFileCollection = new MissingFileDialogItem();

            // The existence check comes before SetPrjFilePath, so a missing file leaves the
            // current project paths unchanged.
            if (!File.Exists(filePath))
            {
                missFileCollection = null;
                return false;
            }

            // The paths must be set first. ReadPrjXML reads PrjFilePath, and every program,
            // breakpoint and user item path below is built from PrjFolderPath.
            SetPrjFilePath(filePath);

            // ReadPrjXML assigns ProjectData itself and, on success, refills the saved tabs and
            // the program list. On failure ProjectData ends up null while the paths already point
            // at the new file.
            ProjectData = ReadPrjXML();
            if (ProjectData == null)
            {
                missFileCollection = null;
                _log.Error($@"Failed to read project file. Path:{filePath}");
                return false;
            }

            // Loaded programs are cleared only after the project file has parsed, so a bad project
            // file leaves the previously loaded programs in the collection.
            _programAreaData.ClearItemCollection();
            InternalProgCollection.Clear();

            var createdProgList = new ObservableCollection<SavedProgramData>();
            // Extends IsDefinedUserDefinedItem Array if the IsDefinedUserDefinedItem length of Projectdata is smaller than default
            if (ProjectData.IsDefinedUserDefinedItem.Count() < RuntimeConstants.GetInstance().UserDefinedItemNum)
            {
                // Example: if the file holds 3 flags and UserDefinedItemNum is 5, the new array
                // copies the 3 flags and gives indexes 3 and 4 the value false.
                // ReadUserDefinedItems and UpdateUserDefinedItemUsage can then index every slot up
                // to the limit.
                bool[] extendedIsDefinedUserDefinedItem = new bool[RuntimeConstants.GetInstance().UserDefinedItemNum];
                for (int i = 0; i < ProjectData.IsDefinedUserDefinedItem.Count<bool>(); i++)
                    extendedIsDefinedUserDefinedItem[i] = ProjectData.IsDefinedUserDefinedItem[i];
                for (int i = ProjectData.IsDefinedUserDefinedItem.Count<bool>();
                    i < RuntimeConstants.GetInstance().UserDefinedItemNum;
                    i++)
                    extendedIsDefinedUserDefinedItem[i] = false;

                ProjectData.IsDefinedUserDefinedItem = extendedIsDefinedUserDefinedItem;
            }

            // Fills EditAreaModel.UserDefinedItemArray from the project folder before any program
            // is read, because CheckUpUsersDefinedItem checks each program against that array. A
            // failure here aborts the load with no programs loaded.
            var rtn = ReadUserDefinedItems(ProjectData, PrjFolderPath);
            if (rtn != XMLOperationResult.Success)
                return false;

            List<string> unknownItem = new List<string>();
            foreach (var prgData in ProjectData.ProgDataCollection)
            {
                // Entries never created have no program file, so they are skipped rather than
                // reported as missing.
                if (!prgData.IsCreated)
                    continue;

                string progFilePath = GetProgFilePath(prgData, null);
                ProgramModel prog;

                var ret = ReadProgXML(out prog, progFilePath, out outparams);
                // A program with an unknown item type is not loaded. Its saved tab is dropped and
                // its list entry is marked not read, so RestoreEditTab will not open it, and
                // loading continues with the next program.
                if (ret == XMLOperationResult.UnknownItemError)
                {
                    unknownItem.Add(prgData.PrgNo);
                    if (_tabItems.Any(item => item.PrgNo != null && item.PrgNo.Equals(prgData.PrgNo)))
                    {
                        _tabItems.Remove(_tabItems.Where(item => item.PrgNo.Equals(prgData.PrgNo)).First());
                        _progListData.ChangeIsRead(prgData.PrgNo, false);
                    }
                }
                else if (ret == XMLOperationResult.SubroutineNumError)
                {
                    // A program with too many subroutines aborts the load at once. Programs
                    // already read stay in InternalProgCollection, but tabs, task status handlers
                    // and save status are not restored.
                    IsSubroutineNumError = true;
                    return false;
                }
                else
                {
                    int isParseSuccess;
                    // Any other read failure records the file path for the missing-file dialog and
                    // drops the program's saved tab. Unlike the unknown-item case, the list
                    // entry's IsRead flag is left as it was.
                    if (ret != XMLOperationResult.Success)
                    {
                        MissingFileInfo t = new MissingFileInfo();
                        t.MissingFileName = progFilePath;
                        missFileCollection.MissingFileCollection.Add(t);
                        if (_tabItems.Any(item => item.PrgNo != null && item.PrgNo.Equals(prgData.PrgNo)))
                        {
                            _tabItems.Remove(_tabItems.Where(item => item.PrgNo.Equals(prgData.PrgNo)).First());
                        }
                    }
                    else if (CheckUpUsersDefinedItem(prog, ProjectData, ref missFileCollection) !=
                             XMLOperationResult.Success)
                    {
                        // CheckUpUsersDefinedItem has already added the expected user item file
                        // name to missFileCollection before this return.
                        IsUserItemReadSuccess = false;
                        return false;
                    }
                    else
                    {
                        // The out value, despite its name, is the parsed number and becomes
                        // ProgramId. Subroutines are renumbered 1, 2, 3 in array order, and items
                        // are registered with the manager only when the program number parses.
                        if (ProgFileNameUtil.ProgFileNameToIntID(prgData.PrgNo, out isParseSuccess))
                        {
                            prog.ProgramId = isParseSuccess;
                            for (int i=0; i < prog.Subroutines.Count(); ++i)
                                prog.Subroutines[i].ProgramId = i+1;
                            prog.RegisterAllItemsToManager();
                        }

                        // The breakpoint file is the program number followed by bp.xml in the
                        // project folder, the same name SavePrj writes. Undo registration runs
                        // after the model is fully loaded and numbered.
                        prog.LoadBreakPoints(Path.Combine(PrjFolderPath, $"{prgData.PrgNo}bp.xml"));
                        prog.RegisterBranchForUndo();
                        prog.RegisterSubroutineUndoRedo();
                        // Only successfully loaded programs are passed to ChangeSaveStatus and
                        // added to InternalProgCollection.
                        SavedProgramData savedProgram = new SavedProgramData(prgData.PrgNo, true);
                        createdProgList.Add(savedProgram);
                        InternalProgCollection.Add(new ItemArrayInfo(prgData.PrgNo, prog));
                    }
                }
            }


            // unknownItems is only overwritten when at least one program had unknown items; two
            // such programs give their numbers joined by a comma, such as A,B.
            if (unknownItem.Count > 0)
                unknownItems = string.Join(",", unknownItem);

            // The task status handlers are attached only after all programs are loaded; ClosePrj
            // removes them again.
            _programAreaData.AddPropertyChangedTaskStatus();
            _progListData.ChangeSaveStatus(createdProgList);
            // Tabs are restored before one is selected, because SelectTab needs the program
            // already in ProgramCollection.
            RestoreEditTab(ref illegalItems);
            SelectTab();
            return true;
        }

        /// <summary>
        /// Walks the saved tabs in descending TabOrder. A tab whose program was loaded is added to
        /// ProgramCollection and marked read. A tab with no loaded program, such as one for a
        /// program never created, gets a new edit area from the area data. Programs that fail to be
        /// added are reported through illegalItems as a comma-joined list.
        /// </summary>
        private static void RestoreEditTab(ref string illegalItems)
        {
            if (InternalProgCollection == null)
            {
                _log.Error("There is no Internal Program collection.");
                return;
            }

            var orderTabs = _tabItems.OrderByDescending(item => item.TabOrder);
            List<string> notRestoredIdList = new List<string>();
            foreach (var orderTab in orderTabs)
            {
                var item = InternalProgCollection.Where(item_ => orderTab.PrgNo.Equals(item_.ProgNo));

                // Create Editor Tab.
                if (item == null || item.Count() == 0)
                {
                    // The new edit area is added to InternalProgCollection, so SavePrj's loop over
                    // loaded programs includes it.
                    var program = _programAreaData.CreateNewEditArea(orderTab.PrgNo);
                    InternalProgCollection.Add(program);
                }
                else // Restore Editor Tab.
                {
                    try
                    {
                        ProgramCollection.Add(item.First());
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex.ToString());
                        notRestoredIdList.Add(item.First().ProgNo);
                        // Skipping ahead leaves the program loaded but not marked as read in the
                        // program list.
                        continue;
                    }
                    _progListData.ChangeIsRead(orderTab.PrgNo, true);
                }
            }

            if (notRestoredIdList.Count > 0)
                illegalItems = string.Join(",", notRestoredIdList);
        }

        /// <summary>
        /// Exactly one saved tab must have IsSelected set. With none, or with several, an error is
        /// logged and the area's current selection is left alone.
        /// </summary>
        private static void SelectTab()
        {
            var tabItems = _tabItems.Where(item => item.IsSelected);
            if (tabItems == null || tabItems.Count() != 1)
            {
                _log.Error("Select tab items is invalid.");
                return;
            }

            _programAreaData.SelectTab(tabItems.First().PrgNo);
        }

        /// <summary>
        /// Pushes each loaded program's completion state into the program list. The two branches
        /// reduce to this: complete when IsAllItemPropertyCompleted is null or true and all
        /// subroutines are complete. A false value makes the program incomplete whatever the
        /// subroutines report.
        /// </summary>
        public static void UpdateIsPropertyCompleted()
        {
            foreach (var item in InternalProgCollection)
            {
                bool isCompPro = (item.ProgModel.IsAllItemPropertyCompleted == null
                                   && item.ProgModel.IsSubroutinesComplete())
                                 || (item.ProgModel.IsAllItemPropertyCompleted == true
                                     && item.ProgModel.IsSubroutinesComplete());

                _progListData.ChangeIsPropertyCompleted(item.ProgNo, isCompPro);
            }
        }

        /// <summary>
        /// errFilePath is null on a false result only when no project is open; otherwise it names
        /// the folder or file that stopped the save. Every early return leaves the modified flags
        /// set, so IsEdited still reports unsaved changes.
        /// </summary>
        public static bool SavePrj(out string errFilePath)
        {
            if (PrjFilePath == null || PrjFolderPath == null)
            {
                errFilePath = null;
                return false;
            }

            // Projects under the sample project directory are refused, and the folder is returned
            // as the error path.
            if (StartupData.ExistUnderSampleProjectDir(PrjFolderPath))
            {
                errFilePath = PrjFolderPath;
                return false;
            }

            if (!Directory.Exists(PrjFolderPath))
            {
                errFilePath = PrjFolderPath;
                return false;
            }

            // This runs before anything is written, so the program list reflects each program's
            // current completion state.
            UpdateIsPropertyCompleted();

            // For a name save, the folder is emptied first so it ends up holding only what this
            // save writes. The locked-file check runs before any deletion, so a locked file stops
            // the save with nothing deleted. A deletion that fails part way stops the save with
            // the earlier files already gone.
            if (IsNameSave)
            {
                var lockedFilePath = GetLockedFilePath(PrjFolderPath);
                if (lockedFilePath != null)
                {
                    _log.Error($@"Target file is locked. Path:{lockedFilePath}");
                    errFilePath = lockedFilePath;
                    return false;
                }
                var fileNames = Directory.GetFiles(PrjFolderPath);
                foreach (var filePath in fileNames)
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch (Exception ex)
                    {
                        errFilePath = filePath;
                        _log.Error(ex.Message);
                        _log.Error($@"Failed to delete the program file. Path:{filePath}");
                        return false;
                    }
                }
            }

            // Collects only the programs actually rewritten; copied programs are not added.
            var savedList = new ObservableCollection<SavedProgramData>();
            
            // The GUID renewal must run before writing. Any program holding an instance of a
            // renewed item is marked modified, so the loop below rewrites it instead of skipping
            // or copying it.
            UpdateUserItemGUID(InternalProgCollection, EditAreaModel.UserDefinedItemArray);
            if (WriteUserDefinedItems(PrjFolderPath, IsNameSave) != XMLOperationResult.Success)
            {
                errFilePath = PrjFilePath;
                _log.Error($@"Failed to write project file. Path:{errFilePath}");
                return false;
            }
            // When the project model has no program entries yet, they are built from the program
            // list and the current tabs, so the name-save lookup below can find them.
            if (ProjectData.ProgDataCollection == null)
                ProjectData.ProgDataCollection = GetProgDataCollection();

            foreach (var prog in InternalProgCollection)
            {
                string progFilePath = GetProgFilePath(null, prog);
                if (progFilePath == null)
                {
                    continue;
                }

                // An unmodified program is skipped on a plain save, because its file is already in
                // the folder. On a name save it is copied from FormerPrjFolderPath, but only if
                // the project lists it as created.
                if (prog.ProgModel.IsModified == false)
                {
                    if (!IsNameSave)
                        continue;
                    var progdata = ProjectData.ProgDataCollection.FirstOrDefault(pData => pData.PrgNo == prog.ProgNo);
                    if (progdata == null || progdata.IsCreated == false)
                        continue;
                    if (CopyProgFile(prog, progFilePath) != XMLOperationResult.Success)
                    {
                        errFilePath = progFilePath;
                        _log.Error($@"Failed to copy the program file. Path:{progFilePath}");
                        return false;
                    }
                    // Breakpoints are written for copied programs as well as rewritten ones,
                    // because the name save deleted the old breakpoint files.
                    prog.ProgModel.SaveBreakPoints(Path.Combine(PrjFolderPath, $"{prog.ProgNo}bp.xml"));
                    continue;
                }

                if (WriteProgXML(prog.ProgModel, progFilePath) != XMLOperationResult.Success)
                {
                    errFilePath = progFilePath;
                    _log.Error($@"Failed to write the program file. Path:{progFilePath}");
                    return false;
                }
                savedList.Add(new SavedProgramData(prog.ProgNo, true));

                prog.ProgModel.SaveBreakPoints(Path.Combine(PrjFolderPath, $"{prog.ProgNo}bp.xml"));
            }

            // Copied and skipped programs keep their previous save status in the program list.
            _progListData.ChangeSaveStatus(savedList);

            // The project file is written last, after every program file has succeeded.
            // WritePrjXML rebuilds the version, the controller type, the program entries and the
            // user item flags from the current state.
            if (WritePrjXML() != XMLOperationResult.Success)
            {
                errFilePath = PrjFilePath;
                _log.Error($@"Failed to write project file. Path:{errFilePath}");
                return false;
            }

            // The modified flags are cleared only after the whole save has succeeded.
            _programAreaData.ResetModified();
            _progListData.ResetModified();

            errFilePath = null;
            return true;
        }

        /// <summary>
        /// Returns the first file in the folder that FileUtility reports as locked, or null. Only
        /// top-level files are checked, the same set the name save deletes.
        /// </summary>
        private static string GetLockedFilePath(string directoryPath)
        {
            var filePaths = Directory.GetFiles(directoryPath);
            foreach (var filePath in filePaths)
            {
                if (FileUtility.IsFileLocked(filePath))
                    return filePath;
            }
            return null;
        }

        /// <summary>
        /// Has the same effect as SavePrj. It behaves as a save-as only through the IsNameSave,
        /// FormerPrjFolderPath and path settings the caller makes beforehand.
        /// </summary>
        public static bool SaveAsPrj(out string errFilePath)
        {
            if (!SavePrj(out errFilePath))
                return false;
            return true;
        }

        #region remove event handler

        /// <summary>
        /// Reverses what ReadPrj set up: removes the task status handlers, drops the project model,
        /// and clears the program list, tabs, loaded programs and user items. It then nulls the
        /// name, folder and file paths and publishes the now-null project name.
        /// </summary>
        public static void ClosePrj()
        {
            _programAreaData.RemovePropertyChangedTaskStatus();
            ProjectData = null;

            _progListData.ClearData();
            _programAreaData.ClearItemCollection();
            InternalProgCollection.Clear();
            _tabItems.Clear();

            SetPrjFilePath(null);
            EditAreaModel.ClearUserItems();
            UpdateOpenedProjectName();
        }

        #endregion

        /// <summary>
        /// Null slots in the array are skipped; each remaining definition goes through the per-item
        /// overload below.
        /// </summary>
        public static void UpdateUserItemGUID(IEnumerable<ItemArrayInfo> internalProgCollection, UserDefinedItemModel[] userDefArray)
        {
            foreach(var udefItem in userDefArray)
            {
                if(udefItem != null)
                {
                    UpdateUserItemGUID(internalProgCollection, udefItem);
                }
            }
        }
        /// <summary>
        /// Only definitions that report IsGuidUpdateNeeded get a new DefinitionID. Each instance in
        /// a loaded program that pointed at the old identity is repointed to the new one, and that
        /// program is marked modified so SavePrj rewrites it. Only the items in each program's
        /// ProgramBlock.ContainingItems are searched.
        /// </summary>
        public static void UpdateUserItemGUID(IEnumerable<ItemArrayInfo> internalProgCollection, UserDefinedItemModel udefItem)
        {
            if (udefItem == null)
            {
                return;
            }
            if (!udefItem.IsGuidUpdateNeeded())
            {
                return;
            }
            var originalGUID = udefItem.DefinitionID;
            udefItem.RenewGuid();
            var renewedGuid = udefItem.DefinitionID;

            IEnumerable<ItemModelBase> itemContainingDefID = null;
            foreach (var item in internalProgCollection)
            {
                // When the old DefinitionID equals default(Guid), it cannot single out instances,
                // so they are matched by the definition's ProgramId instead.
                if (originalGUID.Equals(default(Guid)))
                {
                    itemContainingDefID = item.ProgModel.ProgramBlock.ContainingItems.Where(
                        item_ => item_ is UserDefinedItemInstanceModel && (item_ as UserDefinedItemInstanceModel).Definition.ProgramId == udefItem.ProgramId);
                }
                else
                {
                    itemContainingDefID = item.ProgModel.ProgramBlock.ContainingItems.Where(
                        item_ => item_ is UserDefinedItemInstanceModel && (item_ as UserDefinedItemInstanceModel).Definition.DefinitionID == originalGUID);
                }
                if (itemContainingDefID != null && itemContainingDefID.Count() > 0)
                {
                    foreach (var containingItem in itemContainingDefID)
                    {
                        (containingItem as UserDefinedItemInstanceModel).Definition.DefinitionID = renewedGuid;
                    }
                    item.ProgModel.IsModified = true;
                }
            }
        }   
        /// <summary>
        /// Uses the currently loaded programs as the set to update.
        /// </summary>
        public static void UpdateUserItemGUID(UserDefinedItemModel udefItem)
        {
            UpdateUserItemGUID(InternalProgCollection, udefItem);
        }
        /// <summary>
        /// Applies the single-item overload to each definition in turn; null entries return early
        /// there.
        /// </summary>
        public static void UpdateUserItemGUID(IEnumerable<UserDefinedItemModel> udef)
        {
            foreach (var udefItem in udef)
            {
                UpdateUserItemGUID(udefItem);
            }
        }
        /// <summary>
        /// Rewrites every usage flag from the in-memory definitions: a slot is true only when its
        /// item exists and is valid. The flag array must hold at least UserDefinedItemNum entries,
        /// which ReadPrj's extension step ensures for loaded projects.
        /// </summary>
        private static void UpdateUserDefinedItemUsage(SelProgramProject projectData)
        {
            for (int i = 0; i < RuntimeConstants.GetInstance().UserDefinedItemNum; i++)
            {
                projectData.IsDefinedUserDefinedItem[i] = (EditAreaModel.UserDefinedItemArray[i] != null) &&
                    (EditAreaModel.UserDefinedItemArray[i].IsValidDefinition);
            }
        }
        /// <summary>
        /// Each valid definition is written to the item file name format, then its ProgramId, then
        /// .xml, as UTF-8 without a byte order mark. For example, ProgramId 3 gives the format name
        /// followed by 3.xml. A modified invalid definition has its file deleted, while an
        /// unmodified invalid one is left on disk. The first failure returns an error with earlier
        /// files already written.
        /// </summary>
        private static XMLOperationResult WriteUserDefinedItems(string prjFolderPath, bool IsSaveAs)
        {
            // A null, empty or blank folder returns ArgumentNullError without touching the disk.
            if (string.IsNullOrWhiteSpace(prjFolderPath) || prjFolderPath.Trim().Length == 0)
                return XMLOperationResult.ArgumentNullError;

            string path = null;
            try
            {
                var serializer = UserDefinedItemModel.GetUserDefinedItemModelXMLSerializer();

                foreach (var udefItem in EditAreaModel.UserDefinedItemArray)
                {
                    if (udefItem != null && udefItem.IsValidDefinition)
                    {
                        path =
                            $"{prjFolderPath}\\{SelCommon.Constants.StaticConstants.UserDefinedItemFileNameFormat}{udefItem.ProgramId}.xml";

                        using (var sw = new StreamWriter(path, false, new UTF8Encoding(false)))
                        {
                            serializer.Serialize(sw, udefItem);
                        }
                        // The save state is cleared only after the file has been serialized and
                        // closed.
                        udefItem.ClearingUpAfterSave();
                    }
                    else if (udefItem != null && !udefItem.IsValidDefinition)
                    {
                        // Remove the old files if the definition became invalid.
                        path =
                            $"{prjFolderPath}\\{SelCommon.Constants.StaticConstants.UserDefinedItemFileNameFormat}{udefItem.ProgramId}.xml";
                        if (udefItem.IsModified)
                        {
                            if (File.Exists(path))
                                File.Delete(path);
                            udefItem.ClearingUpAfterSave();
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                _log.Error(ex.Message + path);
                return XMLOperationResult.SecurityError;
            }
            catch (ArgumentNullException ex)
            {
                _log.Error(ex.Message + path);
                return XMLOperationResult.ArgumentNullError;
            }
            catch (ArgumentException ex)
            {
                _log.Error(ex.Message + path);
                return XMLOperationResult.ArgumentNullError;
            }
            catch (DirectoryNotFoundException ex)
            {
                _log.Error(ex.Message + path);
                return XMLOperationResult.DirectoryNotFoundError;
            }
            catch (PathTooLongException ex)
            {
                _log.Error(ex.Message + path);
                return XMLOperationResult.PathTooLongError;
            }
            catch (IOException ex)
            {
                _log.Error(ex.Message + path);
                return XMLOperationResult.IOError;
            }
            catch (SecurityException ex)
            {
                _log.Error(ex.Message + path);
                return XMLOperationResult.SecurityError;
            }
            return XMLOperationResult.Success;
        }
        /// <summary>
        /// Slot i maps to file number i + 1, so slot 0 reads the format name followed by 1.xml. A
        /// flagged slot whose file is missing stops the scan with ParseError. An existing file
        /// whose flag is false is ignored, and unflagged slots keep whatever the array already
        /// held.
        /// </summary>
        private static XMLOperationResult ReadUserDefinedItems(SelProgramProject projData, string prjFolderPath)
        {
            var serializer = UserDefinedItemModel.GetUserDefinedItemModelXMLSerializer();
            bool bIsSucceeded = true;
            // A project file without the flag array yields ParseError before any user item file is
            // opened.
            if (projData.IsDefinedUserDefinedItem == null)
            {
                return XMLOperationResult.ParseError;
            }
            for (int i = 0; i < RuntimeConstants.GetInstance().UserDefinedItemNum; i++)
            {
                var progFilePath = $"{prjFolderPath}\\{SelCommon.Constants.StaticConstants.UserDefinedItemFileNameFormat}{(i + 1)}.xml";
                if (File.Exists(progFilePath))
                {
                    if (projData.IsDefinedUserDefinedItem[i] == false)
                    {
                        continue;
                    }
                    try
                    {
                        using (var reader = new StreamReader(progFilePath))
                        {
                            var obj = serializer.Deserialize(reader);
                            if (obj != null && obj is UserDefinedItemModel)
                            {

                                EditAreaModel.UserDefinedItemArray[i] = (obj as UserDefinedItemModel);
                                // ProgramId is forced to the slot's file number, replacing any
                                // value stored in the file, before references are rebuilt.
                                EditAreaModel.UserDefinedItemArray[i].ProgramId = (i + 1);
                                (obj as UserDefinedItemModel).RebuildReferences();
                            }
                        }
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        _log.Error(ex.Message + progFilePath);
                        return XMLOperationResult.SecurityError;
                    }
                    catch (ArgumentNullException ex)
                    {
                        _log.Error(ex.Message + progFilePath);
                        return XMLOperationResult.ArgumentNullError;
                    }
                    catch (ArgumentException ex)
                    {
                        _log.Error(ex.Message + progFilePath);
                        return XMLOperationResult.ArgumentNullError;
                    }
                    catch (DirectoryNotFoundException ex)
                    {
                        _log.Error(ex.Message + progFilePath);
                        return XMLOperationResult.DirectoryNotFoundError;
                    }
                    catch (PathTooLongException ex)
                    {
                        _log.Error(ex.Message + progFilePath);
                        return XMLOperationResult.PathTooLongError;
                    }
                    catch (IOException ex)
                    {
                        _log.Error(ex.Message + progFilePath);
                        return XMLOperationResult.IOError;
                    }
                    catch (SecurityException ex)
                    {
                        _log.Error(ex.Message + progFilePath);
                        return XMLOperationResult.SecurityError;
                    }
                    catch (InvalidOperationException ex)
                    {
                        // XmlSerializer reports malformed XML content as
                        // InvalidOperationException, which is mapped to InvalidDataError here.
                        _log.Error(ex.Message + progFilePath);
                        return XMLOperationResult.InvalidDataError;
                    }

                    continue;
                }
                else
                {
                    if (projData.IsDefinedUserDefinedItem[i] == false)
                        continue;
                    bIsSucceeded = false;
                    break;
                }
            }
            if(bIsSucceeded == true)
                return XMLOperationResult.Success;
            return XMLOperationResult.ParseError;
        }
        /// <summary>
        /// Checks that every user-defined item a program uses has a valid loaded definition.
        /// UserItemId is one-based, so one is subtracted to get the array slot. Example: an
        /// instance with UserItemId 2 needs slot 1 to hold a valid definition; otherwise the format
        /// name followed by 2.xml is added as missing. Only the first failing id is reported before
        /// returning.
        /// </summary>
        private static XMLOperationResult CheckUpUsersDefinedItem(ProgramModel program, SelProgramProject project, ref MissingFileDialogItem missFileCollection)
        {
            if (program == null)
                return XMLOperationResult.ParseError;

            // References are rebuilt before the scan, so IdDictionary reflects the deserialized
            // items.
            program.RebuildReferences();
            var uDefItemIndexList = program.IdDictionary.Values.Where(item => item is UserDefinedItemInstanceModel)
                .Select(item => (item as UserDefinedItemInstanceModel).UserItemId - 1).Distinct();
            if (uDefItemIndexList.Count() == 0)
                return XMLOperationResult.Success;

            foreach (var defIndex in uDefItemIndexList)
            {
                if (defIndex < 0 || defIndex >= RuntimeConstants.GetInstance().UserDefinedItemNum ||
                    EditAreaModel.UserDefinedItemArray == null ||
                    EditAreaModel.UserDefinedItemArray[defIndex] == null ||
                    !EditAreaModel.UserDefinedItemArray[defIndex].IsValidDefinition)
                {
                    MissingFileInfo t = new MissingFileInfo();
                    t.MissingFileName = $"{SelCommon.Constants.StaticConstants.UserDefinedItemFileNameFormat}{(defIndex + 1)}.xml";
                    missFileCollection.MissingFileCollection.Add(t);
                    return XMLOperationResult.ParseError;
                }
            }

            return XMLOperationResult.Success;
        }
        #region private static function

        /// <summary>
        /// Updates the shared ProjectData in place and returns that same object. The program
        /// entries are rebuilt from the program list and the current tabs, replacing whatever was
        /// read from disk.
        /// </summary>
        private static SelProgramProject CreatePrjXMLData()
        {
            ProjectData.AppVersion = GetAppVersion();
            ProjectData.CtrlrType = GetContrlrType();
            ProjectData.ProgDataCollection = GetProgDataCollection();
            UpdateUserDefinedItemUsage(ProjectData);

            return ProjectData;
        }

        /// <summary>
        /// Regenerates the project model, then serializes it to PrjFilePath. The result code from
        /// SerializeXML is passed straight through.
        /// </summary>
        private static XMLOperationResult WritePrjXML()
        {
            ProjectData = CreatePrjXMLData();
            XMLOperationResult result;
            SerializeXML.WriteXML(ProjectData, PrjFilePath, out result);
            return result;
        }

        /// <summary>
        /// On success, every project entry becomes a ProgramData in the program list, and only
        /// entries with a non-negative TabOrder are kept as saved tabs. For example, an entry with
        /// TabOrder -1 is listed but gets no tab. The program list's modified flag is reset
        /// afterwards, so a freshly read project does not count as edited.
        /// </summary>
        private static SelProgramProject ReadPrjXML()
        {
            XMLOperationResult result;
            ProjectData = SerializeXML.ReadXML<SelProgramProject>(PrjFilePath, out result);
            if (ProjectData == null)
                return null;
            if (result != XMLOperationResult.Success)
                return null;

            var cof = new ObservableCollection<ProgramData>();
            _tabItems.Clear();
            foreach (var item in ProjectData.ProgDataCollection)
            {
                var data = new ProgramData(item.PrgNo, item.ItemData, item.IsRead, item.Symbol, false, false);
                cof.Add(data);
                if (item.TabOrder < 0)
                    continue;
                _tabItems.Add(item);
            }

            _progListData.SetData(cof);
            _progListData.ResetModified();

            return ProjectData;
        }

        /// <summary>
        /// Overwrites the target file as UTF-8 without a byte order mark; errors map to result
        /// codes the same way as in the other writers.
        /// </summary>
        private static XMLOperationResult WriteProgXML(ProgramModel prog, string filePath)
        {
            var serializer = ProgramModel.GetProgramModelXMLSerializer();

            try
            {
                using (var sw = new StreamWriter(filePath, false, new UTF8Encoding(false)))
                {
                    serializer.Serialize(sw, prog);
                }
                return XMLOperationResult.Success;
            }
            catch (UnauthorizedAccessException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.SecurityError;
            }
            catch (ArgumentNullException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.ArgumentNullError;
            }
            catch (ArgumentException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.ArgumentNullError;
            }
            catch (DirectoryNotFoundException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.DirectoryNotFoundError;
            }
            catch (PathTooLongException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.PathTooLongError;
            }
            catch (IOException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.IOError;
            }
            catch (SecurityException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.SecurityError;
            }
        }

        /// <summary>
        /// Deserializes one program and checks its subroutine count. More than SubroutineNum
        /// returns SubroutineNumError, with outparams holding the read count and the limit as
        /// strings. Fewer is passed to ResizeSubroutine and logged. Example: with a limit of 10, a
        /// file with 12 subroutines gives outparams 12 and 10, while a file with 8 is resized.
        /// </summary>
        private static XMLOperationResult ReadProgXML(out ProgramModel prog, string progFilePath, out string[] outparams)
        {
            outparams = null;
            var serializer = ProgramModel.GetProgramModelXMLSerializer();

            try
            {
                using (var reader = new StreamReader(progFilePath, new UTF8Encoding(false)))
                {
                    prog = (ProgramModel)serializer.Deserialize(reader);
                    var resCheckUpSubroutines = CheckUpSubroutines(prog);
                    if (resCheckUpSubroutines == XMLOperationResult.InvalidDataError)
                    {
                        outparams = new string[2] { prog.Subroutines.Count().ToString(), RuntimeConstants.GetInstance().SubroutineNum.ToString() };
                        return XMLOperationResult.SubroutineNumError;
                    }
                    else if (prog.Subroutines != null && prog.Subroutines.Count() < RuntimeConstants.GetInstance().SubroutineNum)
                    {
                        int srCountRead = prog.Subroutines.Count();
                        prog.ResizeSubroutine();
                        _log.Info(string.Format("Read subroutine array size is smaller than system default. The size has been increased from {0} to {1}", srCountRead, RuntimeConstants.GetInstance().SubroutineNum));
                    }
                    return XMLOperationResult.Success;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                prog = null;
                _log.Error(ex.Message + progFilePath);
                return XMLOperationResult.SecurityError;
            }
            catch (ArgumentNullException ex)
            {
                prog = null;
                _log.Error(ex.Message + progFilePath);
                return XMLOperationResult.ArgumentNullError;
            }
            catch (ArgumentException ex)
            {
                prog = null;
                _log.Error(ex.Message + progFilePath);
                return XMLOperationResult.ArgumentNullError;
            }
            catch (DirectoryNotFoundException ex)
            {
                prog = null;
                _log.Error(ex.Message + progFilePath);
                return XMLOperationResult.DirectoryNotFoundError;
            }
            catch (PathTooLongException ex)
            {
                prog = null;
                _log.Error(ex.Message + progFilePath);
                return XMLOperationResult.PathTooLongError;
            }
            catch (IOException ex)
            {
                prog = null;
                _log.Error(ex.Message + progFilePath);
                return XMLOperationResult.IOError;
            }
            catch (SecurityException ex)
            {
                prog = null;
                _log.Error(ex.Message + progFilePath);
                return XMLOperationResult.SecurityError;
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer wraps exceptions thrown during deserialization as the inner
                // exception, so an UnknownItemTypeException surfaces here. It becomes
                // UnknownItemError, which ReadPrj treats as skippable rather than fatal.
                if (ex.InnerException is UnknownItemTypeException)
                {
                    prog = null;
                    _log.Error(ex.Message + progFilePath);
                    return XMLOperationResult.UnknownItemError;
                }
                else
                {
                    prog = null;
                    _log.Error(ex.Message + progFilePath);
                    return XMLOperationResult.InvalidDataError;
                }
            }
        }
        /// <summary>
        /// A program with no subroutine array passes; only a count above SubroutineNum is rejected.
        /// </summary>
        private static XMLOperationResult CheckUpSubroutines(ProgramModel progModel)
        {
            if (progModel.Subroutines != null && progModel.Subroutines.Count() > RuntimeConstants.GetInstance().SubroutineNum)
            {
                return XMLOperationResult.InvalidDataError;
            }
            return XMLOperationResult.Success;
        }
        /// <summary>
        /// Copies the program's file under the same name from FormerPrjFolderPath. File.Copy
        /// without overwrite throws IOException when the target already exists, and the name save
        /// avoids this by emptying the folder first.
        /// </summary>
        private static XMLOperationResult CopyProgFile(ItemArrayInfo prog, string filePath)
        {
            try
            {
                File.Copy(
                    Path.Combine(FormerPrjFolderPath, $"{prog.ProgNo}.xml"),
                    filePath);
                return XMLOperationResult.Success;
            }
            catch (UnauthorizedAccessException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.SecurityError;
            }
            catch (ArgumentNullException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.ArgumentNullError;
            }
            catch (ArgumentException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.ArgumentNullError;
            }
            catch (DirectoryNotFoundException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.DirectoryNotFoundError;
            }
            catch (PathTooLongException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.PathTooLongError;
            }
            catch (IOException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.IOError;
            }
            catch (SecurityException ex)
            {
                _log.Error(ex.Message + filePath);
                return XMLOperationResult.SecurityError;
            }
        }

        /// <summary>
        /// prgData takes precedence when both arguments are given, and both null gives null. The
        /// name is always the program number plus .xml inside PrjFolderPath.
        /// </summary>
        private static string GetProgFilePath(ProgData prgData, ItemArrayInfo itemInfo)
        {
            if (prgData != null)
            {
                return Path.Combine(PrjFolderPath, $"{prgData.PrgNo}.xml");
            }
            else if (itemInfo != null)
            {
                return Path.Combine(PrjFolderPath, $"{itemInfo.ProgNo}.xml");
            }
            else
            {
                return null;
            }
        }

        public static string GetAppVersion()
        {
            return MiscUtils.GetAppVersion(false);
        }

        /// <summary>
        /// Gets the controller type number.
        /// </summary>
        /// <returns>Controller type number</returns>
        private static string GetContrlrType()
        {
            return MasterControllerNum;
        }

        /// <summary>
        /// Copies every program list entry into a ProgData, then overlays the tab order, selection
        /// and modified state from the area's current tabs. Returns null as soon as a tab's program
        /// number has no list entry.
        /// </summary>
        private static ObservableCollection<ProgData> GetProgDataCollection()
        {
            var progList = new ObservableCollection<ProgramList.Interface.IProgList>();
            var tabItems = _programAreaData.TabItemsInfo;

            foreach (var item in _progListData.GetData())
            {
                progList.Add(item);
            }

            var convProgList = new ObservableCollection<ProgData>();

            foreach (var plItem in progList)
            {
                ProgData dData = new ProgData();
                dData.PrgNo = plItem.PrgNo;
                dData.ItemData = plItem.ItemData;
                dData.IsRead = plItem.IsRead;
                dData.Symbol = plItem.Symbol;
                dData.IsCreated = plItem.IsCreated;
                convProgList.Add(dData);
            }

            foreach (var tabSource in tabItems)
            {
                
                var conProgList = convProgList.Where(
                    pData => pData.PrgNo.Equals(tabSource.PrgNo));
                if (conProgList.Count() == 0)
                {
                    return null;
                }
                var progData = conProgList.First();
                if (progData == null)
                {
                    return null;
                }
                progData.TabOrder = tabSource.TabOrder;
                progData.IsSelected = tabSource.IsSelected;
                progData.IsModified = GetIsModified(tabSource.PrgNo);
            }

            return convProgList;
        }

        /// <summary>
        /// Returns false when nothing is loaded or no program matches progNo. With duplicate
        /// matches, the first one decides.
        /// </summary>
        private static bool GetIsModified(string progNo)
        {
            if (InternalProgCollection == null || InternalProgCollection.Count == 0)
            {
                _log.Info("Program collection is null.");
                return false;
            }

            var prog = InternalProgCollection.Where(p=>p.ProgNo.Equals(progNo));
            if(prog == null || prog.Count()==0)
            {
                _log.Info($@"Program data not found. ProgNo:{progNo}");
            }
            if(prog.Count()>1)
            {
                _log.Fatal($@"Program data not . ProgNo:{progNo}");
            }

            var progModel = prog.FirstOrDefault();
            if (progModel == null || progModel.ProgModel == null)
            {
                _log.Fatal($@"Program model is null. ProgNo:{progNo}");
                return false;
            }
            return progModel.ProgModel.IsModified;
        }
        #endregion

        /// <summary>
        /// Checks only the path's syntax through Path.GetFullPath; the file does not need to exist.
        /// The message keys are the same ones CreatePrj returns.
        /// </summary>
        public static bool CheckValidFilePath(string filePath, out string errMessage)
        {
            try
            {
                var _ = Path.GetFullPath(filePath);
                errMessage = null;
                return true;
            }
            catch (ArgumentNullException ex)
            {
                _log.Error(ex.Message + filePath);
                errMessage = "ArgumentNullErrMessage";
                return false;
            }
            catch (ArgumentException ex)
            {
                _log.Error(ex.Message + filePath);
                errMessage = "NotSupportedErrMessage";
                return false;
            }
            catch (SecurityException ex)
            {
                _log.Error(ex.Message + filePath);
                errMessage = "SecurityErrMessage";
                return false;
            }
            catch (NotSupportedException ex)
            {
                _log.Error(ex.Message + filePath);
                errMessage = "NotSupportedErrMessage";
                return false;
            }
            catch (PathTooLongException ex)
            {
                _log.Error(ex.Message + filePath);
                errMessage = "PathTooLongErrMessage";
                return false;
            }
        }

        public static void UpdateOpenedProjectName()
        {
            // Publishes the current name, which is null after ClosePrj or a blank SetPrjFilePath.
            _ea.GetEvent<ChangeOpenedProjectEvent>().Publish(ProjectName);
        }


        /// <summary>
        /// Derives the other paths from the project file path. Example: C:\Work\Alpha\Project.xml
        /// gives folder C:\Work\Alpha, save path C:\Work and project name Alpha. Blank input clears
        /// the name, folder and file path but leaves PrjSavePath unchanged.
        /// </summary>
        public static void SetPrjFilePath(string prjFilePath)
        {
            if (string.IsNullOrWhiteSpace(prjFilePath))
            {
                ProjectName = null;
                PrjFolderPath = null;
                PrjFilePath = null;
                return;
            }
            PrjFilePath = prjFilePath;
            PrjFolderPath = Path.GetDirectoryName(PrjFilePath);
            PrjSavePath = Path.GetDirectoryName(PrjFolderPath);
            ProjectName = Path.GetFileName(PrjFolderPath);
        }
        #endregion
    }
}
