// Stand-in for the store data layer (MELDADEX.Store.Core.EntityFramework): the rows of the store's tables.
using System;
using System.Collections.Generic;
using MELDADEX.Store.Core.EntityFramework.Enums;

namespace MELDADEX.Store.Core.EntityFramework.Models
{
    public class CommonModel
    {
        public int Id { get; set; }

        /// <summary>
        /// The row version, most significant byte first, as SQL Server's rowversion.
        /// </summary>
        public byte[] DBTimeStamp { get; set; } = new byte[8];
    }

    public class ItemModel : CommonModel
    {
        public string ItemLookupCode { get; set; }

        public string Description { get; set; }

        public ItemType ItemType { get; set; }

        public bool Inactive { get; set; }

        public double Quantity { get; set; }

        public decimal Price { get; set; }

        public decimal Cost { get; set; }

        public DateTime? LastCounted { get; set; }

        public IList<AliasModel> Aliases { get; set; } = new List<AliasModel>();
    }

    public class AliasModel : CommonModel
    {
        public int ItemId { get; set; }

        public string Alias { get; set; }
    }

    public class PhysicalInventoryModel : CommonModel
    {
        public string Code { get; set; } = string.Empty;

        public string Description { get; set; }

        public int Status { get; set; }

        public DateTime OpenTime { get; set; } = DateTime.Now;

        public DateTime? LastRefresh { get; set; }

        public DateTime? CloseTime { get; set; }

        public IList<PhysicalInventoryEntryModel> PhysicalInventoryEntries { get; set; } = new List<PhysicalInventoryEntryModel>();
    }

    public class PhysicalInventoryEntryModel : CommonModel
    {
        public int PhysicalInventoryId { get; set; }

        public int ItemId { get; set; }

        public int StoreId { get; set; }

        public int ReasonCodeId { get; set; }

        public DateTime? CountTime { get; set; }

        public double QuantityCounted { get; set; }

        public double QuantityRefreshed { get; set; }

        public double QuantitySold { get; set; }

        public double QuantityReturned { get; set; }

        public double QuantityXferIn { get; set; }

        public double QuantityXferOut { get; set; }

        public double QuantityToOffline { get; set; }

        public double QuantityFromOffline { get; set; }

        public double QuantityAdjusted { get; set; }

        public decimal Price { get; set; }

        public decimal Cost { get; set; }
    }

    public class ConfigurationModel : CommonModel
    {
        public int StoreId { get; set; }
    }

    public class ReasonCodeModel : CommonModel
    {
        public int Type { get; set; }
    }

    public class DepartmentModel : CommonModel
    {
        public string Name { get; set; }
    }

    public class CategoryModel : CommonModel
    {
        public string Name { get; set; }
    }

    public class SupplierModel : CommonModel
    {
        public string SupplierName { get; set; }
    }

    public class TransactionEntryModel : CommonModel
    {
        public double Quantity { get; set; }

        public int ReturnReasonCodeID { get; set; }
    }

    public class InventoryTransferLogModel : CommonModel
    {
        public int ItemId { get; set; }

        public int DetailId { get; set; }

        public int StoreId { get; set; }

        public int CashierId { get; set; }

        public int ReasonCodeId { get; set; }

        public int ReferenceId { get; set; }

        public int ReferenceEntryId { get; set; }

        public short Type { get; set; }

        public double Quantity { get; set; }

        public double ComputedQuantity { get; set; }

        public decimal Cost { get; set; }

        public DateTime DateTransferred { get; set; }
    }
}
