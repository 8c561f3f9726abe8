/*
 * Pairs a department entity with an IsChecked selection flag that raises a change notification;
 * the flag is held only here, never on the entity, and the entity can be replaced only from inside
 * the class.
 */
using SelneRia.POS.Core.Shared.BaseClasses;

using MELDADEX.Store.Core.EntityFramework.Models;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models
{
    public class DepartmentExtendedModel : BaseModel
    {
        public DepartmentExtendedModel(DepartmentModel departmentModel)
        {
            this.DepartmentModel = departmentModel;
        }

        public DepartmentModel DepartmentModel { get; private set; }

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
