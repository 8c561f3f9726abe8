/*
 * Cacheable factory for item display models that offers several searches driven by a criteria
 * string, plus a fetch of all inventory items.
 */
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using System.Collections.Generic;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Factories
{
    public interface IItemFactory : ICacheableFactory<IItemDisplayModel>
    {
        /// <summary>
        /// With the defaults, a call selects a contain search rather than an exact search.
        /// </summary>
        IEnumerable<IItemDisplayModel> GetItemsByCriteria(string searchCriteria, bool isContainSearch = true, bool isExactSearch = false);
        IEnumerable<IItemDisplayModel> GetItemsByContainSearch(string searchCriteria);
        IEnumerable<IItemDisplayModel> GetItemsByExactSearch(string searchCriteria, bool getRelatedItem = false);
        IEnumerable<IItemDisplayModel> GetAllInventoryItems();
    }
}
