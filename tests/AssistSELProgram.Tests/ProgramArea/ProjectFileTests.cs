using System.IO;
using System.Linq;
using EditArea.Models;
using ProgramArea.Models;
using Xunit;

namespace AssistSELProgram.Tests.ProgramArea
{
    // The project files (Project.xml, Prg<n>.xml, breakpoints, user functions) through FileIO as the program area's commands use it.
    [Collection("NamedPipeClient")]   // FileIO keeps the open project in statics, as RunMonitorTests use it
    public class ProjectFileTests
    {
        [Fact]
        public void NewProjectIsSavedOpenedSavedAsAndClosed()
        {
            var area = Pa.Area(out var projectFile);
            var prog = Pa.NewProject(area, projectFile).ProgModel;
            // Marked modified so SavePrj writes Prg1.xml.
            prog.IsModified = true;
            // One break point, so Prg1bp.xml is written beside the program file.
            prog.BreakPoints.BP.Add(new RoutineAndItem(0, 1));
            var userItem = Pa.UserItem("Wait2");   // user function 1

            Assert.True(FileIO.SavePrj(out _));
            var dir = Path.GetDirectoryName(projectFile);
            Assert.True(File.Exists(Path.Combine(dir, "Prg1.xml")) && File.Exists(Path.Combine(dir, "Prg1bp.xml")));
            FileIO.ClosePrj();
            Assert.Null(FileIO.ProjectName);

            Assert.True(Pa.Open(projectFile, out var missing));
            Assert.Empty(missing.MissingFileCollection);
            var opened = FileIO.InternalProgCollection.Single();
            Assert.Equal(("Prg1", 1), (opened.ProgNo, opened.ProgModel.ProgramId));
            Assert.Single(opened.ProgModel.BreakPoints.BP);
            // The saved user function is read back into slot 0 with its name and DefinitionID.
            Assert.Equal(("Wait2", userItem.DefinitionID), (EditAreaModel.UserDefinedItemArray[0].UserItemName, EditAreaModel.UserDefinedItemArray[0].DefinitionID));

            // save as: the former folder's unchanged program is copied into the new one
            FileIO.IsNameSave = true;
            // The former folder must be taken before SetPrjFilePath moves PrjFolderPath. SaveAsPrj
            // copies unchanged programs from it.
            FileIO.FormerPrjFolderPath = FileIO.PrjFolderPath;
            var copy = Path.Combine(Path.GetDirectoryName(dir), "Project2", FileIO.ProjectFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            FileIO.SetPrjFilePath(copy);
            Assert.True(FileIO.SaveAsPrj(out _));
            // These statics would otherwise change the next save.
            FileIO.IsNameSave = false;
            Assert.Equal("Project2", FileIO.ProjectName);
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(copy), "Prg1.xml")));
            FileIO.ClosePrj();
            Assert.True(Pa.Open(copy, out _));   // with the break points of the unchanged program
            Assert.Single(FileIO.InternalProgCollection.Single().ProgModel.BreakPoints.BP);
            FileIO.ClosePrj();
        }

        [Fact]
        public void RemoveAllBreakPointsGoesOnForAProgramThatNeverRan()
        {
            var vm = Pa.ViewModel();
            Pa.Program(out var prog);
            var bpFile = Pa.TempFile("bp.xml");
            // bpFile does not exist yet. Its existence at the end shows that the command saved.
            prog.LoadBreakPoints(bpFile);   // the program's break point file, as opening the project sets it
            vm.ActiveProgramModel = prog;

            // No controller is connected, so the program is not in run mode.
            vm.ExecuteRemoveAllBreakPointCommand();

            Assert.True(File.Exists(bpFile));   // not refused as in run mode: the break points left are saved
        }

        [Fact]
        public void MissingProgramFileIsReported()
        {
            var area = Pa.Area(out var projectFile);
            Pa.NewProject(area, projectFile).ProgModel.IsModified = true;
            Assert.True(FileIO.SavePrj(out _));
            FileIO.ClosePrj();
            var progFile = Path.Combine(Path.GetDirectoryName(projectFile), "Prg1.xml");
            // The file is deleted after the close, so only the open notices it.
            File.Delete(progFile);

            // The open still succeeds. The file is reported and no program is loaded.
            Assert.True(Pa.Open(projectFile, out var missing));

            Assert.Equal(progFile, missing.MissingFileCollection.Single().MissingFileName);
            Assert.Empty(FileIO.InternalProgCollection);
            FileIO.ClosePrj();
        }

        [Fact]
        public void DamagedUserFunctionFileFailsTheOpen()
        {
            var area = Pa.Area(out var projectFile);
            Pa.NewProject(area, projectFile).ProgModel.IsModified = true;
            Pa.UserItem("Wait2");   // user function 1
            Assert.True(FileIO.SavePrj(out _));
            FileIO.ClosePrj();
            // Built with a backslash, the way ReadPrj builds this path.
            var udefFile = $"{Path.GetDirectoryName(projectFile)}\\UserFunction1.xml";   // the path ReadPrj reads
            Assert.True(File.Exists(udefFile));
            File.WriteAllText(udefFile, "<UserDefinedItemModel");

            // Unlike a deleted program file, a damaged user function file fails the whole open.
            Assert.False(Pa.Open(projectFile, out _));
            FileIO.ClosePrj();
        }
    }
}
