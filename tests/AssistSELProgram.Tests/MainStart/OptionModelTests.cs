/*
 * Round-trips OptionModel's static settings through an XML file in a temporary folder that Dispose
 * deletes. Loading a missing file is expected to reset the options to their defaults, with the
 * start screen shown and ShowAll selected. Writing into a folder that doesn't exist returns
 * DirectoryNotFoundError.
 */
using System;
using System.IO;
using Common.FileIO;
using SelCommon.Models;
using Xunit;

namespace AssistSELProgram.Tests.MainStart
{
    public class OptionModelTests : IDisposable
    {
        readonly string dir = Directory.CreateTempSubdirectory("options").FullName;

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void SavedOptionsAreReadBack()
        {
            var file = Path.Combine(dir, "option-config.xml");
            OptionModel.ProjectFolderPathString = dir;
            OptionModel.TestRunTabOption = OptionModel.RunStateOptionStatus.AllowPartial;
            OptionModel.ShowStartScreen = false;
            Assert.Equal(XMLOperationResult.Success, OptionModel.WriteXMLFile(file));

            // The missing file is loaded first, so the later assertions prove the values come from
            // the saved file and not from what the test set in memory.
            OptionModel.loadXMLfile(Path.Combine(dir, "missing.xml"));
            Assert.True(OptionModel.ShowStartScreen);
            Assert.Equal(OptionModel.RunStateOptionStatus.ShowAll, OptionModel.TestRunTabOption);

            OptionModel.loadXMLfile(file);
            Assert.Equal(dir, OptionModel.ProjectFolderPathString);
            Assert.Equal(OptionModel.RunStateOptionStatus.AllowPartial, OptionModel.TestRunTabOption);
            Assert.False(OptionModel.ShowStartScreen);
        }

        [Fact]
        public void WritingIntoAMissingFolderReportsIt()
        {
            Assert.Equal(XMLOperationResult.DirectoryNotFoundError, OptionModel.WriteXMLFile(Path.Combine(dir, "no", "option-config.xml")));
        }
    }
}
