/*
 * Drives the quick scan screen, which adds counted quantities to the rows of a
 * PhysicalInventoryCountViewModel. Accept takes the item picked in the lookup, or else runs an
 * exact search on the typed code. It checks that the item is an inventory item, adds Quantity to
 * that item's count row (creating the row if needed) and resets the inputs. Lookup opens the
 * ItemDisplayViewModel dialog modally, and the dialog writes its choice back into SearchValue and
 * SelectedItem.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using SelneRia.POS.Core.Shared.Commands;

using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Factories;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.Item;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Views.Item;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.PhysicalInventory
{
    public partial class ItemQuickScanViewModel : BaseViewModel<ItemModel>
    {
        #region Fields
        private readonly PhysicalInventoryCountViewModel physicalInventoryCountViewModel;
        private ItemDisplayViewModel itemDisplayViewModel;

        #region Commands
        private RelayCommand acceptCommand;
        private RelayCommand lookupCommand;
        private RelayCommand doneCommand;
        #endregion
        #endregion
        #region Properties
        public string Title { get { return this.title; } }
        private readonly string title = "Quick Scan";
        public double? Quantity
        {
            get
            {
                return this.quantity;
            }
            set
            {
                // A cleared box becomes 0, so Quantity is never null and Accept can read
                // Quantity.Value.
                if (!value.HasValue)
                {
                    value = 0;
                }

                this.quantity = value;
                this.NotifyPropertyChanged("Quantity");
            }
        }
        /// <summary>
        /// Starts at 1, so a plain scan counts one unit.
        /// </summary>
        private double? quantity = 1;
        public string SearchValue
        {
            get { return this.searchValue; }
            set
            {
                this.searchValue = value;

                // Any edit to the code discards an item picked in the lookup dialog, so Accept
                // then searches on the new text.
                this.SelectedItem = null;
                this.NotifyPropertyChanged("SearchValue");
            }
        }

        private string searchValue = string.Empty;

        public event EventHandler<Object> RequestClose;

        public ICommand AcceptCommand
        {
            get
            {
                if (this.acceptCommand == null)
                {
                    this.acceptCommand = new RelayCommand(ExecuteAcceptCommand);
                }

                return this.acceptCommand;
            }
        }
        public ICommand LookupCommand
        {
            get
            {
                if (this.lookupCommand == null)
                {
                    this.lookupCommand = new RelayCommand(ExecuteLookupCommand);
                }

                return this.lookupCommand;
            }
        }
        public ICommand DoneCommand
        {
            get
            {
                if (this.doneCommand == null)
                {
                    this.doneCommand = new RelayCommand(ExecuteCancelCommand);
                }

                return this.doneCommand;
            }
        }
        #endregion

        #region Constructor
        public ItemQuickScanViewModel(PhysicalInventoryCountViewModel physicalInventoryCountViewModel)
        {
            this.physicalInventoryCountViewModel = physicalInventoryCountViewModel;
        }

        #endregion
        private void ExecuteAcceptCommand(object parameter)
        {
            var item = this.SelectedItem;
            if (item == null)
            {
                var items = ItemFactory.Instance.GetItemsByExactSearch(this.SearchValue).ToList();
                // Prefers a result whose lookup code equals the text, ignoring case, and falls
                // back to the first result of the search.
                item = (items.FirstOrDefault(MatchesSearchValue) ?? items.FirstOrDefault())?.Item;
            }

            if (item == null)
            {
                MessageBox.Show(UXResources.NonExistentItemValidationMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.OK);
                return;
            }

            // Items outside the inventory list are rejected even when they exist.
            if (!ItemFactory.Instance.GetAllInventoryItems().Any(x => x.Item.Id == item.Id))
            {
                MessageBox.Show(UXResources.NonInventoryItemValidationMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.OK);
                return;
            }

            // Rows are matched by item Id, so scanning an item again adds to its existing row
            // instead of creating another.
            var physicalInventoryCount = this.physicalInventoryCountViewModel.PhysicalInventoryCountCollection.FirstOrDefault(x => x.Item.Id == item.Id);
            if (physicalInventoryCount == null)
            {
                physicalInventoryCount = new PhysicalInventoryCountModel(item);
                this.physicalInventoryCountViewModel.PhysicalInventoryCountCollection.Add(physicalInventoryCount);
                this.physicalInventoryCountViewModel.EntryCount = this.physicalInventoryCountViewModel.PhysicalInventoryCountCollection.Count;
            }

            // Counts accumulate: a row at 3 with a Quantity of 2 becomes 5. Setting
            // QuantityCounted also writes the total into the row's entry.
            physicalInventoryCount.QuantityCounted += this.Quantity.Value;
            physicalInventoryCount.CountTime = DateTime.Now;
            // Resets the code to empty, which also clears SelectedItem, and sets Quantity back to
            // 1.
            this.ClearInputValues();
        }

        private void ExecuteLookupCommand(object parameter)
        {
            // The dialog view model is built once and reused. On later opens it receives the
            // current text and reruns its search instead of being rebuilt.
            if (this.itemDisplayViewModel == null)
            {
                this.itemDisplayViewModel = new ItemDisplayViewModel(this) { SearchValue = this.SearchValue };
            }
            else
            {
                this.itemDisplayViewModel.SearchValue = this.SearchValue;
                this.itemDisplayViewModel.SearchCommand.Execute(null);
            }

            var itemListView = new ItemListView(itemDisplayViewModel);
            // ShowDialog blocks until the dialog closes, so its OK choice is already in
            // SelectedItem when this call returns.
            itemListView.ShowDialog();
        }

        private void ExecuteCancelCommand(object parameter)
        {
            // With no subscriber this does nothing.
            if (this.RequestClose != null)
            {
                this.RequestClose(this, EventArgs.Empty);
            }
        }
        private void ClearInputValues()
        {
            this.SearchValue = string.Empty;
            this.Quantity = 1;
        }

        private bool MatchesSearchValue(IItemDisplayModel x)
        {
            return x.Item.ItemLookupCode.Equals(this.SearchValue, StringComparison.OrdinalIgnoreCase);
        }
    }
}
