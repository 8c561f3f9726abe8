/*
 * Holds one item's count during a physical inventory and keeps it tied to the entry that gets
 * stored. It is built either from a saved entry, whose item is then fetched through ItemFactory,
 * or from an item, for which a fresh entry is made with the item's id, current quantity, price and
 * cost. QuantityCounted writes through to the entry, so the entry must exist before that property
 * is set.
 */
using System;

using SelneRia.POS.Core.Shared.BaseClasses;

using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Factories;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models
{
    public partial class PhysicalInventoryCountModel : BaseModel
    {
        public PhysicalInventoryCountModel(PhysicalInventoryEntryModel physicalInventoryEntry) : this()
        {
            this.PhysicalInventoryEntry = physicalInventoryEntry;
            this.QuantityCounted = PhysicalInventoryEntry.QuantityCounted;
            this.CountTime = PhysicalInventoryEntry.CountTime;
            // Item ends up null when ItemFactory finds no item with the entry's ItemId.
            LoadItem();
        }

        public PhysicalInventoryCountModel(ItemModel item) : this()
        {
            this.Item = item;
            this.PhysicalInventoryEntry = new PhysicalInventoryEntryModel()
                                              {
                                                 ItemId = Item.Id,
                                                 QuantityRefreshed = Item.Quantity,
                                                 Price = Item.Price,
                                                 Cost = Item.Cost
                                                        };
            // Copies the new entry's default count so the model and the entry start equal.
            this.QuantityCounted = PhysicalInventoryEntry.QuantityCounted;
            this.CountTime = PhysicalInventoryEntry.CountTime;
        }

        public PhysicalInventoryCountModel()
        {
        }

        public ItemModel Item { get; set; }

        public PhysicalInventoryEntryModel PhysicalInventoryEntry { get; set; }

        private double quanityCounted;
        public double QuantityCounted
        {
            get { return this.quanityCounted; }
            // Writing through keeps the entry's count in step with what the screen shows; after
            // the parameterless constructor the entry is null, so this setter throws until
            // PhysicalInventoryEntry is assigned.
            set
            {
                this.quanityCounted = value;
                this.PhysicalInventoryEntry.QuantityCounted = value;
                this.NotifyPropertyChanged("QuantityCounted");
            }
        }

        private DateTime? countTime;
        public DateTime? CountTime
        {
            get
            {
                return this.countTime;
            }
            // Unlike QuantityCounted, this changes only the field here, not the entry.
            set
            {
                this.countTime = value;
                this.NotifyPropertyChanged("CountTime");
            }
        }

        private void LoadItem()
        {
            this.Item = ItemFactory.Instance.GetByID(this.PhysicalInventoryEntry.ItemId)?.Item;
        }
    }
}
