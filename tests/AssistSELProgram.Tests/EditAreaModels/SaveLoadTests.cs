/*
 * Round-trips the sample program through the diagram XML serializer and a separate break-point
 * file in a temporary directory. It then opens the loaded program in a new EditAreaModel and
 * compares items, explanations, break points, subroutine parents and generated steps with the
 * original.
 */
using System.IO;
using System.Linq;
using EditArea.Models;
using Xunit;

namespace AssistSELProgram.Tests.EditAreaModels
{
    public class SaveLoadTests
    {
        [Fact]
        public void Save_program_to_xml_and_load_it_with_references_rebuilt()
        {
            var (ea, it) = StepDataTests.Program();
            it["TIMW 2"].Explanation = "wait";
            var prog = ea.ThisProgram;
            prog.BreakPoints.Add(new RoutineAndItem(0, it["TIMW 2"].Id, it["TIMW 2"].ItemGUID));
            var dir = Directory.CreateTempSubdirectory().FullName;
            // FileIO (008): Prg<n>.xml through the program serializer, <n>bp.xml beside it
            using (var w = File.CreateText(Path.Combine(dir, "Prg1.xml"))) DiagramModelBase.GetDiagramModelBaseXMLSerializer().Serialize(w, prog);
            prog.SaveBreakPoints(Path.Combine(dir, "1bp.xml"));

            ProgramModel loaded;
            using (var r = File.OpenText(Path.Combine(dir, "Prg1.xml"))) loaded = (ProgramModel)DiagramModelBase.GetDiagramModelBaseXMLSerializer().Deserialize(r);
            var ea2 = new EditAreaModel(loaded, 1, true);
            // Break points are loaded from their own file once the model exists. The entry was
            // saved with the item's GUID, which is how it finds TIMW 2 again after the ids change.
            loaded.LoadBreakPoints(Path.Combine(dir, "1bp.xml"));
            Ed.Join(ea2);

            Assert.Equal(Ed.Main(ea), Ed.Main(ea2));
            Assert.Equal(prog.IdDictionary.Count, loaded.IdDictionary.Count);
            var timw2 = loaded.IdDictionary.Values.Single(i => i.ItemGUID == it["TIMW 2"].ItemGUID);   // ids are given anew
            Assert.Equal("wait", timw2.Explanation);
            Assert.True(timw2.IsBreakPointSet);
            Assert.Same(loaded, loaded.Subroutines[2].parent);
            Assert.Equal(ea.GenerateStepData().Select(s => s.Command + s.Operand1), ea2.GenerateStepData().Select(s => s.Command + s.Operand1));
            // The step numbers of the break points must come out the same for both programs.
            Assert.Equal(prog.GetBreakPointStepNumbers(), loaded.GetBreakPointStepNumbers());
            Directory.Delete(dir, true);
        }
    }
}
