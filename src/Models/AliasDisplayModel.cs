/*
 * Wraps an alias entity for display and caching. The constructor turns the entity's database
 * timestamp bytes into a ulong through DataMapping. CanCache always returns true, so
 * DataCachedManager.AddModel stores every instance.
 */
using SelneRia.POS.Core.Shared.BaseClasses;

using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models
{
    public class AliasDisplayModel : BaseDisplayModel<AliasModel>, IAliasDisplayModel
    {
        public AliasDisplayModel(AliasModel aliasModel)
        {
            this.Alias = aliasModel;
            this.DBTimeStamp = DataMapping.TimeStampToULong(((CommonModel)aliasModel).DBTimeStamp);
        }
        /// <summary>
        /// Leaves Alias null and DBTimeStamp at 0.
        /// </summary>
        public AliasDisplayModel()
        {
        }

        public AliasModel Alias { get; set; }

        public bool CanCache
        {
            get { return true; }
        }

        public ulong DBTimeStamp { get; set; }
    }
}
