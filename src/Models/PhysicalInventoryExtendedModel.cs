/*
 * Wraps a physical inventory record for list screens. Code, Status and LastRefresh are mirrored as
 * change-notifying properties whose setters also write the value back into the wrapped record.
 * Status is kept as an int on the record and as a PhysicalInventoryStatus enum here: it is cast on
 * load and converted back with Convert.ToInt32 on set. IsChecked is a selection flag held only on
 * the wrapper.
 */
using System;

using SelneRia.POS.Core.Shared.BaseClasses;

using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models
{
    public class PhysicalInventoryExtendedModel : BaseModel
    {
        /// <summary>
        /// Builds a new empty record; Code is not copied from it, so the wrapper's Code stays null
        /// until it is set.
        /// </summary>
        public PhysicalInventoryExtendedModel()
        {
            this.PhysicalInventoryModel = new PhysicalInventoryModel();
            this.Status = (PhysicalInventoryStatus)PhysicalInventoryModel.Status;
            this.LastRefresh = PhysicalInventoryModel.LastRefresh;
        }

        public PhysicalInventoryExtendedModel(PhysicalInventoryModel physicalInventoryModel)
        {
            this.PhysicalInventoryModel = physicalInventoryModel;
            this.Code = PhysicalInventoryModel.Code;
            // Assigning through the setters writes the same values back into the record. The
            // int-to-enum cast and Convert.ToInt32 round-trip leave the stored number unchanged,
            // so 2 stays 2.
            this.Status = (PhysicalInventoryStatus)PhysicalInventoryModel.Status;
            this.LastRefresh = PhysicalInventoryModel.LastRefresh;
        }

        public PhysicalInventoryModel PhysicalInventoryModel { get; private set; }

        private bool isChecked;

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                this.NotifyPropertyChanged("IsChecked");
            }
        }

        private string code;
        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
                this.PhysicalInventoryModel.Code = code;
                this.NotifyPropertyChanged("Code");
            }
        }

        private PhysicalInventoryStatus status;
        public PhysicalInventoryStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                this.PhysicalInventoryModel.Status = Convert.ToInt32(status);
                this.NotifyPropertyChanged("Status");
            }
        }

        /// <summary>
        /// A plain auto-property, so assigning it raises no change notification, unlike the other
        /// properties.
        /// </summary>
        public string StatusText { get; set; }

        private DateTime? lastRefresh;
        public DateTime? LastRefresh
        {
            get
            {
                return lastRefresh;
            }
            set
            {
                lastRefresh = value;
                this.PhysicalInventoryModel.LastRefresh = lastRefresh;
                this.NotifyPropertyChanged("LastRefresh");
            }
        }

        private void SetStatusText(int statusNumber)
        {
            switch (statusNumber)
            {
                case (int)PhysicalInventoryStatus.Open: StatusText = "Open"; break;
                case (int)PhysicalInventoryStatus.Calculated: StatusText = "Calculated"; break;
                default: StatusText = "Closed"; break;
            }
        }
    }
}
