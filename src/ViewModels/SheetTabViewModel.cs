/*
 * Holds the open sheet tabs and the selected one: the first tab is the inventory list and any
 * later ones are count view models. Every change of the selection raises both PropertyChanged and
 * the Changed event. CloseCommand either saves the selected count through its OK command or
 * removes the tab and falls back to the first one.
 */
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;
using SelneRia.POS.Core.Shared.BaseClasses;
using SelneRia.POS.Core.Shared.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Web;
using System.Windows;
using System.Windows.Input;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels
{
    public class SheetTabViewModel : BaseViewModel
    {
        private BaseViewModel selectedTabItem;
        private MainViewModel mainViewModel;

        /// <summary>
        /// Starts with an empty handler so the event can be raised without checking for
        /// subscribers.
        /// </summary>
        public event EventHandler Changed = delegate { };

        public SheetTabViewModel(MainViewModel mainViewModel)
        {
            this.mainViewModel = mainViewModel;
        }

        private ObservableCollection<BaseViewModel> tabItemCollection = new ObservableCollection<BaseViewModel>();

        public ObservableCollection<BaseViewModel> TabItemCollection
        {
            get
            {
                return this.tabItemCollection;
            }
            set
            {
                this.tabItemCollection = value;
                NotifyPropertyChanged("TabItemCollection");
            }
        }

        public BaseViewModel SelectedTabItem
        {
            get
            {
                return this.selectedTabItem;
            }
            set
            {
                this.selectedTabItem = value;
                NotifyPropertyChanged("SelectedTabItem");
                // Raised after the property notification, on every assignment, even when the same
                // tab is set again.
                Changed(this, EventArgs.Empty);
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                if (this.closeCommand == null)
                {
                    this.closeCommand = new RelayCommand(this.ExecuteCloseCommand);
                }

                return this.closeCommand;
            }
        }

        private void ExecuteCloseCommand(object parameter = null)
        {
            // In view-only mode no prompt is shown and the tab is simply closed.
            if (!MainFactory.Instance.ViewOnly &&
                MessageBox.Show(UXResources.SaveChangesMessage, 
                    UXResources.MELDADEXStoreMngCaption,
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {

                ((PhysicalInventoryCountViewModel)this.SelectedTabItem).OkCommand.Execute(this);
            }
            else
            {
                // Answering No discards the tab, and the selection falls back to the inventory
                // list tab, which must still be at index 0.
                this.TabItemCollection.Remove(SelectedTabItem);
                SelectedTabItem = TabItemCollection[0];
            }
        }

        private RelayCommand closeCommand;
    }
}
