/*
 * Round-trips the program area's exchange files: a program export with its user definition,
 * expansion of imported instances, SEL text saves of one or all programs, and user definition XML.
 * Each test builds a view model and a program, writes to a temporary file, reads it back and
 * asserts on the result. Object arrays passed with a method name carry out-parameter results, so
 * their null slots are read after the call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Common.FileIO;
using EditArea.Models;
using Fenrorex.Sel.SelFunctionBlock;
using ProgramArea.ViewModels;
using SelCommon;
using SelCommon.Constants;
using SelCommon.Models;
using Xunit;

namespace AssistSELProgram.Tests.ProgramArea
{
    // The program area's exchange files, through the view model's file methods that its export/import and SEL save commands
    // call once the file dialog (WPF) has given the path.
    [Collection("NamedPipeClient")]   // EditAreaModel.UserDefinedItemArray and FileIO are static, as the other program area tests use them
    public class ExchangeTests
    {
        [Fact]
        public void ProgramExportedToSapaIsReadBackWithTheUserDefinitionItUses()
        {
            var vm = Pa.ViewModel();
            Pa.Program(out var prog, out var ea);
            var udef = Pa.UserItem("Wait2");
            // Drops one instance of the user definition on the connector leading into the EDPD
            // item.
            ea.ExecuteDropFromToolbox("UDEF0", ea.ConnectorCollection.First(k => k.toItem.ItemType == "EDPD"));
            var file = Pa.TempFile(StaticConstants.ProgramExportFileExtention);

            // The empty list passed last is only supplied and not inspected.
            Assert.True((bool)Pa.Call(vm, "WriteProgramExport", file, prog, new[] { udef }, null, new List<string>()));
            var read = new object[] { file, null, null };
            Assert.Equal(XMLOperationResult.Succeeded, Pa.Call(vm, "ReadProgramExport", read));

            var readProg = (ProgramModel)read[1];
            // The read program keeps number 1 and the same item count as the written one.
            Assert.Equal((1, prog.IdDictionary.Count), (readProg.ProgramId, readProg.IdDictionary.Count));
            Assert.Single(readProg.IdDictionary.Values.OfType<UserDefinedItemInstanceModel>());
            var readUdef = ((Collection<UserDefinedItemModel>)read[2]).Single();
            // The definition comes back in read[2] with its name and DefinitionID intact.
            Assert.Equal(("Wait2", udef.DefinitionID), (readUdef.UserItemName, readUdef.DefinitionID));
        }

        // Import with no free user function slot: each instance of the read definition is expanded into its items.
        [Fact]
        public void ImportedInstancesAreExpandedWhenNoSlotIsFree()
        {
            var vm = Pa.ViewModel();
            Pa.Program(out var prog, out var ea);
            var udef = Pa.UserItem("Wait2");
            udef.IsModified = false;   // saved, so the export keeps the instances' GUID
            ea.ExecuteDropFromToolbox("UDEF0", ea.ConnectorCollection.First(k => k.toItem.ItemType == "EDPD"));
            // A second drop gives two instances of the same definition to expand.
            ea.ExecuteDropFromToolbox("UDEF0", ea.ConnectorCollection.First(k => k.toItem.ItemType == "EDPD"));
            var file = Pa.TempFile(StaticConstants.ProgramExportFileExtention);
            Pa.Call(vm, "WriteProgramExport", file, prog, new[] { udef }, null, new List<string>());
            var read = new object[] { file, null, null };
            Pa.Call(vm, "ReadProgramExport", read);
            var readProg = (ProgramModel)read[1];
            // Undo registration and references are set up on the freshly read program before the
            // expansion edits it.
            readProg.RegisterBranchForUndo();
            readProg.RebuildReferences();

            // Empty lists are passed, so no user function slot is free and each instance must be
            // expanded in place.
            Pa.Call(vm, "ExpandAndRead", null, readProg, ((Collection<UserDefinedItemModel>)read[2]).Single(), new List<int>(), new List<string>());

            Assert.DoesNotContain(readProg.IdDictionary.Values, item => item is UserDefinedItemInstanceModel);
            var timws = readProg.ProgramBlock.ContainingItems.Where(item => item.ItemType == "TIMW").ToList();
            // Distinct counts item references, so the same TIMW item listed twice cannot inflate
            // the count.
            Assert.Equal(3, timws.Distinct().Count());
        }

        [Fact]
        public void ProgramsSavedAsSelTextHaveTheHeaderTheirStepsAndTheEnd()
        {
            var vm = Pa.ViewModel();
            Pa.Program(out var prog);
            var convert = new object[] { prog, prog.GenerateStepData(), null };
            // The converted SEL lines are collected in convert[2] and passed on to SaveProgram.
            Assert.True((bool)Pa.Call(vm, "ConvertStepDataToProgram", convert));
            var file = Pa.TempFile(StartupData.SingleFileExtention);

            Assert.True((bool)Pa.Call(vm, "SaveProgram", 1, convert[2], file, null, null, new List<string>()));

            var lines = File.ReadAllLines(file, EncoderUtils.GetEncoding());
            // The header fixes the first lines: DSF, then CTL with the RSEL header value, and the
            // comment at index 7.
            Assert.StartsWith(";DSF=", lines[0]);
            Assert.Equal(";CTL=" + StaticConstants.RSELHeaderCtl, lines[1]);
            Assert.StartsWith(";CMNT=", lines[7]);
            // Program 1 is written as number 01 on its own line right after the header.
            Assert.Equal("Prog = 01,00000001", lines[8]);   // RSEL only
            Assert.Contains(lines, l => l.Contains(",TIMW,"));
            // The file ends with ;FEND after the steps, which contain a TIMW command.
            Assert.Equal(";FEND", lines.Last());
            Assert.Equal(".rspg", Path.GetExtension(file));

            // save all (.rspa): each program's number line and steps under one header; for one program the same text
            var all = new object[] { new SortedDictionary<ProgramModel, Collection<StepData>>(new ProgramModelNumberComparer()) { { prog, (Collection<StepData>)convert[1] } }, null };
            Assert.True((bool)Pa.Call(vm, "ConvertAllStepDataToProgram", all));
            Assert.Equal(lines.Skip(1), ((Collection<string>)all[1]).Skip(1));   // after the date line
        }

        [Fact]
        public void UserDefinitionExportedToXmlIsImportedBack()
        {
            var vm = Pa.ViewModel();
            Pa.Program(out _);
            var udef = Pa.UserItem("Wait2");
            var file = Pa.TempFile(".xml");

            Assert.Equal(XMLOperationResult.Succeeded, Pa.Call(vm, "WriteUdef", udef, file));
            var read = new object[] { null, file };
            Assert.Equal(XMLOperationResult.Succeeded, Pa.Call(vm, "ReadUdef", read));

            var readUdef = (UserDefinedItemModel)read[0];
            Assert.Equal(("Wait2", udef.DefinitionID), (readUdef.UserItemName, readUdef.DefinitionID));
            Assert.Contains(readUdef.ProgramBlock.ContainingItems, i => i.ItemType == "TIMW");
        }

        [Fact]
        public void DamagedUserDefinitionFileIsNotImported()
        {
            var file = Pa.TempFile(".xml");
            // Truncated XML that cannot be parsed.
            File.WriteAllText(file, "<UserDefinedItemModel");

            // A damaged file is reported as CorruptedFile rather than throwing.
            Assert.Equal(XMLOperationResult.CorruptedFile, Pa.Call(Pa.ViewModel(), "ReadUdef", new object[] { null, file }));
        }
    }
}
