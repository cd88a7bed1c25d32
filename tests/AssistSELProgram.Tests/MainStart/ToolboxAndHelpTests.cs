/*
 * Tests the toolbox item registry and the help pane. The category list is a private static field
 * of FENROREXDisplayIconItems, so the tests reach it by reflection, add their own categories, and
 * remove them in finally so other tests in the ToolboxItems collection see the list unchanged. One
 * test adds and deletes a user-defined item; the other drives HelpViewModel through
 * SelectHelpItemEvent and checks the detail request it publishes.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using EventAggregator;
using Help.ViewModels;
using Microsoft.Practices.Unity;
using SelCommon.Constants;
using SelCommon.Enums;
using SelCommon.FENROREXDisplayAndIconItems;
using SelCommon.Models;
using SelCommon.Views;
using Xunit;

namespace AssistSELProgram.Tests.MainStart
{
    // The toolbox list is filled from WPF resources at run time; these tests put categories into it directly.
    [Collection("ToolboxItems")]
    public class ToolboxAndHelpTests
    {
        /// <summary>
        /// If _categoryList is renamed or stops being static, GetField returns null and every test
        /// here fails with a null reference.
        /// </summary>
        static ObservableCollection<Category> CategoryList() => (ObservableCollection<Category>)typeof(FENROREXDisplayIconItems)
            .GetField("_categoryList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        static Category AddCategory(string name, params ItemData[] items)
        {
            // ItemCollection starts empty; the user item test expects AddUserDefineItem to add
            // UDEF3 to it and DeleteUserDefinedItem to remove it again.
            var category = new Category { ItemCategory = name, ItemCollection = new Collection<string>(), ItemDataCollection = new ObservableCollection<ItemData>(items) };
            CategoryList().Add(category);
            return category;
        }

        [Fact]
        public void UserDefinedItemsJoinAndLeaveTheUserCategory()
        {
            var user = AddCategory(StaticConstants.UserDefCategoryName);
            try
            {
                // Slot 3 yields the key UDEF3, which GetItemInfo then looks up.
                FENROREXDisplayIconItems.AddUserDefineItem(3, "Pick part", "Picks a part.");
                var item = FENROREXDisplayIconItems.GetItemInfo("UDEF3");
                Assert.Equal("Pick part", item.ItemTitleDisplay);
                Assert.Equal(DiagramItemType.UserDef, item.DiagramType);
                Assert.Contains("UDEF3", user.ItemCollection);

                FENROREXDisplayIconItems.DeleteUserDefinedItem(3);
                Assert.Null(FENROREXDisplayIconItems.GetItemInfo("UDEF3"));
                Assert.Empty(user.ItemCollection);
            }
            finally
            {
                CategoryList().Remove(user);
            }
        }

        [Fact]
        public void SelectedItemFillsTheHelpAndDetailRequestNamesTheItem()
        {
            var move = AddCategory("Move", new ItemData { ItemTitle = "MOVP", ItemTitleDisplay = "Move", ItemBrief = "Moves to a position.", XpsFilePath = @"HelpData\English\MOVP.xps" });
            try
            {
                var events = new Prism.Events.EventAggregator();
                var help = new HelpViewModel(new UnityContainer(), events, EditType.Program);
                ShowDetailHelpValue request = null;
                events.GetEvent<ShowDetailHelpEvent>().Subscribe(value => request = value);

                // The help view model was made for EditType.Program, so a selection sent for
                // UserDefinition is ignored and the title stays null.
                events.GetEvent<SelectHelpItemEvent>().Publish(new SelectHelpItemValue("UserDefinition", "MOVP"));
                Assert.Null(help.Model.ItemTitle);

                events.GetEvent<SelectHelpItemEvent>().Publish(new SelectHelpItemValue("Program", "MOVP"));
                Assert.Equal("Move", help.Model.ItemTitle);
                Assert.Equal("Moves to a position.", help.Model.ItemBrief);
                Assert.True(help.DetailCommand.CanExecute());

                help.DetailCommand.Execute();
                // The request carries only the edit type and an item key; the test resolves the
                // key through GetItemInfo to show it leads to MOVP's help file.
                Assert.Equal("Program", request.EditType);
                Assert.Equal(@"HelpData\English\MOVP.xps", FENROREXDisplayIconItems.GetItemInfo(request.ItemKey).XpsFilePath);

                // A null item name clears the help model and disables DetailCommand.
                events.GetEvent<SelectHelpItemEvent>().Publish(new SelectHelpItemValue("Program", null));
                Assert.Null(help.Model.ItemTitle);
                Assert.False(help.DetailCommand.CanExecute());
            }
            finally
            {
                CategoryList().Remove(move);
            }
        }
    }
}
