/*
 * Holds the list of filter strings for the create-count dialog, together with commands to set and
 * clear it. Set Filter creates a single FilterViewModel on first use, passing this object, and
 * reuses it for every modal FilterView, so its state persists between openings. Clear empties both
 * that view model's FilterCollection and this list. The create dialog treats an empty
 * FilterSpecificationCollection as having no filter.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using SelneRia.POS.Core.Shared.Commands;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Views;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels
{
    /// <summary>
    ///  Represents the view model logic for the Filter Specification window.
    /// </summary>
    public class FilterSpecificationViewModel:BaseViewModel<string>
    {
        #region Constants

        private const string FilterSpecificationTitle= "Filter Specification";

        #endregion Constants

        #region Fields

        private FilterViewModel filterViewModel;
        private RelayCommand setFilterCommand;
        private RelayCommand clearFilterCommand;

        #endregion Fields

        #region Constructors

        public FilterSpecificationViewModel()
        {

        }

        #endregion Constructors

        #region Properties

        /// <summary>
        ///  Gets or sets the Filter view model object.
        /// </summary>
        public FilterViewModel FilterViewModel
        {
            get { return filterViewModel; }
            set
            {
                filterViewModel = value;
                NotifyPropertyChanged("FilterViewModel");
            }

        }

        /// <summary>
        ///  Filter Specification window title.
        /// </summary>
        public string Title
        {
            get { return FilterSpecificationTitle; }
        }

        /// <summary>
        /// Starts as an empty collection rather than null, so the Count check in the create dialog
        /// works before any filter is set.
        /// </summary>
        private ObservableCollection<string> filterSpecificationCollection=new ObservableCollection<string>();
        /// <summary>
        ///  Gets or sets the Selected filter specification collection.
        /// </summary>
        public ObservableCollection<string> FilterSpecificationCollection
        {
            get{ return filterSpecificationCollection;}
            set
            {
                filterSpecificationCollection = value;
                NotifyPropertyChanged("FilterSpecificationCollection");
            }
        }

        /// <summary>
        /// Gets the Set Filter Command.
        /// </summary>
        public ICommand SetFilterCommand
        {
            get
            {
                // Both commands are created on first access and cached. They take no can-execute
                // check here.
                return setFilterCommand ?? (setFilterCommand = new RelayCommand(ExecuteSetFilterCommand));
            }
        }
        /// <summary>
        /// Gets the Clear Filter Command.
        /// </summary>
        public ICommand ClearFilterCommand
        {
            get
            {
                return clearFilterCommand ?? (clearFilterCommand = new RelayCommand(ExecuteClearFilterCommand));
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Opens the filter window.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        private void ExecuteSetFilterCommand(object parameter=null)
        {
            // The filter view model is created only once, so filters entered earlier are still
            // present when the window opens again.
            if (FilterViewModel==null)
            {
                FilterViewModel=new FilterViewModel(this);
            }
            var filterView=new FilterView(FilterViewModel);
            // ShowDialog blocks until the filter window closes.
            filterView.ShowDialog();
        }

        private void ExecuteClearFilterCommand(object parameter)
        {
            // FilterViewModel is still null if Set Filter was never run; in that case only this
            // view model's own list is cleared.
            if (FilterViewModel!=null)
            {
                FilterViewModel.FilterCollection.Clear();
            }

            FilterSpecificationCollection.Clear();
        }

        #endregion Methods


    }
}
