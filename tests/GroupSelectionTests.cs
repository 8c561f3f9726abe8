/*
 * Checks the group selection view model against a store of two departments, one category and one
 * supplier, rebuilt before each test. Choosing a group option sets its flag and loads that group's
 * list from the database with "<Not Assign>" first. The All and None commands check and clear the
 * list entries.
 */
using System.Linq;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels;
using Xunit;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Tests
{
    public class GroupSelectionTests
    {
        public GroupSelectionTests()
        {
            StoreData.Clear();
            var produce = StoreData.Insert("Department", new { Name = "Produce" });
            StoreData.Insert("Department", new { Name = "Bakery" });
            StoreData.Insert("Category", new { DepartmentID = produce, Name = "Fruit" });
            StoreData.Insert("Supplier", new { SupplierName = "Acme" });
        }

        [Fact]
        public void EachOptionListsItsGroupFromTheDatabaseWithAllAndNone()
        {
            var group = new GroupSelectionViewModel();
            Assert.True(group.IsAllItemsOptionSelected);

            group.SelectedItem = group.EntityList.Single(x => x.Key == GroupSelectionOption.Selected_Departments_Item);
            Assert.True(group.IsSelectedDepartmentsItemOptionSelected);
            Assert.False(group.IsAllItemsOptionSelected);
            Assert.Equal(new[] { "<Not Assign>", "Bakery", "Produce" }, group.DepartmentExtendedModelCollection.Select(x => x.DepartmentModel.Name));
            // "<Not Assign>" has Id 0, and the departments follow by name, Bakery before Produce.
            Assert.Equal(0, group.DepartmentExtendedModelCollection[0].DepartmentModel.Id);

            group.SelectedItem = group.EntityList.Single(x => x.Key == GroupSelectionOption.Selected_Category_Item);
            // Each category is shown as its department and its name joined by " - ".
            Assert.Equal(new[] { "<Not Assign>", "Produce - Fruit" }, group.CategoryExtendedModelCollection.Select(x => x.CategoryModel.Name));

            group.SelectedItem = group.EntityList.Single(x => x.Key == GroupSelectionOption.Selected_Primary_Supplier_Item);
            Assert.True(group.IsSelectedSupplierItemOptionSelected);
            Assert.Equal(new[] { "<Not Assign>", "Acme" }, group.SupplierExtendedModelCollection.Select(x => x.SupplierModel.SupplierName));

            // All is expected to check the department list as well, even though the primary
            // supplier option is the one chosen.
            group.AllCommand.Execute(null);
            Assert.All(group.DepartmentExtendedModelCollection, x => Assert.True(x.IsChecked));
            Assert.All(group.SupplierExtendedModelCollection, x => Assert.True(x.IsChecked));

            group.NoneCommand.Execute(null);
            Assert.All(group.CategoryExtendedModelCollection, x => Assert.False(x.IsChecked));

            group.AllCommand.Execute(null);
            // After All, switching to the supplier option is expected to show its suppliers
            // unchecked.
            group.SelectedItem = group.EntityList.Single(x => x.Key == GroupSelectionOption.Selected_Supplier_Item);
            Assert.All(group.SupplierExtendedModelCollection, x => Assert.False(x.IsChecked));
        }
    }
}
