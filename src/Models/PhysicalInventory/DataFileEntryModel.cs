/*
 * Represents one parsed line of an imported count data file: its line number, item lookup code,
 * optional quantity and count time, and an import status. Only StatusImage raises a change
 * notification, so a bound view refreshes the status image but not the other fields.
 */
using SelneRia.POS.Core.Shared.BaseClasses;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums;
using System;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models.PhysicalInventory
{
    public class DataFileEntryModel : BaseModel
    {
        private string statusImage;
        public string StatusImage
        {
            get
            {
                return statusImage;
            }
            set
            {
                statusImage = value;
                NotifyPropertyChanged("StatusImage");
            }
        }

        public ImportFileDataEntryStatus Status { get; set; }

        public int Line { get; set; }

        public string ItemLookupCode { get; set; }

        public double? Quantity { get; set; }

        public DateTime? CountTime { get; set; }

        public DataFileEntryModel()
        {
        }
    }
}
