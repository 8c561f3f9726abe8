/*
 * Backs the physical inventory list screen: it loads every count from the store, filters it by
 * code, and drives the commands that create, edit, copy, delete and merge counts.
 * PopulateAllEntity keeps a full unfiltered list. SearchValue builds the displayed EntityList and
 * EntryCount from that list, so a search needs a prior load. Edit, copy and merge read entries
 * from the store by the count's Id. They then open a PhysicalInventoryCountViewModel as a tab
 * through MainViewModel's SheetTabViewModel, which must therefore be set. Copy and merge save
 * through that view model's OkCommand before opening the result.
 */
using SelneRia.POS.Core.Shared.Services;
using MELDADEX.APP.Core.Shared;
using MELDADEX.Store.Core.EntityFramework.Extensions;
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;
using SelneRia.POS.Core.Shared.BaseClasses;
using SelneRia.POS.Core.Shared.Commands;
using SelneRia.POS.Core.Shared.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using System.Collections.ObjectModel;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Views;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels
{
   public partial class PhysicalInventoryViewModel : Base.BaseViewModel<PhysicalInventoryExtendedModel>
    {
        // Variablet
        private string searchValue = string.Empty;
        /// <summary>
        /// Full result of the last PopulateAllEntity, before any search filter; SearchValue filters
        /// this list rather than querying the store again.
        /// </summary>
        private IList<PhysicalInventoryExtendedModel> initializedPhysicalInventoryExtendedModelList;

        /// <summary>
        /// Number of rows currently shown, after any filter.
        /// </summary>
        private int entryCount;
        private string databaseName;


        // Constants
        const string TabItemHeader = "Physical Inventory";
        private string version;
        private MainViewModel mainViewModel;

        public PhysicalInventoryViewModel(MainViewModel mainViewModel = null )
        {
            // The argument may be null, but opening tabs and closing them all go through this
            // MainViewModel.
            this.mainViewModel = mainViewModel;   
        }

        #region Public Properties

        public MainViewModel MainViewModel
        {
            get { return mainViewModel; }
            set { mainViewModel = value; NotifyPropertyChanged("MainViewModel"); }
        }

        private ObservableCollection<PhysicalInventoryExtendedModel> selectedItems;
        public ObservableCollection<PhysicalInventoryExtendedModel> SelectedItems
        {
            get
            {
                if (selectedItems == null)
                {
                    selectedItems = new ObservableCollection<PhysicalInventoryExtendedModel>();
                }

                return selectedItems;
            }
            set
            {
                selectedItems = value;
                NotifyPropertyChanged("SelectedItems");
            }

        }

        public string DatabaseName
        {
            get
            {
                // Rebuilt on every get from the current settings, so switching between online and
                // offline mode is picked up without a reset, giving "server\database".
                if (!RHSettingsBase.IsOfflineMode)
                {
                    databaseName = RHSettingsBase.ServerName + "\\" + RHSettingsBase.DatabaseName;
                }
                else
                {
                    databaseName = RHSettingsBase.OfflineServerName + "\\" + RHSettingsBase.OfflineDatabaseName;
                }
                return databaseName;
            }

        }

        public string Version
        {
            get
            {
                // Cached once a non-empty value is found; when no version can be read the empty
                // result is retried on each get.
                if (string.IsNullOrEmpty(version))
                {
                    version = GetStoreManagerVersion();
                }
                return version;
            }
        }

        public string Title
        {
            get { return TabItemHeader; }
        }

        public string SearchValue
        {
            get
            {
                return this.searchValue;
            }
            set
            {
                searchValue = value;

                // Case-insensitive substring match on Code; an empty search matches every code,
                // e.g. "ab" matches "XAB12" but not "A-B".
                var filteredList = initializedPhysicalInventoryExtendedModelList.Where(x => x.PhysicalInventoryModel.Code.ToLower().Contains(searchValue.ToLower()));

                // Highest Id first, the same ordering that PopulateAllEntity uses.
                this.EntityList = new ObservableCollection<PhysicalInventoryExtendedModel>(filteredList.OrderByDescending(m => m.PhysicalInventoryModel.Id));

                // Update the rows count
                this.EntryCount = filteredList.Count();

                this.NotifyPropertyChanged("SearchValue");
            }
        }

        public int EntryCount
        {
            get
            {
                return this.entryCount;
            }
            set
            {
                this.entryCount = value;

                this.NotifyPropertyChanged("EntryCount");
            }
        }

        #endregion

        #region Methods

        public override void PopulateAllEntity()
        {
            // Runs the base population first, then replaces EntityList with the converted store
            // results.
            base.PopulateAllEntity();

            // An empty search string asks the store for every physical inventory.
            var physicalInventoryModelList = MainFactory.Instance.SearchPhysicalInventory(string.Empty);

            // The unfiltered copy that SearchValue later filters.
            this.initializedPhysicalInventoryExtendedModelList = physicalInventoryModelList.ToList().ConvertAll(x => new PhysicalInventoryExtendedModel(x));
            this.EntityList = new ObservableCollection<PhysicalInventoryExtendedModel>(this.initializedPhysicalInventoryExtendedModelList.OrderByDescending(m => m.PhysicalInventoryModel.Id));

            // Update the rows count
            this.EntryCount = physicalInventoryModelList.Count();
        }

        public void Referesh(object parameter = null)
        {
            // Reloads from the store, then clearing SearchValue rebuilds the shown list and count
            // from the fresh unfiltered data.
            PopulateAllEntity();
            SearchValue = string.Empty;
        }

        #endregion

        #region Commands
        public ICommand NewCommand
        {
            get
            {
                if (this.newCommand == null)
                {
                    this.newCommand = new RelayCommand(this.ExecuteNewCommand, this.CanExecuteNew);
                }

                return this.newCommand;
            }
        }

        public ICommand EditCommand
        {
            get
            {
                if (this.editCommand == null)
                {
                    this.editCommand = new RelayCommand(this.ExecuteEditCommand, this.CanExecuteEdit);
                }

                return this.editCommand;
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                if (this.copyCommand == null)
                {
                    this.copyCommand = new RelayCommand(this.OnCopy, this.CanExecuteCopy);
                }

                return this.copyCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (this.deleteCommand == null)
                {
                    this.deleteCommand = new RelayCommand(this.OnDelete, this.CanExecuteDelete);
                }

                return this.deleteCommand;
            }
        }

        public ICommand MergeCommand
        {
            get
            {
                if (this.mergeCommand == null)
                {
                    this.mergeCommand = new RelayCommand(this.ExecuteMergeCommand, this.CanExecuteMerge);
                }

                return this.mergeCommand;
            }
        }
        /// <summary>
        /// Has no can-execute check, so refresh stays available even in view-only mode.
        /// </summary>
        public RelayCommand RefreshCommand
        {
            get
            {
                if (this.refreshCommand == null)
                {
                    this.refreshCommand = new RelayCommand(this.Referesh);
                }

                return this.refreshCommand;
            }
        }

        public RelayCommand CloseAllCommand
        {
            get
            {
                if (this.closeAllCommand == null)
                {
                    this.closeAllCommand = new RelayCommand(this.ExecuteCloseAllCommand);
                }

                return this.closeAllCommand;
            }
        }
        #endregion

        #region private Command Methods
        private bool CanExecuteNew(object parameter)
        {
            // Each can-execute method stores its last answer in the matching field and returns it.
            canExecuteNew = !MainFactory.Instance.ViewOnly;

            return this.canExecuteNew;
        }

        private bool CanExecuteEdit(object parameter)
        {
            // Unlike the other checks, edit ignores ViewOnly, so view-only users can still open a
            // count; a multi-selection disables it.
            this.canExecuteEdit = this.SelectedItem != null && this.SelectedItems.Count == 1;

            return this.canExecuteEdit;
        }

        private bool CanExecuteCopy(object parameter)
        {
            this.canExecuteCopy = !MainFactory.Instance.ViewOnly &&
                                  (this.SelectedItem != null) &&
                                   this.SelectedItems.Count == 1;

            return this.canExecuteCopy;
        }

        private bool CanExecuteDelete(object parameter)
        {
            // Delete accepts any number of selected rows and acts on all of SelectedItems, as long
            // as a current item exists.
            this.canExecuteDelete = !MainFactory.Instance.ViewOnly && this.SelectedItem != null;

            return this.canExecuteDelete;
        }

        private bool CanExecuteMerge(object parameter)
        {
            // Merge needs at least two selected counts; with fewer there is nothing to combine.
            this.canExecuteMerge = !MainFactory.Instance.ViewOnly && this.SelectedItems.Count >= 2;

            return this.canExecuteMerge;
        }

        private void OnCopy(object parameter = null)
        {
            // Copy runs only when the user answers Yes.
            if (MessageBox.Show(UXResources.CopyMessage, UXResources.CopyDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                this.ExecuteCopyCommand();
            }
        }

        private void OnDelete(object parameter = null)
        {
            if (MessageBox.Show(UXResources.DeleteMessage, UXResources.DeleteDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                this.ExecuteDeleteCommand();
            }
        }

        private void ExecuteNewCommand(object parameter = null)
        {
            // Opens the creation dialog modally, so the following notification fires only after
            // the dialog closes.
            var createPhysicalInventoryCountView = new CreatePhysicalInventoryCountView(new CreatePhysicalInventoryCountViewModel(this.MainViewModel,this));
            createPhysicalInventoryCountView.ShowDialog();
            NotifyPropertyChanged(nameof(CreatePhysicalInventoryCountViewModel));
        }

        private void ExecuteEditCommand(object parameter = null)
        {
            // An explicit row passed as the command parameter wins over the grid's current
            // selection.
            var physicalInventory = parameter as PhysicalInventoryExtendedModel ?? this.SelectedItem;
            // Loads the count's entries fresh from the store by its Id before the tab opens,
            // replacing any entries already on the model.
            physicalInventory.PhysicalInventoryModel.PhysicalInventoryEntries = MainFactory.Instance.StoreEntityFramework.PhysicalInventoryEntryService.FindBy<PhysicalInventoryEntryModel>("PhysicalInventoryID = @PhysicalInventoryID", new { PhysicalInventoryID = physicalInventory.PhysicalInventoryModel.Id });

            // Reuses an already open tab with the same Code instead of adding a duplicate.
            this.AddNewTabItem(new PhysicalInventoryCountViewModel(FormAction.Edit, physicalInventory, this));
        }

        private void ExecuteCopyCommand()
        {
            // Create a new physical inventory using the entries of the selected item
            var physicalinventory = new PhysicalInventoryModel
            {
                Id = 0,
                Code = RefNumberHelper.GenerateRefNumber(),
                PhysicalInventoryEntries = MainFactory.Instance.StoreEntityFramework.PhysicalInventoryEntryService.FindBy<PhysicalInventoryEntryModel>("PhysicalInventoryID = @PhysicalInventoryID", new { PhysicalInventoryID = this.SelectedItem.PhysicalInventoryModel.Id }),
                OpenTime = this.SelectedItem.PhysicalInventoryModel.OpenTime,
                LastRefresh = null,
                CloseTime = null
            };

            // Save the copy, then open it
            PhysicalInventoryExtendedModel physicalinventoryExtended = new PhysicalInventoryExtendedModel(physicalinventory);
            // The copy, with Id 0 and a freshly generated code, is saved through a Copy-mode count
            // view model's OK command before anything is shown.
            new PhysicalInventoryCountViewModel(FormAction.Copy, physicalinventoryExtended, this).OkCommand.Execute(null);

            // Selecting the new copy lets ExecuteEditCommand find it with a null parameter and
            // reload its entries by the Id assigned during the save.
            this.SelectedItem = physicalinventoryExtended;
            this.ExecuteEditCommand(null);
        }

        private void ExecuteDeleteCommand()
        {
            foreach (PhysicalInventoryExtendedModel item in SelectedItems)
            {
                // Entry rows are removed before the count header for each selected item.
                MainFactory.Instance.StoreEntityFramework.PhysicalInventoryEntryService.Delete("PhysicalInventoryID = @PhysicalInventoryID", new { PhysicalInventoryID = item.PhysicalInventoryModel.Id });
                MainFactory.Instance.StoreEntityFramework.PhysicalInventoryService.Delete(item.PhysicalInventoryModel.Id, false);

            }
            // Reloads the list and clears the search so the removed counts disappear from the
            // grid.
            Referesh();
        }

        private void ExecuteMergeCommand(object parameter = null)
        {
            // Every selected count must have status Open; a single non-open count stops the merge
            // with a warning before the confirmation is shown.
            if (this.SelectedItems.FirstOrDefault(x => x.Status != PhysicalInventoryStatus.Open) != null)
            {
                MessageBox.Show(UXResources.MergeWarningMessage,
                    UXResources.MergeWarningDialogCaption,
                    MessageBoxButton.OK);
                return;
            }


            if (MessageBox.Show(UXResources.MergeMessage, UXResources.MergeDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                var physicalInventoryEntryList = new List<PhysicalInventoryEntryModel>();

                if (SelectedItems.Count > 0)
                {
                    var selectedPhysicalInventoryIDs = SelectedItems.Select(x => x.PhysicalInventoryModel.Id);
                    // Fetches the entries of every selected count in one query, e.g. IDs 4 and 7
                    // give "PhysicalInventoryID IN (4,7)".
                    var entries = MainFactory.Instance.StoreEntityFramework.PhysicalInventoryEntryService.FindBy<PhysicalInventoryEntryModel>($"PhysicalInventoryID IN ({string.Join(",", selectedPhysicalInventoryIDs)})");

                    // Splits the single query result back onto each selected count by its
                    // PhysicalInventoryId.
                    SelectedItems.Each(x => x.PhysicalInventoryModel.PhysicalInventoryEntries = entries.Where(e => e.PhysicalInventoryId == x.PhysicalInventoryModel.Id).ToList());
                }

                // Holds the merged entry already collected for the current item, if any.
                PhysicalInventoryEntryModel physicalInventoryEntrytobemerged;
                foreach (var selectedPhysicalInventory in SelectedItems)
                {
                    foreach (var physicalInventoryEntry in selectedPhysicalInventory.PhysicalInventoryModel.PhysicalInventoryEntries)
                    {
                        // Entries are combined per ItemId across all selected counts. The first
                        // entry seen for an item becomes the merged entry itself, and later ones
                        // add into it.
                        physicalInventoryEntrytobemerged = physicalInventoryEntryList.FirstOrDefault(x => x.ItemId == physicalInventoryEntry.ItemId);
                        if (physicalInventoryEntrytobemerged != null)
                        {
                            // For example, item 12 counted 3 in one count and 5 in another ends
                            // with a single entry of quantity 8.
                            physicalInventoryEntrytobemerged.QuantityCounted += physicalInventoryEntry.QuantityCounted;

                            // Keeps the later of the two count times.
                            physicalInventoryEntrytobemerged.CountTime = physicalInventoryEntry.CountTime > physicalInventoryEntrytobemerged.CountTime ? physicalInventoryEntry.CountTime : physicalInventoryEntrytobemerged.CountTime;
                        }
                        else
                        {
                            // First occurrence of this item: the existing entry object is taken as
                            // the merged entry.
                            physicalInventoryEntryList.Add(physicalInventoryEntry);
                        }
                    }
                }

                // Create a new physical inventory using the selected items
                var physicalinventory = new PhysicalInventoryModel
                {
                    Id = 0,
                    Code = RefNumberHelper.GenerateRefNumber(),
                    PhysicalInventoryEntries = physicalInventoryEntryList,
                    OpenTime = SelectedItems.Min(x => x.PhysicalInventoryModel.OpenTime),
                    LastRefresh = null,
                    CloseTime = null
                };


                // Open the created physical inventory
                PhysicalInventoryExtendedModel physicalinventoryExtended = new PhysicalInventoryExtendedModel(physicalinventory);
                // Built in Copy mode so that saving inserts the merged count as a new record.
                PhysicalInventoryCountViewModel physicalInventoryCountViewModel = new PhysicalInventoryCountViewModel(FormAction.Copy, physicalinventoryExtended,this);
                // Snapshot of the merged counts taken before saving, so they can still be deleted
                // afterwards.
                var mergedItems = SelectedItems.ToList();

                physicalInventoryCountViewModel.OkCommand.Execute(null);

                // Delete the merged counts once the merge is saved; the save's refresh may have cleared the selection
                if (physicalinventory.Id != 0)
                {
                    // Restores the snapshot as the selection because ExecuteDeleteCommand deletes
                    // whatever SelectedItems holds.
                    SelectedItems = new ObservableCollection<PhysicalInventoryExtendedModel>(mergedItems);
                    ExecuteDeleteCommand();
                }

                // The merged count becomes the current item and is opened in a tab even when its
                // Id stayed 0.
                SelectedItem = physicalinventoryExtended;
                ExecuteEditCommand(null);
            }
        }

        private void ExecuteCloseAllCommand(object parameter = null)
        {
            if (this.MainViewModel != null && this.MainViewModel.SheetTabViewModel != null)
            {
                // Replaces the collection with one holding only the first tab, the inventory list,
                // so every count tab closes at once; the collection must not be empty.
                this.MainViewModel.SheetTabViewModel.TabItemCollection = new ObservableCollection<BaseViewModel>() { this.MainViewModel.SheetTabViewModel.TabItemCollection[0] };
            }
        }

        private void AddNewTabItem(PhysicalInventoryCountViewModel physicalInventoryCountViewModel)
        {
            // Works on a copy so removing the first tab here does not touch the displayed tabs.
            var tabItemCollection = this.MainViewModel.SheetTabViewModel.TabItemCollection.ToList();
            tabItemCollection.RemoveAt(0); // Except the first PhysicalInventory Data Grid

            // Every tab after the first is cast to a count view model, and an open tab is matched
            // by Code.
            var existingPhysicalInventoryCountViewModel = tabItemCollection.Cast<PhysicalInventoryCountViewModel>().FirstOrDefault(x => x.SelectedItem.PhysicalInventoryModel.Code.Equals(physicalInventoryCountViewModel.SelectedItem.PhysicalInventoryModel.Code));
            bool isPhysicalInventoryCountViewModelTabExist = existingPhysicalInventoryCountViewModel != null;

            if (this.MainViewModel != null)
            {
                // A count with no Code can never match an open tab, so it always gets a new tab.
                if (string.IsNullOrEmpty(physicalInventoryCountViewModel.SelectedItem.PhysicalInventoryModel.Code) ||
                    !isPhysicalInventoryCountViewModelTabExist)
                {
                    // Adds the tab, selects it and points the ribbon at it so the ribbon state
                    // follows the newly opened count.
                    this.MainViewModel.SheetTabViewModel.TabItemCollection.Add(physicalInventoryCountViewModel);
                    this.MainViewModel.SheetTabViewModel.SelectedTabItem = physicalInventoryCountViewModel;
                    this.MainViewModel.RibbonToolbarMenuViewModel.PhysicalInventoryCountViewModel = physicalInventoryCountViewModel;
                }
                else if (isPhysicalInventoryCountViewModelTabExist)
                {
                    // An already open count is only reselected, and the ribbon is pointed at it;
                    // the passed view model is discarded.
                    this.MainViewModel.SheetTabViewModel.SelectedTabItem = existingPhysicalInventoryCountViewModel;
                    this.MainViewModel.RibbonToolbarMenuViewModel.PhysicalInventoryCountViewModel = existingPhysicalInventoryCountViewModel;
                }
            }
        }

        private string GetStoreManagerVersion()
        {
            // Looks in the parent of the entry assembly's folder, e.g. an entry assembly in
            // C:\App\Demo gives a path under C:\App.
            var path = System.IO.Path.Combine(Directory.GetParent(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)).FullName, "MELDADEX Store Manager.exe");
            // Returns an empty string when the file is missing, which lets Version retry on its
            // next read.
            if (File.Exists(path)) return FileVersionInfo.GetVersionInfo(path).FileVersion;
            else return string.Empty;
        }

        /// <summary>
        /// Command fields are created lazily by their properties and then reused.
        /// </summary>
        private RelayCommand newCommand;
        private RelayCommand editCommand;
        private RelayCommand copyCommand;
        private RelayCommand deleteCommand;
        private RelayCommand mergeCommand;
        private bool canExecuteNew = true;
        private bool canExecuteEdit = true;
        private bool canExecuteCopy = true;
        private bool canExecuteDelete = true;
        /// <summary>
        /// Merge starts disabled because it needs at least two selected counts.
        /// </summary>
        private bool canExecuteMerge = false;
        private RelayCommand refreshCommand;
        private RelayCommand closeAllCommand;
        #endregion
    }
}
