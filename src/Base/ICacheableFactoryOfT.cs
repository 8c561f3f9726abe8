/*
 * Extends the factory contract for cacheable models, adding a list of cached models that have been
 * updated.
 */
using SelneRia.POS.Core.Shared.BaseClasses;
using System.Collections.Generic;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Base
{
    public interface ICacheableFactory<Tinterface> : IFactory<Tinterface>, ICacheableFactory where Tinterface : ICacheableModel
    {
        IList<Tinterface> UpdatedCachedModels { get; }
    }
}
