/*
 * Checks that the create-count view model's option flags follow its generation choice. It starts
 * on all items, with its group selection also on all items, and each later choice sets its own
 * flag. The specified-date choice also sets the combined all-items-or-date flag, which the filter
 * and manual-entry choices leave clear.
 */
using System;
using System.Linq;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels;
using Xunit;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Tests
{
    public class CreatePhysicalInventoryCountTests
    {
        [Fact]
        public void TheOptionsFollowTheGenerationChoice()
        {
            // The first argument may be null here, and the second is a new list view model on
            // which PopulateAllEntity has not been called.
            var create = new CreatePhysicalInventoryCountViewModel(null, new PhysicalInventoryViewModel());
            Assert.Equal(GenerationSelectionOption.For_All_Items, create.SelectedGenerationSelectionItem.Key);
            Assert.True(create.IsAllItemsOptionSelected);
            Assert.True(create.GroupSelectionViewModel.IsAllItemsOptionSelected);

            create.SelectedGenerationSelectionItem = create.GenerationSelectionDictionary.Single(x => x.Key == GenerationSelectionOption.For_Specified_Filter);
            Assert.True(create.IsSpecifiedFilterOptionSelected);
            Assert.False(create.IsAllItemsOptionSelected);
            Assert.False(create.IsAllItemsOrSpecifiedDateOptionSelected);

            create.SelectedGenerationSelectionItem = create.GenerationSelectionDictionary.Single(x => x.Key == GenerationSelectionOption.For_Specified_Date);
            Assert.True(create.IsSpecifiedDateOptionSelected);
            Assert.True(create.IsAllItemsOrSpecifiedDateOptionSelected);
            Assert.False(create.IsSpecifiedFilterOptionSelected);
            // Only the date part is compared, so the choice is expected to default the
            // last-counted date to today, whatever time of day it holds.
            Assert.Equal(DateTime.Today, create.LastCountedSelectedDate.Date);

            create.SelectedGenerationSelectionItem = create.GenerationSelectionDictionary.Single(x => x.Key == GenerationSelectionOption.For_Manual_Entry_Items);
            Assert.True(create.IsManualEntryItemsOptionSelected);
            Assert.False(create.IsAllItemsOrSpecifiedDateOptionSelected);
            // Every inactive-item filter choice must have non-empty text.
            Assert.All(create.InactiveItemFilterDictionary.Values, x => Assert.False(string.IsNullOrEmpty(x)));
        }
    }
}
