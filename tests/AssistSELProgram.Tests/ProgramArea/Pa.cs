using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using EditArea.Constants;
using EditArea.Models;
using Fenrorex.Sel.Property;
using Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
using ProgramArea.Models;
using SelCommon.Models;

namespace AssistSELProgram.Tests.ProgramArea
{
    // What the start and the program area's view model set up before the project files are used.
    internal static class Pa
    {
        /// <summary>
        /// The static constructor runs once, before any Pa member is used. It fixes RSEL for every
        /// test that uses Pa, before any edit area model is built.
        /// </summary>
        static Pa()
        {
            StartupData.MasterControllerNum = "17";   // RSEL
            DataManager.ParameterData.DataManagementInstance.InitializeMagangementData(TypeController.RSEL);
            RuntimeConstants.SetInstance(2, 1, 20, 25);
        }

        /// <summary>The program area's data joined to FileIO and the program list (ProgramAreaViewModel's constructor), a fresh project folder.</summary>
        internal static ProgramAreaData Area(out string projectFile)
        {
            var area = new ProgramAreaData();
            var ea = new Prism.Events.EventAggregator();
            // Neither instance is kept: both are built only to join FileIO and the program list to
            // area through ea.
            new FileIO(ea, area);
            new ProgramList.ViewModels.ProgramListViewModel(ea, area.ProgramListData);
            // A fresh GUID folder per call keeps projects from sharing files. The folder is not
            // deleted.
            var dir = Path.Combine(Path.GetTempPath(), "pa" + Guid.NewGuid().ToString("N"), "Project1");
            Directory.CreateDirectory(dir);
            projectFile = Path.Combine(dir, FileIO.ProjectFileName);
            return area;
        }

        /// <summary>New project as ProgramAreaViewModel.NewCreate does it, with program 1 open in a tab.</summary>
        internal static ItemArrayInfo NewProject(ProgramAreaData area, string projectFile)
        {
            FileIO.SetPrjFilePath(projectFile);
            // CreatePrj returns null on success; any other value is its error.
            if (FileIO.CreatePrj() != null) throw new InvalidOperationException("CreatePrj");
            var item = area.OpenEditArea("Prg1");
            // The model is not kept. It is built for what its constructor does.
            new EditAreaModel(item.ProgModel, 1);   // the tab's edit area (it also fills the user function slots)
            FileIO.InternalProgCollection.Add(item);
            // Marks Prg1 as open in the list, as opening its tab does.
            area.ProgramListData.ChangeIsRead("Prg1", true);
            return item;
        }

        /// <summary>Program 1 with one complete TIMW, as the edit area holds it; returns the TIMW.</summary>
        internal static ItemModelBase Program(out ProgramModel program) => Program(out program, out _);

        internal static ItemModelBase Program(out ProgramModel program, out EditAreaModel ea)
        {
            // This must run before new EditAreaModel, which fills the slots again.
            EditAreaModel.ClearUserItems();   // fresh user function slots (an earlier test's definition stays in the static array)
            ea = new EditAreaModel(null, 1, false);
            // The order is nest levels, grid coordinates, then nodes and connectors. The drop
            // below needs the connector collection.
            ea.Program.UpdateNestLevelInfo(ea.Program.ProgramBlock.branch[0], 0, 0);
            ea.Program.UpdateGridCoordinate();
            ea.BuildNodeCollectionFromModel();
            ea.BuildConnectorCollectionFromModel();
            // The drop goes into the connector that leads to the EDPD item and returns the new
            // item's id.
            var timw = ea.Program.IdDictionary[ea.ExecuteDropFromToolbox("TIMW", ea.ConnectorCollection.First(k => k.toItem.ItemType == "EDPD"))];
            // Direct value 2. ControllerTests changes it to 3 to force a compare difference.
            timw.ItemInstance.SetPropertyData(new Collection<PropertyData> { new PropertyData("TypeInputData", "0"), new PropertyData("DirectValue", "2") });
            timw.IsItemPropertyCompleted = true;
            program = (ProgramModel)ea.Program;
            return timw;
        }

        /// <summary>User function 1 holding one TIMW, as the user-definition screen leaves it in EditAreaModel.UserDefinedItemArray.</summary>
        internal static UserDefinedItemModel UserItem(string name)
        {
            // Always slot 0, user function 1. A second call in one test reuses that slot.
            var item = EditAreaModel.UserDefinedItemArray[0];
            var ud = new UserDefinedItemEditAreaModel(item, 1);
            ud.Program.UpdateNestLevelInfo(ud.Program.ProgramBlock.branch[0], 0, 0);
            ud.Program.UpdateGridCoordinate();
            ud.BuildNodeCollectionFromModel();
            ud.BuildConnectorCollectionFromModel();
            ud.ExecuteDropFromToolbox("TIMW", ud.ConnectorCollection.Last());
            item.UserItemName = name;
            // The tests compare read-back definitions against this item's DefinitionID after this
            // call.
            item.RenewGuid();
            // Marked modified; the file tests expect UserFunction1.xml to exist after SavePrj.
            item.IsModified = true;
            return item;
        }

        /// <summary>The program area's view model for its file methods, which use none of its state. Its constructor is left out: it also
        /// starts a run monitor thread that would outlive the test.</summary>
        internal static global::ProgramArea.ViewModels.ProgramAreaViewModel ViewModel()
        {
            // No constructor runs and every field keeps its default, so a method touching other
            // state fails.
            var vm = RuntimeHelpers.GetUninitializedObject(typeof(global::ProgramArea.ViewModels.ProgramAreaViewModel));
            // The file methods log through the base view model's _log, which must be set.
            typeof(Common.BaseViewModel).GetField("_log", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, Common.Logger.GetLogger());
            return (global::ProgramArea.ViewModels.ProgramAreaViewModel)vm;
        }

        /// <summary>A private method of the view model, where the command's dialogs (WPF) end and the file work begins.</summary>
        internal static object Call(object vm, string method, params object[] args) =>
            vm.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, args);

        /// <summary>
        /// The file is not deleted afterwards.
        /// </summary>
        internal static string TempFile(string extension) => Path.Combine(Path.GetTempPath(), "pa" + Guid.NewGuid().ToString("N") + extension);

        internal static bool Open(string projectFile, out MissingFileDialogItem missing)
        {
            // ReadPrj takes these by ref; null means nothing has been reported yet.
            string unknown = null, illegal = null;
            return FileIO.ReadPrj(projectFile, out missing, ref unknown, ref illegal, out _, out _, out _);
        }
    }
}
