/*
 * Pairs a supplier entity with an IsChecked flag used for selection in lists; only the wrapper
 * holds the flag, setting it raises a change notification, and the entity can be replaced only
 * from inside the class.
 */
using SelneRia.POS.Core.Shared.BaseClasses;

using MELDADEX.Store.Core.EntityFramework.Models;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models
{
    public class SupplierExtendedModel : BaseModel
    {
        public SupplierExtendedModel(SupplierModel supplier)
        {
            this.SupplierModel = supplier;

        }

        public SupplierModel SupplierModel { get; private set; }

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
    }
}
