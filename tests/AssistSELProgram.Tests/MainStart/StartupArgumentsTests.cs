/*
 * Checks how the command line fills the static StartupData, and how the controller number selects
 * the toolbox categories. Both tests change process-wide statics, so they save them first and
 * restore them in finally. The StartupData collection keeps them from running at the same time as
 * other tests that use those statics.
 */
using System.Linq;
using SelCommon.FENROREXCategoriesAndItems;
using SelCommon.Models;
using SelCommon.Startup;
using Xunit;

namespace AssistSELProgram.Tests.MainStart
{
    [Collection("StartupData")]
    public class StartupArgumentsTests
    {
        [Fact]
        public void CommandLineFillsStartupData()
        {
            string pipe = StartupData.PipeName, controller = StartupData.MasterControllerNum, language = StartupData.LanguageType;
            try
            {
                Assert.True(StartupArguments.Apply(new[] { "SELProgram2", "16", "ja", "1" }));
                Assert.Equal("SELProgram2", StartupData.PipeName);
                Assert.True(StartupData.IsIAMOTION());
                Assert.Equal("ja", StartupData.LanguageType);
                Assert.True(StartupData.IsSafetyCircuit);

                // Controller 13 is refused: Apply returns false and MasterControllerNum keeps the
                // 16 from the previous call.
                Assert.False(StartupArguments.Apply(new[] { "SELProgram2", "13" }));
                Assert.Equal("16", StartupData.MasterControllerNum);
                Assert.True(StartupArguments.Apply(new[] { "SELProgram2", "16" }));
                // Only the fourth argument sets IsSafetyCircuit; the call without it leaves the
                // value false.
                Assert.False(StartupData.IsSafetyCircuit);      // omitted: no safety circuit, Run stays disabled
            }
            finally
            {
                StartupData.PipeName = pipe;
                StartupData.MasterControllerNum = controller;
                StartupData.LanguageType = language;
            }
        }

        [Fact]
        public void ToolboxCategoriesOfTheControllerLeaveOutUnimplementedItems()
        {
            string controller = StartupData.MasterControllerNum;
            StartupData.MasterControllerNum = "17";
            try
            {
                // Flattens the item names of every category for controller 17; MOVP must be among
                // them and none of the four names listed next.
                var items = FENROREXItemCategories.GetCategories.SelectMany(category => category.ItemNameList).ToList();
                Assert.Contains("MOVP", items);
                Assert.Empty(items.Intersect(new[] { "MATH", "SETP", "MPLT", "PTCH" }));
            }
            finally
            {
                StartupData.MasterControllerNum = controller;
            }
        }
    }
}
