/*
 * Tests the physical inventory list view model and the reference number helper against the store,
 * which is emptied before each test. The list is filled by PopulateAllEntity, then searched and
 * refreshed. It is also checked for which commands it enables, both by selection and by the shared
 * view-only setting.
 */
using System;
using System.Linq;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels;
using Xunit;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Tests
{
    public class PhysicalInventoryListTests : IDisposable
    {
        public PhysicalInventoryListTests()
        {
            StoreData.Clear();
        }

        /// <summary>
        /// ViewOnly lives on the shared MainFactory instance, so it is reset after each test;
        /// otherwise a test that sets it would leave later tests view-only.
        /// </summary>
        public void Dispose()
        {
            MainFactory.Instance.ViewOnly = false;
        }

        [Fact]
        public void ListsTheCountsNewestFirstSearchesByCodeAndRefreshes()
        {
            StoreData.Insert("PhysicalInventory", new { Code = "A-0001" });
            StoreData.Insert("PhysicalInventory", new { Code = "B-0002" });
            StoreData.Insert("PhysicalInventory", new { Code = "a-0003" });

            // MainViewModel makes the list this way
            var list = new PhysicalInventoryViewModel();
            list.PopulateAllEntity();

            // Counts are listed newest first, so a-0003, inserted last, comes first.
            Assert.Equal(new[] { "a-0003", "B-0002", "A-0001" }, list.EntityList.Select(x => x.Code));
            Assert.Equal(3, list.EntryCount);

            // The search ignores case, so "a-" finds both a-0003 and A-0001.
            list.SearchValue = "a-";
            Assert.Equal(new[] { "a-0003", "A-0001" }, list.EntityList.Select(x => x.Code));
            Assert.Equal(2, list.EntryCount);

            StoreData.Insert("PhysicalInventory", new { Code = "C-0004" });
            // Refresh clears the search text and reloads, so the newly inserted C-0004 appears
            // first.
            list.RefreshCommand.Execute(null);
            Assert.Equal(string.Empty, list.SearchValue);
            Assert.Equal("C-0004", list.EntityList.First().Code);
            Assert.Equal(4, list.EntryCount);
        }

        [Fact]
        public void TheReferenceNumberFollowsTheHighestID()
        {
            // With the table empty the number is 0000001. Once counts exist, it is the last
            // inserted id plus one, padded to seven digits.
            Assert.Equal("0000001", RefNumberHelper.GenerateRefNumber());

            StoreData.Insert("PhysicalInventory", new { Code = "X" });
            var id = StoreData.Insert("PhysicalInventory", new { Code = "Y" });

            Assert.Equal((id + 1).ToString("0000000"), RefNumberHelper.GenerateRefNumber());
        }

        [Fact]
        public void ViewOnlyTurnsOffTheWritingCommandsAndSelectionRulesTheOthers()
        {
            StoreData.Insert("PhysicalInventory", new { Code = "0000001" });
            StoreData.Insert("PhysicalInventory", new { Code = "0000002" });
            var list = new PhysicalInventoryViewModel();
            list.PopulateAllEntity();

            // With nothing selected, Edit and Delete are off. The test then sets both SelectedItem
            // and SelectedItems and expects Merge to need two selected counts, and Edit and Copy
            // exactly one.
            Assert.False(list.EditCommand.CanExecute(null));
            Assert.False(list.DeleteCommand.CanExecute(null));

            list.SelectedItem = list.EntityList[0];
            list.SelectedItems.Add(list.EntityList[0]);
            Assert.True(list.NewCommand.CanExecute(null));
            Assert.True(list.EditCommand.CanExecute(null));
            Assert.True(list.CopyCommand.CanExecute(null));
            Assert.True(list.DeleteCommand.CanExecute(null));
            Assert.False(list.MergeCommand.CanExecute(null));

            list.SelectedItems.Add(list.EntityList[1]);
            Assert.False(list.EditCommand.CanExecute(null));
            Assert.False(list.CopyCommand.CanExecute(null));
            Assert.True(list.MergeCommand.CanExecute(null));

            // In view-only mode, New, Delete and Merge are off. With one count selected, Edit
            // stays on while Copy goes off.
            MainFactory.Instance.ViewOnly = true;
            Assert.False(list.NewCommand.CanExecute(null));
            Assert.False(list.DeleteCommand.CanExecute(null));
            Assert.False(list.MergeCommand.CanExecute(null));

            list.SelectedItems.RemoveAt(1);
            Assert.False(list.CopyCommand.CanExecute(null));
            Assert.True(list.EditCommand.CanExecute(null));
        }
    }
}
