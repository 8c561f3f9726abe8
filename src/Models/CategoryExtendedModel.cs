/*
 * Pairs a category entity with an IsChecked flag for list selection; the flag raises a change
 * notification and lives only on this wrapper, and the entity can be replaced only from inside the
 * class.
 */
using SelneRia.POS.Core.Shared.BaseClasses;

using MELDADEX.Store.Core.EntityFramework.Models;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models
{
    public class CategoryExtendedModel : BaseModel
    {
        public CategoryExtendedModel(CategoryModel categoryModel)
        {
            this.CategoryModel = categoryModel;
        }

        public CategoryModel CategoryModel { get; private set; }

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
