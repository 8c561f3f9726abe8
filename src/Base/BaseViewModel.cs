/*
 * Generic view-model bases: BaseViewModel<T> holds an entity list and the currently selected
 * entity, and raises a change notification on each assignment so bound WPF views refresh.
 * PopulateAllEntity is an empty virtual hook that subclasses override to fill EntityList.
 */
using System.Collections.ObjectModel;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Base
{
    public class BaseDisplayModel<T> : SelneRia.POS.Core.Shared.BaseClasses.BaseModel
    {
    }

    public class BaseViewModel<T> : SelneRia.POS.Core.Shared.BaseClasses.BaseViewModel
    {
        private T selectedItem;

        private ObservableCollection<T> entityList;

        #region Public Properties

        public T SelectedItem
        {
            get { return selectedItem; }

            set
            {
                // The notification fires on every set, even when the new value equals the old one.
                selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        public ObservableCollection<T> EntityList
        {
            get { return entityList; }

            set
            {
                entityList = value;
                NotifyPropertyChanged("EntityList");
            }
        }

        #endregion Public Properties

        #region Pulibc Methods

        /// <summary>
        /// Does nothing here; callers get no data unless a subclass overrides it.
        /// </summary>
        public virtual void PopulateAllEntity()
        {

        }

        #endregion Public Methods
    }
}
