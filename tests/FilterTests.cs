/*
 * Tests the filter view model in two ways. One test edits conditions as the filter window does,
 * then reads back their names and the specification text. The other tests turn conditions into SQL
 * through each condition's BuildFilterCommand and run it against a small store. The constructor
 * clears the store and inserts two departments, one category, one supplier, four items, an alias
 * and two supplier links. The helpers Add and Select drive the view model and the query, so each
 * test reads as the conditions it sets and the codes it expects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Constants;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels;
using Xunit;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Tests
{
    public class FilterTests
    {
        private readonly int produce;
        private readonly int fruit;

        public FilterTests()
        {
            // xUnit runs the constructor before each test, so every test starts from an emptied
            // store. The values Insert returns link the rows to each other and are the option keys
            // the tests pick.
            StoreData.Clear();
            produce = StoreData.Insert("Department", new { Name = "Produce" });
            var bakery = StoreData.Insert("Department", new { Name = "Bakery" });
            fruit = StoreData.Insert("Category", new { DepartmentID = produce, Name = "Fruit" });
            var acme = StoreData.Insert("Supplier", new { SupplierName = "Acme" });

            var apple = StoreData.Insert("Item", new { ItemLookupCode = "APPLE-1", DepartmentID = produce, CategoryID = fruit, Price = 1.5, Quantity = 4, BinLocation = "A1", LastReceived = "2024-03-05 10:30:00" });
            var pear = StoreData.Insert("Item", new { ItemLookupCode = "PEAR-2", DepartmentID = produce, Price = 2.5, Quantity = 7 });
            var bread = StoreData.Insert("Item", new { ItemLookupCode = "BREAD-3", DepartmentID = bakery, Price = 3, Quantity = 0, LastReceived = "2024-03-06 09:00:00" });
            // TAG-4 is given ItemType 7 and no price, quantity or LastReceived, and no test result
            // includes it.
            StoreData.Insert("Item", new { ItemLookupCode = "TAG-4", DepartmentID = produce, ItemType = 7 });
            StoreData.Insert("Alias", new { ItemID = pear, Alias = "BARCODE-77" });
            StoreData.Insert("SupplierList", new { ItemID = apple, SupplierID = acme });
            StoreData.Insert("SupplierList", new { ItemID = bread, SupplierID = acme });
        }

        [Fact]
        public void TheFilterIsEditedAndWrittenIntoTheSpecification()
        {
            var specification = new FilterSpecificationViewModel();
            var filter = new FilterViewModel(specification);

            // an operator picked before a column
            filter.SelectedFilterComparisionOperator = filter.FilterComparisionOperatorCollection[0];
            filter.SelectedTableColumn = filter.TableColumnCollection.Single(x => x.Name == "DepartmentID");
            // The department options list "<Not Assign>" first and then the names in order, so
            // Bakery comes before Produce although Produce was inserted first.
            Assert.Equal(new[] { "<Not Assign>", "Bakery", "Produce" }, filter.FilterOptionCollection.Select(x => x.Value));
            filter.SelectedFilterOption = filter.FilterOptionCollection.Single(x => x.Key == produce);
            filter.AddCommand.Execute(null);
            Add(filter, "Quantity", FilterComparisionOperator.GreaterThan, 5d, or: true, not: true);
            Add(filter, "ItemLookupCode", FilterComparisionOperator.Like, "PE");
            // A condition's name is its column's display name, with its logical operator and NOT
            // in front when checked; the first condition carries no operator.
            Assert.Equal(new[] { "Department", "OR NOT Quantity", "AND Item Lookup Code" }, filter.FilterCollection.Select(x => x.Name));

            // The last added condition is the selected one, so MoveUp lifts it one place and the
            // selection goes with it; MoveDown then puts it back at the end.
            filter.MoveUpCommand.Execute(null);
            Assert.Equal(new[] { "Department", "AND Item Lookup Code", "OR NOT Quantity" }, filter.FilterCollection.Select(x => x.Name));
            Assert.Same(filter.FilterCollection[1], filter.SelectedFilter);
            filter.MoveDownCommand.Execute(null);
            Assert.Equal("AND Item Lookup Code", filter.FilterCollection[2].Name);
            Assert.Same(filter.FilterCollection[2], filter.SelectedFilter);

            // Removing the last condition selects the one that is now last, and the editor fields
            // load that condition's values, which is why FirstFilterNumber shows its 5.
            filter.RemoveCommand.Execute(null);
            Assert.Equal(2, filter.FilterCollection.Count);
            Assert.Same(filter.FilterCollection[1], filter.SelectedFilter);
            Assert.Equal(5d, filter.FirstFilterNumber);
            filter.FirstFilterNumber = 6;
            // Change writes the editor's number into the selected condition and keeps its OR NOT,
            // as the unchanged name shows.
            filter.ChangeCommand.Execute(null);
            Assert.Equal(6d, filter.FilterCollection[1].FirstValue);
            Assert.Equal("OR NOT Quantity", filter.FilterCollection[1].Name);

            filter.OkCommand.Execute(null);
            // Ok writes the whole filter into the specification as one line: each condition as
            // column, operator symbol and value, joined by its logical prefix.
            Assert.Equal(new[] { "Department = Produce OR NOT Quantity > 6" }, specification.FilterSpecificationCollection);

            filter.RemoveAllCommand.Execute(null);
            filter.OkCommand.Execute(null);
            Assert.Empty(specification.FilterSpecificationCollection);

            // a refused change leaves the condition as it was
            Add(filter, "LastReceived", FilterComparisionOperator.Equals, new DateTime(2024, 3, 5));
            // Clearing the date makes Change refuse the edit, so the condition keeps the date Add
            // gave it.
            filter.FirstFilterDate = null;
            filter.ChangeCommand.Execute(null);
            Assert.Equal(new DateTime(2024, 3, 5), filter.FilterCollection[0].FirstValue);
        }

        [Fact]
        public void TheConditionsSelectTheMatchingItems()
        {
            // Like matches part of the code, so "ppl" finds APPLE-1. The Alias condition reaches
            // PEAR-2 through its alias row, and the category option matches only the item in
            // Fruit.
            Assert.Equal(new[] { "APPLE-1" }, Select(f => Add(f, "ItemLookupCode", FilterComparisionOperator.Like, "ppl")));
            Assert.Equal(new[] { "PEAR-2" }, Select(f => Add(f, "Alias", FilterComparisionOperator.Equals, "BARCODE-77")));
            Assert.Equal(new[] { "APPLE-1" }, Select(f => Add(f, "CategoryID", FilterComparisionOperator.Equals, fruit)));

            // With two AND conditions, PEAR-2 (quantity 7) is the only Produce item above 5,
            // because APPLE-1 holds 4.
            Assert.Equal(new[] { "PEAR-2" }, Select(
                f => Add(f, "DepartmentID", FilterComparisionOperator.Equals, produce),
                f => Add(f, "Quantity", FilterComparisionOperator.GreaterThan, 5d)));
            // NOT on Produce leaves BREAD-3, the only Bakery item.
            Assert.Equal(new[] { "BREAD-3" }, Select(f => Add(f, "DepartmentID", FilterComparisionOperator.Equals, produce, not: true)));

            // APPLE-1's LastReceived has a time of day, yet Equals on the bare date matches it.
            // Blank finds PEAR-2, although TAG-4 also has no LastReceived.
            Assert.Equal(new[] { "APPLE-1" }, Select(f => Add(f, "LastReceived", FilterComparisionOperator.Equals, new DateTime(2024, 3, 5))));
            Assert.Equal(new[] { "PEAR-2" }, Select(f => Add(f, "LastReceived", FilterComparisionOperator.Blank)));

            // Supplier option key 0 matches items with no supplier link: Equals finds PEAR-2, and
            // NotEquals finds the two items linked to Acme.
            Assert.Equal(new[] { "PEAR-2" }, Select(f => Add(f, "SupplierID", FilterComparisionOperator.Equals, 0)));
            Assert.Equal(new[] { "APPLE-1", "BREAD-3" }, Select(f => Add(f, "SupplierID", FilterComparisionOperator.NotEquals, 0)));
        }

        [Fact]
        public void AnOrConditionSelectsNoAliasTag()
        {
            // TAG-4 is in Produce
            Assert.Equal(new[] { "APPLE-1", "BREAD-3", "PEAR-2" }, Select(
                f => Add(f, "Price", FilterComparisionOperator.Between, 2.9, 3.1),
                f => Add(f, "DepartmentID", FilterComparisionOperator.Equals, produce, or: true)));
        }

        [Fact]
        public void TextIsComparedWithoutCaseAsOnSqlServer()
        {
            Assert.Equal(new[] { "APPLE-1" }, Select(f => Add(f, "ItemLookupCode", FilterComparisionOperator.Equals, "apple-1")));
        }

        /// <summary>
        /// Builds and runs the filter's query as PhysicalInventoryCountViewModel does for a count of the specified filter.
        /// </summary>
        private static string[] Select(params Action<FilterViewModel>[] conditions)
        {
            // Each call gets a fresh view model and specification, so no condition from another
            // call reaches this query.
            var filter = new FilterViewModel(new FilterSpecificationViewModel());
            foreach (var condition in conditions)
            {
                condition(filter);
            }

            StringBuilder criteriaCommandBuilder = new StringBuilder(), joinCommandBuilder = new StringBuilder();
            var parameterCollection = new ArrayList();
            IList<string> leftOuterJoinList = new List<string>();
            // The builders, parameter list, join list and parameter number are passed by ref to
            // each condition in turn. Every condition therefore appends to the same query and
            // continues the parameter numbering where the previous one stopped.
            var paramNumber = 0;
            foreach (var filterCondition in filter.FilterCollection)
            {
                filterCondition.BuildFilterCommand(ref criteriaCommandBuilder, ref joinCommandBuilder, ref parameterCollection, ref leftOuterJoinList, ref paramNumber, "Item", false);
            }

            // The joins fill the format's first slot and the criteria fill its second. The codes
            // are sorted, so the assertions do not depend on the query's row order.
            var sqlCommandString = string.Format(PhysicalInventoryCommandText.SelectedAllItems, joinCommandBuilder, criteriaCommandBuilder);
            return MainFactory.Instance.StoreEntityFramework.ItemService
                .QueryBy<ItemModel>(sqlCommandString, CommandType.Text, parameterCollection.ToArray(typeof(SqlParameter)) as SqlParameter[])
                .Select(x => x.ItemLookupCode).OrderBy(x => x).ToArray();
        }

        /// <summary>
        /// Adds a condition as a user does in the filter window.
        /// </summary>
        private static void Add(FilterViewModel filter, string column, FilterComparisionOperator comparisionOperator, object first = null, object second = null, bool or = false, bool not = false)
        {
            filter.SelectedTableColumn = filter.TableColumnCollection.Single(x => x.Name == column);
            filter.SelectedFilterComparisionOperator = filter.FilterComparisionOperatorCollection.Single(x => x.Value == comparisionOperator);
            switch (first)
            {
                case string text:
                    filter.FirstFilterText = text;
                    break;
                case double number:
                    filter.FirstFilterNumber = number;
                    filter.SecondFilterNumber = Convert.ToDouble(second);
                    break;
                case DateTime date:
                    filter.FirstFilterDate = date;
                    break;
                case int option:
                    filter.SelectedFilterOption = filter.FilterOptionCollection.Single(x => x.Key == option);
                    break;
            }

            // The logical operator is picked by its shown text, "OR" or "AND", and it is set with
            // NOT before Add stores the condition.
            filter.SelectedLogicalOperator = filter.LogicalOperatorDictionary.Single(x => x.Value == (or ? "OR" : "AND"));
            filter.IsLogicalNotChecked = not;
            filter.AddCommand.Execute(null);
        }
    }
}
