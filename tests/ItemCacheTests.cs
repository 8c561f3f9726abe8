/*
 * Tests the in-memory item and alias caches that ItemFactory and AliasFactory serve, and the view
 * models that read them. Each test starts from three items, one of them an alias tag, plus one
 * alias for PEAR-2, all loaded by StoreData.Cache. The tests then change the database and check
 * which refresh call brings each change into the cache.
 */
using System;
using System.Linq;
using MELDADEX.Store.Core.EntityFramework.Enums;
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Factories;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.Item;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.PhysicalInventory;
using Xunit;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Tests
{
    public class ItemCacheTests
    {
        private readonly int appleId;
        private readonly int pearId;
        private readonly int tagId;

        public ItemCacheTests()
        {
            StoreData.Clear();
            appleId = StoreData.Insert("Item", new { ItemLookupCode = "APPLE-1", Quantity = 4 });
            pearId = StoreData.Insert("Item", new { ItemLookupCode = "PEAR-2", Quantity = 7 });
            tagId = StoreData.Insert("Item", new { ItemLookupCode = "TAG-3", ItemType = (int)ItemType.AliasTag });
            StoreData.Insert("Alias", new { ItemID = pearId, Alias = "BARCODE-77" });
            StoreData.Cache();
        }

        [Fact]
        public void SearchesTheCachedItemsByLookupCodeAndAlias()
        {
            // Criteria search matches part of a lookup code or an alias and ignores case, so
            // "code-7" finds PEAR-2 through BARCODE-77. Exact search needs the whole alias, also
            // without case, and the inventory list leaves out the alias tag TAG-3.
            Assert.Equal(new[] { appleId }, ItemFactory.Instance.GetItemsByCriteria("ppl").Select(x => x.Item.Id));
            Assert.Equal(new[] { pearId }, ItemFactory.Instance.GetItemsByCriteria("code-7").Select(x => x.Item.Id));
            Assert.Equal(new[] { pearId }, ItemFactory.Instance.GetItemsByExactSearch("barcode-77").Select(x => x.Item.Id));
            Assert.Empty(ItemFactory.Instance.GetItemsByExactSearch("BARCODE"));
            Assert.Equal(new[] { appleId, pearId }, ItemFactory.Instance.GetAllInventoryItems().Select(x => x.Item.Id).OrderBy(x => x));
        }

        [Fact]
        public void AnItemChangedInTheDatabaseReachesTheCacheOnForcedUpdate()
        {
            var pear = MainFactory.Instance.StoreEntityFramework.ItemService.Get(pearId);
            pear.Quantity = 12;
            MainFactory.Instance.StoreEntityFramework.ItemService.Update(pear);

            // UpdateCached is expected to keep the cached quantity of 7. Only ForceUpdateCached
            // picks up the 12 written to the database, and it lists the changed pear, not the
            // untouched apple, among the updated models.
            ItemFactory.Instance.UpdateCached();
            Assert.Equal(7, ItemFactory.Instance.GetByID(pearId).Item.Quantity);

            ItemFactory.Instance.ForceUpdateCached();
            Assert.Equal(12, ItemFactory.Instance.GetByID(pearId).Item.Quantity);
            Assert.Contains(ItemFactory.Instance.UpdatedCachedModels, x => x.Item.Id == pearId && x.Item.Quantity == 12);
            Assert.DoesNotContain(ItemFactory.Instance.UpdatedCachedModels, x => x.Item.Id == appleId);

            var cached = ItemFactory.Instance.GetByID(pearId);
            // An ItemDisplayModel made from the cached item keeps the same DBTimeStamp.
            Assert.Equal(cached.DBTimeStamp, new ItemDisplayModel(cached.Item).DBTimeStamp);
        }

        [Fact]
        public void AliasesAddedOverTwoForcedUpdatesAreAllCached()
        {
            // The file import forces the alias update before it matches the file's codes
            StoreData.Insert("Alias", new { ItemID = appleId, Alias = "BARCODE-11" });
            // Each forced alias update must add the new alias without dropping earlier ones, so
            // BARCODE-11, BARCODE-12 and the older BARCODE-77 are all found.
            AliasFactory.Instance.ForceUpdateCached();
            StoreData.Insert("Alias", new { ItemID = appleId, Alias = "BARCODE-12" });
            AliasFactory.Instance.ForceUpdateCached();

            Assert.Equal(new[] { appleId }, ItemFactory.Instance.GetItemsByExactSearch("BARCODE-11").Select(x => x.Item.Id));
            Assert.Equal(new[] { appleId }, ItemFactory.Instance.GetItemsByExactSearch("BARCODE-12").Select(x => x.Item.Id));
            Assert.Equal(new[] { pearId }, ItemFactory.Instance.GetItemsByExactSearch("BARCODE-77").Select(x => x.Item.Id));
        }

        [Fact]
        public void AFailedCacheLoadLeavesTheOtherCachesLoading()
        {
            // With the Alias table renamed, the alias load fails. There is no catch, so the test
            // passes only if Cache returns without throwing and the items still load; finally
            // renames the table back either way.
            StoreData.Execute("ALTER TABLE Alias RENAME TO AliasAway");
            try
            {
                StoreData.Cache();
            }
            finally
            {
                StoreData.Execute("ALTER TABLE AliasAway RENAME TO Alias");
            }

            Assert.Equal(new[] { appleId, pearId }, ItemFactory.Instance.GetAllInventoryItems().Select(x => x.Item.Id).OrderBy(x => x));
        }

        [Fact]
        public void ACountEntryFindsItsCachedItem()
        {
            var count = new PhysicalInventoryCountModel(new PhysicalInventoryEntryModel { ItemId = pearId, QuantityCounted = 3 });
            Assert.Equal("PEAR-2", count.Item.ItemLookupCode);
            Assert.Equal(3, count.QuantityCounted);

            Assert.Null(new PhysicalInventoryCountModel(new PhysicalInventoryEntryModel { ItemId = pearId + tagId }).Item);
        }

        [Fact]
        public void TheLookupSearchesRefreshesAndHandsTheItemToTheQuickScan()
        {
            var quickScan = new ItemQuickScanViewModel(null) { SearchValue = "pear" };
            var lookup = new ItemDisplayViewModel(quickScan);
            // The lookup starts from the quick scan's search text, so it lists PEAR-2 alone.
            // Refresh then lists both inventory items and still leaves out the alias tag.
            Assert.Equal(new[] { pearId }, lookup.EntityList.Select(x => x.Item.Id));
            Assert.Equal(1, lookup.EntryCount);

            lookup.RefreshCommand.Execute(null);
            Assert.Equal(2, lookup.EntryCount);

            lookup.SelectedItem = lookup.EntityList.Single(x => x.Item.Id == appleId);
            // Ok hands the chosen item back: the quick scan gets its lookup code as search text
            // and the same item object as its selection.
            lookup.OkCommand.Execute(null);
            Assert.Equal("APPLE-1", quickScan.SearchValue);
            Assert.Same(lookup.SelectedItem.Item, quickScan.SelectedItem);
        }
    }
}
