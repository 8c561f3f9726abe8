/*
 * Backs the item lookup dialog opened from the quick scan screen. On creation and on refresh it
 * forces the item cache to update, then fills EntityList through a search. A blank SearchValue
 * gives the whole inventory list; any other value gives the factory's criteria match. OK hands the
 * selected item back to the owning ItemQuickScanViewModel and Cancel clears that view model's
 * selection; both then raise RequestClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using SelneRia.POS.Core.Shared.Commands;

using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Factories;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.PhysicalInventory;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.Item
{
    public class ItemDisplayViewModel : BaseViewModel<IItemDisplayModel>
    {
        private ItemQuickScanViewModel itemQuickScanViewModel;

        public ItemDisplayViewModel(ItemQuickScanViewModel itemQuickScanViewModel)
        {
            this.itemQuickScanViewModel = itemQuickScanViewModel;
            // This is copied before PopulateAllEntity runs, so the first search uses the quick
            // scan text.
            SearchValue = this.itemQuickScanViewModel.SearchValue;
            PopulateAllEntity();
        }

        #region Properties
        public event EventHandler<Object> RequestClose;
        public string Title { get { return title; } }
        public string SearchValue
        {
            get { return searchValue; }
            set
            {
                searchValue = value;
                this.NotifyPropertyChanged("SearchValue");
            }
        }
        public int EntryCount
        {
            get { return this.entryCount; }
            set
            {
                this.entryCount = value;
                this.NotifyPropertyChanged("EntryCount");
            }
        }
        
        /// <summary>
        /// Each command is created once, on first access, and then reused.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (this.okCommand == null)
                {
                    this.okCommand = new RelayCommand(ExecuteOkCommand);
                }

                return this.okCommand;
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    this.cancelCommand = new RelayCommand(OnCancel);
                }

                return this.cancelCommand;
            }
        }
        public ICommand SearchCommand
        {
            get
            {
                if (this.searchCommand == null)
                {
                    this.searchCommand = new RelayCommand(ExecuteSearchCommand);
                }

                return this.searchCommand;
            }
        }
        public ICommand RefreshCommand
        {
            get
            {
                if (this.refreshCommand == null)
                {
                    this.refreshCommand = new RelayCommand(ExecuteRefreshCommand);
                }

                return this.refreshCommand;
            }
        }
        #endregion
        #region Fields
        private readonly string title = "Items";
        private int entryCount;
        private string searchValue = string.Empty;
        private List<IItemDisplayModel> initialEntityList;

        #region Commands
        private RelayCommand okCommand;
        private RelayCommand cancelCommand;
        private RelayCommand searchCommand;
        private RelayCommand refreshCommand;
        #endregion
        #endregion

        #region Protected method
        public override void PopulateAllEntity()
        {
            // The forced cache update runs before the list is filled, and the search below then
            // replaces whatever the base call put in EntityList.
            ItemFactory.Instance.ForceUpdateCached();
            base.PopulateAllEntity();
            ExecuteSearchCommand(null);
        }
        #endregion

        #region Private Method
        private void OnCancel(object parameter = null)
        {
            // Clearing the quick scan selection makes its Accept fall back to the typed search
            // text.
            itemQuickScanViewModel.SelectedItem = null;
            ExecuteCancelCommand();
        }

        private void ExecuteOkCommand(object parameter)
        {
            if (this.SelectedItem != null)
            {
                // Order matters: setting the quick scan SearchValue clears its SelectedItem, so
                // the item has to be assigned afterwards.
                itemQuickScanViewModel.SearchValue = SelectedItem.Item.ItemLookupCode;
                itemQuickScanViewModel.SelectedItem = SelectedItem.Item;
            }

            ExecuteCancelCommand();
        }

        private void ExecuteCancelCommand()
        {
            // With no subscriber the call does nothing.
            if (this.RequestClose != null)
            {
                this.RequestClose(this, EventArgs.Empty);
            }
        }

        private void ExecuteSearchCommand(object parameter)
        {
            this.SearchByCriteria();
        }

        private void ExecuteRefreshCommand(object parameter)
        {
            // Clearing the text first makes the refill show the whole inventory list.
            this.SearchValue = string.Empty;
            this.PopulateAllEntity();
        }

        private void SearchByCriteria()
        {
            // Text made only of whitespace counts as blank and lists every inventory item.
            if (!string.IsNullOrWhiteSpace(SearchValue))
            {

                EntityList = new System.Collections.ObjectModel.ObservableCollection<IItemDisplayModel>(
                    ItemFactory.Instance.GetItemsByCriteria(SearchValue, true, false));
            }
            else
            {
                EntityList = new System.Collections.ObjectModel.ObservableCollection<IItemDisplayModel>(
                    ItemFactory.Instance.GetAllInventoryItems());
            }

            // SelectedItem becomes the first row, or null when nothing matches, so OK on an empty
            // result changes nothing on the quick scan.
            EntryCount = EntityList.Count();
            SelectedItem = EntityList.FirstOrDefault();
        }
        #endregion
    }
}
