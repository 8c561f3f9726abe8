/*
 * Keeps the ribbon's selected tab and its IsCalculated and IsCounted flags in step with the sheet
 * tab shown. The constructor listens to property changes on the tab that is selected when it runs,
 * and the count view model setter listens for that count's calculated-state changes. Both paths
 * end in HandleSelectedSheetTabItemChanged. That method picks Home for the first tab and
 * Calculated or Counted for a count tab. Choosing the Home ribbon tab in turn sends the sheet back
 * to its first tab.
 */
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;
using SelneRia.POS.Core.Shared.BaseClasses;
using System;
using System.ComponentModel;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.Ribbon
{
    public class RibbonToolbarMenuViewModel : BaseViewModel
    {
        #region Private Variables

        private int selectedTabIndex;
        private bool isCounted;
        private bool isCalculated;
        private PhysicalInventoryViewModel physicalInventoryViewModel;
        private PhysicalInventoryCountViewModel physicalInventoryCountViewModel;
        private SheetTabViewModel sheetTabViewModel;

        #endregion

        public RibbonToolbarMenuViewModel(SheetTabViewModel sheetTabViewModel, PhysicalInventoryViewModel physicalInventoryViewModel, PhysicalInventoryCountViewModel physicalInventoryCountViewModel)
        {
            this.SheetTabViewModel = sheetTabViewModel;
            this.PhysicalInventoryViewModel = physicalInventoryViewModel;
            this.PhysicalInventoryCountViewModel = physicalInventoryCountViewModel;
            // Subscribes to the selected tab object as it is now, which must not be null. A later
            // change of the selected tab does not move this subscription.
            this.sheetTabViewModel.SelectedTabItem.PropertyChanged += HandleSelectedSheetTabItemChanged;
        }

        #region Public Properties 

        public PhysicalInventoryViewModel PhysicalInventoryViewModel
        {
            get { return physicalInventoryViewModel; }
            set { physicalInventoryViewModel = value; NotifyPropertyChanged("PhysicalInventoryViewModel"); }
        }

        public PhysicalInventoryCountViewModel PhysicalInventoryCountViewModel
        {
            get { return physicalInventoryCountViewModel; }
            set
            {
                physicalInventoryCountViewModel = value;
                if (physicalInventoryCountViewModel != null)
                {
                    // Each assignment of a non-null count view model adds a handler, so a change
                    // in its calculated state updates the ribbon.
                    this.PhysicalInventoryCountViewModel.IsCalculatedStateChanged += UpdateIsCalculatedProperty;
                }
                NotifyPropertyChanged("PhysicalInventoryCountViewModel");
            }
        }

        public SheetTabViewModel SheetTabViewModel
        {
            get { return sheetTabViewModel; }
            set { sheetTabViewModel = value; NotifyPropertyChanged("SheetTabViewModel"); }
        }

        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                selectedTabIndex = value;
                // The index is read as a TabEnum value, and selecting Home returns the sheet to
                // its first tab, the inventory list, unless it is already shown.
                TabEnum selectedTabName = (TabEnum)selectedTabIndex;
                if (selectedTabName == TabEnum.Home && this.SheetTabViewModel.SelectedTabItem != this.SheetTabViewModel.TabItemCollection[0])
                {
                    this.SheetTabViewModel.SelectedTabItem = this.SheetTabViewModel.TabItemCollection[0];
                }
                NotifyPropertyChanged("SelectedTabIndex");
            }
        }

        public bool IsCalculated
        {
            get { return isCalculated; }
            // Setting IsCalculated always sets IsCounted to the opposite value, e.g. true gives
            // IsCounted false.
            set { isCalculated = value; IsCounted = !isCalculated; NotifyPropertyChanged("IsCalculated"); }
        }

        public bool IsCounted
        {
            get { return isCounted; }
            set { isCounted = value; NotifyPropertyChanged("IsCounted"); }
        }

        #endregion

        #region Methods

        private void HandleSelectedSheetTabItemChanged(Object sender, PropertyChangedEventArgs e)
        {

            // Index 0 is the inventory list tab, so the ribbon shows Home and both flags are
            // cleared.
            if (this.SheetTabViewModel.TabItemCollection.IndexOf(this.SheetTabViewModel.SelectedTabItem) == 0)
            {
                SelectedTabIndex = (int)TabEnum.Home;
                IsCalculated = false;
                // Needed because setting IsCalculated to false has just set IsCounted to true.
                IsCounted = false;
            }
            else
            {
                // Any tab other than the first is treated as a count view model; its calculated
                // state picks the Calculated or Counted ribbon tab.
                IsCalculated = ((PhysicalInventoryCountViewModel)this.SheetTabViewModel.SelectedTabItem).IsCalculated;
                SelectedTabIndex = IsCalculated ? (int)TabEnum.Calculated : (int)TabEnum.Counted;
            }
        }

        private void UpdateIsCalculatedProperty(object sender, EventArgs e)
        {
            // Copies the state from the count view model, then reruns the tab logic so the ribbon
            // tab index follows it.
            IsCalculated = this.PhysicalInventoryCountViewModel.IsCalculated;
            HandleSelectedSheetTabItemChanged(this, new PropertyChangedEventArgs("IsCalculated"));
        }

        #endregion
    }
}
