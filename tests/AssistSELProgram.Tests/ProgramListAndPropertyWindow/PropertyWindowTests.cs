/*
 * These tests drive a real edit-area model and a property window view model that share one event
 * aggregator. Each test drops toolbox items into the program diagram, optionally fills their
 * values, and publishes ShowPropertyWindowEvent so the view model builds its grid rows from the
 * selected item. Edits go through the view model's EndEdit, which either commits the value to the
 * item and re-evaluates which rows are editable, or refuses it and records an error row. Undo and
 * redo go through the program's undo manager, and the grid must follow the item's restored values.
 * The constructor has to set the controller type, management data and runtime constants before it
 * creates the model.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EditArea.Constants;
using EditArea.Models;
using EventAggregator;
using Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
using Fenrorex.Sel.Property;
using Prism.Events;
using PropertyWindow.Models;
using PropertyWindow.ViewModels;
using SelCommon.Enums;
using SelCommon.Models;
using Xunit;

namespace AssistSELProgram.Tests.ProgramListAndPropertyWindow
{
    public class PropertyWindowTests
    {
        private readonly IEventAggregator _ea = new Prism.Events.EventAggregator();
        private readonly EditAreaModel _model;
        private readonly PropertyWindowViewModel _vm;

        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test starts from a
        /// fresh model, view model and aggregator. The static controller and runtime settings are
        /// set again each time, before anything reads them.
        /// </summary>
        public PropertyWindowTests()
        {
            StartupData.MasterControllerNum = "17";   // RSEL
            DataManager.ParameterData.DataManagementInstance.InitializeMagangementData(TypeController.RSEL);
            RuntimeConstants.SetInstance(2, 1, 20, 25);
            // The model is wired by Join before use, so its node and connector collections exist
            // when Drop searches them.
            _model = Join(new EditAreaModel(null, 1, false));
            _vm = new PropertyWindowViewModel(EditType.Program, new PropertyWindowItem(), _ea);
        }

        // what the edit area's view model does with a model before editing
        private static T Join<T>(T model) where T : BaseEditAreaModel
        {
            // Nest levels are computed from the program block's first branch, starting at level 0
            // and position 0. Then come the grid coordinates, and only after those the node and
            // connector collections are built. Drop depends on ConnectorCollection, so that
            // collection must be filled before any drop.
            model.Program.UpdateNestLevelInfo(model.Program.ProgramBlock.branch[0], 0, 0);
            model.Program.UpdateGridCoordinate();
            model.BuildNodeCollectionFromModel();
            model.BuildConnectorCollectionFromModel();
            model.AddHandlers();
            return model;
        }

        /// <summary>
        /// Drop uses the first connector whose target item type matches `into`, such as "EDPD" for
        /// the main routine or "EDSL" for a selection. First throws if no such connector exists.
        /// The id it returns is the key into the program's IdDictionary.
        /// </summary>
        private static int Drop(BaseEditAreaModel model, string itemType, string into) =>
            model.ExecuteDropFromToolbox(itemType, model.ConnectorCollection.First(c => c.toItem.ItemType == into));

        // drops an item as the edit area does, fills some values, and selects it (the edit area's ShowPropertyWindow)
        private ItemModelBase Select(string itemType, string values = null, string into = "EDPD")
        {
            var id = Drop(_model, itemType, into);
            var item = _model.Program.IdDictionary[id];
            // The values are single-space-separated "Id=value" pairs, and every value stays a
            // string. Unlike Pd.Data, "True" and "False" are not turned into booleans here.
            if (values != null)
                item.ItemInstance.SetPropertyData(new Collection<PropertyData>(values.Split(' ').Select(p => p.Split('='))
                    .Select(a => new PropertyData(a[0], a[1])).ToList()));
            // The drop and the seeded values are cleared from the undo history, so the first Undo
            // in a test reverts only the grid edit.
            _model.Program._UndoManager.ClearHistory();
            // The payload carries both the item and its model, together with the undo manager that
            // the view model records edits into.
            _ea.GetEvent<ShowPropertyWindowEvent>().Publish(new ShowPropertyWindowValue(new List<object> { item, _model }, _model.Program._UndoManager));
            return item;
        }

        /// <summary>
        /// Single throws when the row is missing from the grid or appears more than once, so a
        /// disabled property surfaces as an exception.
        /// </summary>
        private ExpansionPropertyDataFormat Row(string id) => _vm.PropertyDataList.Single(p => p.PropertyIdentifier == id);

        /// <summary>
        /// This reads the value stored on the item itself, separately from the grid row, so a test
        /// can tell committed values from displayed ones.
        /// </summary>
        private static object Value(ItemModelBase item, string id) => item.ItemInstance.GetPropertyData().Single(p => p.PropertyIdentifier == id).PropertyValue;

        [Fact]
        public void Selecting_an_item_fills_the_grid_with_its_enabled_properties_and_link_states()
        {
            Select("MOVP");
            // The order matters: the row indexes used by ErrorItemIndex follow this list, so
            // TypeSettingVel is row 1.
            Assert.Equal(new[] { "NoPosition", "TypeSettingVel", "VelocityData", "ProportionVlmx", "TypeSettingAccDcl", "AccelerationData", "DecelerationData" },
                _vm.PropertyDataList.Select(p => p.PropertyIdentifier));
            Assert.False(Row("VelocityData").IsEdit);          // linked to TypeSettingVel == 0, which is 2
            Assert.False(Row("AccelerationData").IsEdit);      // linked to TypeSettingAccDcl == 0, which is 1
            Assert.True(Row("NoPosition").IsEdit);
        }

        [Fact]
        public void An_edit_applies_the_link_rules_and_is_committed_to_the_item()
        {
            var item = Select("MOVP", "NoPosition=1 VelocityData=100");
            // EndEdit takes the row and the new text and returns false if the item refuses the
            // value. ErrorMessage is shown only when the assertion fails.
            Assert.True(_vm.EndEdit(new object[] { Row("TypeSettingVel"), "0" }), _vm.ErrorMessage);
            Assert.True(Row("VelocityData").IsEdit);
            Assert.False(Row("ProportionVlmx").IsEdit);
            Assert.Equal("0", Value(item, "TypeSettingVel"));
            // A value of -1 means that no row is marked as an error.
            Assert.Equal(-1, _vm.ErrorItemIndex);
        }

        [Fact]
        public void A_value_the_item_refuses_is_not_committed_and_marks_the_row()
        {
            var item = Select("MOVP", "NoPosition=1");
            Assert.False(_vm.EndEdit(new object[] { Row("TypeSettingVel"), "7" }));   // 3 choices
            // Index 1 is the TypeSettingVel row in the grid order asserted in the first test.
            Assert.Equal(1, _vm.ErrorItemIndex);
            // HasError is a static flag on the service, set together with the marked row.
            Assert.True(PropertyWindow.Services.PropertyGridService.HasError);
            // The untouched default is still the number 2. A committed edit stores the string "0",
            // so the undo test compares through ToString.
            Assert.Equal(2, Value(item, "TypeSettingVel"));
        }

        [Fact]
        public void Undo_and_redo_of_an_edit_restore_the_values_and_reselect_only_the_diagram_item()
        {
            var item = Select("MOVP", "NoPosition=1 VelocityData=100");
            var userDefSelections = 0;
            // This counts selections of user-defined items during the edit, undo and redo. Undo
            // and redo should reselect only the diagram item, so the count must stay at 0.
            _ea.GetEvent<SelectedUserDefItemChangedEvent>().Subscribe(v => userDefSelections++);
            _vm.EndEdit(new object[] { Row("TypeSettingVel"), "0" });

            // Undo has to restore both the item's value and the grid row, and it re-applies the
            // link rule, so VelocityData becomes read-only again.
            _model.Program._UndoManager.Undo();
            Assert.Equal("2", Value(item, "TypeSettingVel").ToString());
            Assert.Equal("2", Row("TypeSettingVel").PropertyValue.ToString());
            Assert.False(Row("VelocityData").IsEdit);

            _model.Program._UndoManager.Redo();
            Assert.Equal("0", Value(item, "TypeSettingVel"));
            Assert.True(Row("VelocityData").IsEdit);
            Assert.Equal(0, userDefSelections);
        }

        [Fact]
        public void An_EXSR_subroutine_number_must_be_within_the_subroutines_and_callable_there()
        {
            // subroutine 1 holds a selection; the EXSR sits in a selection of the main routine (1 selection level allowed)
            var sub = Join(FactoryHolder.SubroutineEditAreaFactory.Create(_model.ThisProgram.Subroutines[0], _model, 0, false));
            Drop(sub, "SLCT", "EDSR");
            Drop(_model, "SLCT", "EDPD");
            var item = Select("EXSR", into: "EDSL");
            // 21 is outside the subroutine range.
            Assert.False(_vm.EndEdit(new object[] { Row("NoSubRoutine"), "21" }));
            // 1 is in range, but subroutine 1 holds a selection and this EXSR already sits inside
            // one. Calling it would go past the single selection level allowed.
            Assert.False(_vm.EndEdit(new object[] { Row("NoSubRoutine"), "1" }));
            Assert.True(_vm.EndEdit(new object[] { Row("NoSubRoutine"), "2" }), _vm.ErrorMessage);
            // An accepted subroutine number is stored as a double, so the expected value is 2.0
            // and not the string "2".
            Assert.Equal(2.0, Value(item, "NoSubRoutine"));
        }
    }
}
