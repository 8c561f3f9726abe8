/*
 * Cached factory for the Item table. Each queried row is wrapped in an ItemDisplayModel and stored
 * in DataCachedManager under the item's Id. Searches run in memory over cached items and cached
 * AliasDisplayModels, so they find nothing until the cache has been loaded. The constructor turns
 * timestamp synchronization off, which makes UpdateCached a no-op; only ForceUpdateCached
 * refreshes the item cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using MELDADEX.Store.Core.EntityFramework.Enums;
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Factories
{
    class ItemFactory : CacheableFactoryBase<IItemDisplayModel, ItemDisplayModel>, IItemFactory
    {
        #region Construct

        private static IItemFactory instance;

        public ItemFactory()
        {
            // With this false, the base UpdateCached skips OnUpdateCached.
            SynchronizeUsingDBTimeStamp = false;
        }

        /// <summary>
        /// Created on first access and exposed only through IItemFactory.
        /// </summary>
        public static IItemFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ItemFactory();
                }

                return instance;
            }
        }

        #endregion

        #region Properties

        protected override string TableName
        {
            get { return "Item"; }
        }

        #endregion

        #region IItemFactory Members

        /// <summary>
        /// The defaults run the contains search alone. With both flags set, the two result sets are
        /// merged and Distinct removes repeats by the models' equality; with neither set, the
        /// result is empty.
        /// </summary>
        public IEnumerable<IItemDisplayModel> GetItemsByCriteria(string searchCriteria, bool isContainSearch = true, bool isExactSearch = false)
        {
            IEnumerable<IItemDisplayModel> noTagItems = new List<IItemDisplayModel>();
            
            if (isContainSearch)
            {
                var containItems = GetItemsByContainSearch(searchCriteria);

                noTagItems = noTagItems.Concat(containItems);
            }
            
            if (isExactSearch)
            {
                var exactItems = GetItemsByExactSearch(searchCriteria);

                noTagItems = noTagItems.Concat(exactItems);
            }

            return noTagItems.Distinct();
        }

        public IEnumerable<IItemDisplayModel> GetItemsByContainSearch(string searchCriteria)
        {
            var itemDisplayModels = AllCachedModels;
            var aliasDisplayModels = DataCachedManager.GetCachedModels<AliasDisplayModel>();

            // Case-insensitive substring match: "ab" matches "XAB1". An empty criterion matches
            // every item because IndexOf("") returns 0.
            var searchContainItems = itemDisplayModels.Where(x => x.Item.ItemLookupCode.IndexOf(searchCriteria, StringComparison.OrdinalIgnoreCase) >= 0);

            IList<IItemDisplayModel> aliasItems = new List<IItemDisplayModel>();

            // Each alias containing the criterion is mapped back to its cached item by ItemId; an
            // alias whose item is not cached is skipped.
            foreach (var alias in aliasDisplayModels.Where(x => x.Alias.Alias.IndexOf(searchCriteria, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                var cachedItem = itemDisplayModels.FirstOrDefault(x => x.Item.Id == alias.Alias.ItemId);

                if (cachedItem != null)
                {
                    aliasItems.Add(cachedItem);
                }
            }

            return searchContainItems.Concat(aliasItems).Distinct();
        }

        public IEnumerable<IItemDisplayModel> GetItemsByExactSearch(string searchCriteria, bool getRelatedItem = false)
        {
            var itemDisplayModels = AllCachedModels;
            var aliasDisplayModels = DataCachedManager.GetCachedModels<AliasDisplayModel>();

            // Whole-string, case-insensitive match on the lookup code.
            var searchExactItems = itemDisplayModels.Where(x => x.Item.ItemLookupCode.Equals(searchCriteria, StringComparison.OrdinalIgnoreCase));
        
            // Only the first matching alias is used, even if several aliases are equal to the
            // criterion.
            var exactAlias = aliasDisplayModels.FirstOrDefault(x => x.Alias.Alias.Equals(searchCriteria, StringComparison.OrdinalIgnoreCase));

            IList<IItemDisplayModel> aliasExactItems = new List<IItemDisplayModel>();

            if (exactAlias != null)
            {
                var cachedItem = itemDisplayModels.FirstOrDefault(x => x.Item.Id == exactAlias.Alias.ItemId);

                if (getRelatedItem && cachedItem != null)
                {
                    // Mutates the shared cached item, and every such call appends the alias again.
                    cachedItem.Item.Aliases.Add(exactAlias.Alias);
                }

                if (cachedItem != null)
                {
                    aliasExactItems.Add(cachedItem);
                }
            }

            return searchExactItems.Concat(aliasExactItems).Distinct();
        }

        public IEnumerable<IItemDisplayModel> GetAllInventoryItems()
        {
            // Returns an empty list rather than null when nothing usable is cached.
            if (AllCachedItemDisplayModels == null || !AllCachedItemDisplayModels.Any())
            {
                return new List<IItemDisplayModel>();
            }

            // Alias tag items are excluded from inventory results.
            return AllCachedItemDisplayModels.Where(x => x.Item.ItemType != ItemType.AliasTag);
        }

        #endregion



        #region Private Methods

        protected override void OnCacheAll()
        {
            // Passes a null query instead of the base's all-model query. The returned list is
            // discarded, because OnExecuteQuery and MapModels have already cached the rows and the
            // base override has raised LatestTimeStamp.
            base.OnExecuteCacheQuery(null);
        }

        protected override IEnumerable<IItemDisplayModel> OnExecuteQuery(string query)
        {
            // Runs the SQL as plain text through ItemService and turns each row into a cached
            // display model.
            var itemList = MainFactory.Instance.StoreEntityFramework.ItemService.QueryBy<ItemModel>(query, CommandType.Text);

            return MapModels(itemList);
        }

        private IEnumerable<IItemDisplayModel> AllCachedItemDisplayModels
        {
            get
            {
                // Items with a blank lookup code are left out of inventory listings.
                return AllCachedModels.Where(x => !string.IsNullOrWhiteSpace(x.Item.ItemLookupCode)).Distinct();
            }
        }

        /// <summary>
        /// Besides returning the list, it caches each model and raises LatestTimeStamp. Any query
        /// run through OnExecuteQuery, including the base's incremental update, therefore also
        /// refreshes the cache.
        /// </summary>
        private IList<ItemDisplayModel> MapModels(IList<ItemModel> itemList)
        {
            IList<ItemDisplayModel> items = new List<ItemDisplayModel>();

            foreach (var item in itemList)
            {
                // Update or Add same Id item to cached
                var model = new ItemDisplayModel(item);
                items.Add(model);
                DataCachedManager.AddModel(model.Item.Id, model);
            }

            // items is never null here, so only the empty check matters.
            if (items != null && items.Any())
            {
                LatestTimeStamp = Math.Max(LatestTimeStamp, items.Max(x => x.DBTimeStamp));
            }

            return items;
        }

        #endregion
    }
}
