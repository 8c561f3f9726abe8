/*
 * Wraps an item entity for display and caching. The constructor turns the entity's database
 * timestamp bytes into a ulong through DataMapping. CanCache always returns true, so
 * DataCachedManager.AddModel stores every instance.
 */
using SelneRia.POS.Core.Shared.BaseClasses;

using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models
{
    public class ItemDisplayModel : BaseDisplayModel<ItemModel>, IItemDisplayModel
    {
        public ItemDisplayModel(ItemModel itemModel)
        {
            this.Item = itemModel;
            this.DBTimeStamp = DataMapping.TimeStampToULong(((CommonModel)itemModel).DBTimeStamp);
        }
        public ItemDisplayModel()
        {
        }

        public ItemModel Item { get; set; }

        /// <summary>
        /// Neither constructor sets this, so it stays 0 until a caller assigns it.
        /// </summary>
        public double AvailableQuantity { get; set; }

        public bool CanCache
        {
            get
            {
                return true;
            }
        }

        public ulong DBTimeStamp { get; set; }
    }
}
