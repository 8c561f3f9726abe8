/*
 * Builds the main window's state: a physical inventory view model is created, filled and placed as
 * the first tab of a sheet tab host, and a ribbon view model is bound to both. When the selected
 * tab changes, the ribbon switches to Home for the first tab. For any other tab, which is treated
 * as a count view, it switches to Calculated or Counted. On window close, an open count tab may be
 * saved first, and the close is cancelled if the save leaves anything other than the inventory
 * view selected.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using SelneRia.POS.Core.Shared.BaseClasses;
    using Enums;
    using Ribbon;

    public class MainViewModel : BaseViewModel, IMainViewModel
    {
        const string FormTitle = "Physical Inventory";

        private bool isBusy;
        private string busyMessage;

        private RibbonToolbarMenuViewModel ribbonToolbarMenuViewModel;
        private SheetTabViewModel sheetTabViewModel;

        private PhysicalInventoryViewModel physicalInventoryViewModel;

        public MainViewModel()
        {
            PhysicalInventoryViewModel = new PhysicalInventoryViewModel(this);
            PhysicalInventoryViewModel.PopulateAllEntity();
            NotifyPropertyChanged("PhysicalInventoryViewModel");

            SheetTabViewModel = new SheetTabViewModel(this);
            // Adds the instance just assigned through the property. As the first entry it holds
            // index 0, which HandleSelectedTabItemChanged treats as the home tab.
            SheetTabViewModel.TabItemCollection.Add(physicalInventoryViewModel);
            SheetTabViewModel.SelectedTabItem = physicalInventoryViewModel;
            RibbonToolbarMenuViewModel = new RibbonToolbarMenuViewModel(SheetTabViewModel, PhysicalInventoryViewModel, null);
            // Attached last, after the ribbon that the handler writes to exists.
            SheetTabViewModel.Changed += HandleSelectedTabItemChanged;
        }

        public string Title => FormTitle;

        public RibbonToolbarMenuViewModel RibbonToolbarMenuViewModel
        {
            get => ribbonToolbarMenuViewModel;
            set
            {
                ribbonToolbarMenuViewModel = value;
                NotifyPropertyChanged("RibbonToolbarMenuViewModel");
            }
        }

        public SheetTabViewModel SheetTabViewModel
        {
            get => sheetTabViewModel;
            set
            {
                sheetTabViewModel = value;
                NotifyPropertyChanged("SheetTabViewModel");
            }
        }

        public PhysicalInventoryViewModel PhysicalInventoryViewModel
        {
            get => physicalInventoryViewModel;
            set
            {
                physicalInventoryViewModel = value;
                NotifyPropertyChanged("PhysicalInventoryViewModel");
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }

        public string BusyMessage
        {
            get => busyMessage;
            set
            {
                busyMessage = value;
                NotifyPropertyChanged("BusyMessage");
            }
        }

        public void ResetBusy()
        {

        }

        public void OnMainWindowClosing(object sender, CancelEventArgs e)
        {
            // With one tab or none open, the window closes without a prompt.
            if (SheetTabViewModel.TabItemCollection.Count <= 1)
            {
                return;
            }

            // Compares the exact type. Any other selected tab, or a No answer, lets the window
            // close.
            if (SheetTabViewModel.SelectedTabItem.GetType() == typeof(PhysicalInventoryCountViewModel))
            {
                MessageBoxResult result = MessageBox.Show(UXResources.SaveChangesMessage, UXResources.MELDADEXStoreMngCaption, MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    ((PhysicalInventoryCountViewModel)SheetTabViewModel.SelectedTabItem).OkCommand.Execute(this);
                    // If the Ok command leaves anything other than the inventory view selected,
                    // the close is cancelled and the window stays open.
                    if (SheetTabViewModel.SelectedTabItem.GetType() != typeof(PhysicalInventoryViewModel))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private void HandleSelectedTabItemChanged(object sender, EventArgs e)
        {
            // Any tab other than the first is cast to PhysicalInventoryCountViewModel, so every
            // tab after index 0 must be of that type or the cast throws. A null selection changes
            // nothing.
            if (SheetTabViewModel.SelectedTabItem != null && SheetTabViewModel.TabItemCollection.IndexOf(SheetTabViewModel.SelectedTabItem) != 0)
            {
                RibbonToolbarMenuViewModel.IsCalculated = ((PhysicalInventoryCountViewModel)SheetTabViewModel.SelectedTabItem).IsCalculated;
                // A count view whose IsCalculated is true opens the Calculated ribbon tab, and
                // otherwise the Counted tab.
                RibbonToolbarMenuViewModel.SelectedTabIndex = RibbonToolbarMenuViewModel.IsCalculated ? (int)TabEnum.Calculated : (int)TabEnum.Counted;
                RibbonToolbarMenuViewModel.PhysicalInventoryCountViewModel =
                    (PhysicalInventoryCountViewModel)SheetTabViewModel.SelectedTabItem;
            }
            else if (SheetTabViewModel.SelectedTabItem != null)
            {
                // Selecting the first tab resets the ribbon to Home and clears both flags.
                RibbonToolbarMenuViewModel.SelectedTabIndex = (int)TabEnum.Home;
                RibbonToolbarMenuViewModel.IsCalculated = false;
                RibbonToolbarMenuViewModel.IsCounted = false;
            }
        }
    }
}
