using System.Linq;
using EditArea.Constants;
using EditArea.Models;
using Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
using SelCommon.Models;

namespace AssistSELProgram.Tests.EditAreaModels
{
    // Starts a program's edit area as the start and the edit area's view model do, and finds its connectors.
    internal static class Ed
    {
        /// <summary>
        /// Runs once, before Ed is first used. The data management and RuntimeConstants set here
        /// are shared by every edit area test.
        /// </summary>
        static Ed()
        {
            StartupData.MasterControllerNum = "17";   // RSEL
            DataManager.ParameterData.DataManagementInstance.InitializeMagangementData(TypeController.RSEL);
            RuntimeConstants.SetInstance(2, 1, 20, 25);   // shallow limits, as the ProgramArea and PropertyWindow tests set them
        }

        internal static EditAreaModel Program(int id = 1)
        {
            var model = new EditAreaModel(null, id, false);
            Join(model);
            return model;
        }

        // what BaseEditAreaViewModel.InitializeCommon does with a model
        internal static void Join(BaseEditAreaModel model)
        {
            model.Program.UpdateNestLevelInfo(model.Program.ProgramBlock.branch[0], 0, 0);
            model.Program.UpdateGridCoordinate();
            model.BuildNodeCollectionFromModel();
            model.BuildConnectorCollectionFromModel();
            model.AddHandlers();
            // History is cleared last, so the setup is never an undo step and a test's first Undo
            // reverts its own first Edit.
            model.Program._UndoManager.ClearHistory();
        }

        // the connector into the item of the given type (the n-th one), as the view hands it to a drop
        internal static ConnectorModel Into(BaseEditAreaModel model, string itemType, int n = 0) =>
            model.ConnectorCollection.Where(c => c.toItem.ItemType == itemType).ElementAt(n);

        /// <summary>
        /// Throws KeyNotFoundException for an id whose item was deleted.
        /// </summary>
        internal static ItemModelBase Item(BaseEditAreaModel model, int id) => model.Program.IdDictionary[id];

        // one user edit: the transaction the view model opens (committed by its dispatcher post)
        internal static int Edit(BaseEditAreaModel model, System.Func<int> edit)
        {
            var t = model.Program._UndoManager.StartTransaction("EditAreaViewModel", "test");
            // Everything the lambda does is one transaction, so one Undo reverts all of it. Its
            // int result is handed back, in most tests the new item's id.
            var result = edit();
            t.Commit();
            return result;
        }

        // what the property window does after its dialog: "Id=value ..." (numbers as double) into the item's command, then completed
        internal static void Fill(ItemModelBase item, string values)
        {
            // Values that parse as double become numbers and the rest stay strings:
            // "DirectValue=1.5" gives 1.5, "Formula1=1+2" gives "1+2". A value cannot hold a
            // space, and text after a second '=' is lost.
            item.ItemInstance.SetPropertyData(new System.Collections.ObjectModel.Collection<Fenrorex.Sel.Property.PropertyData>(
                values.Split(' ').Select(p => p.Split('=')).Select(a => new Fenrorex.Sel.Property.PropertyData(a[0], double.TryParse(a[1], out var d) ? d : (object)a[1])).ToList()));
            item.IsItemPropertyCompleted = true;
        }

        // the main sequence as item types
        internal static string Main(BaseEditAreaModel model) =>
            string.Join(" ", model.Program.ProgramBlock.branch[0].Skip(1).Take(model.Program.ProgramBlock.branch[0].Count - 2).Select(i => i is BlockItemModel b ? b.blockStartItem.ItemType : i.ItemType));
    }
}
