/*
 * Cacheable display model that wraps a settable item entity model.
 */
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models
{
    public interface IItemDisplayModel : ICacheableModel
    {
        ItemModel Item { get; set; }

    }
}
