/*
 * Cacheable factory for alias display models that also looks up the aliases matching a search
 * criteria string.
 */
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using System.Collections.Generic;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Factories
{
    public interface IAliasFactory : ICacheableFactory<IAliasDisplayModel>
    {
        IEnumerable<IAliasDisplayModel> GetAliasesByCriteria(string searchCriteria);
    }
}
