/*
 * Holds one item's count comparison: identity and description, counted versus expected quantities
 * and their delta, a separate quantity, a pre-formatted percentage string and an optional count
 * time, with plain auto-properties and no change notifications.
 */
using System;
using SelneRia.POS.Core.Shared.BaseClasses;
using MELDADEX.APP.Core.Shared.Contracts;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models.PhysicalInventory
{
    public class CalculateModel : BaseModel, IItemQuantity
    {
        public int ItemId { get; set; }

        public string ItemLookupCode { get; set; }

        public string Description { get; set; }

        public double Counted { get; set; }

        public double Expected { get; set; }

        public double Delta { get; set; }

        public double Quantity { get; set; }

        public string DeltaPercentage { get; set; }

        public DateTime? CountTime { get; set; }

        public CalculateModel()
        {

        }
    }
}
