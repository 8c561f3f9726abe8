/*
 * Drives the dialog for creating a physical inventory count: it offers four fixed generation
 * options, and choosing one through SelectedGenerationSelectionItem recomputes a set of boolean
 * flags the view can bind to. Choosing the date option also seeds the last-counted date. OK checks
 * that at least one filter exists when the filter option is active. It then builds a
 * PhysicalInventoryCountViewModel from the parent view model, the group selection and this dialog,
 * and raises RequestClose. Finally it adds the new count as the selected tab on the main view
 * model. Cancel only raises RequestClose, so the actual closing is up to whatever handler
 * subscribes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SelneRia.POS.Core.Shared.BaseClasses;
using SelneRia.POS.Core.Shared.Commands;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Views;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels
{
    /// <summary>
    ///     Represents an Create New Physical Inventory View Model class.
    /// </summary>
    public class CreatePhysicalInventoryCountViewModel : BaseViewModel
    {
        #region Constants

        private const string WindowsTitle = "Create Physical Inventory Count";
        private const string GroupSelectionTitle = "Group Selection";
        private const string FilterSpecificationTitle = "Filter Specification";
        private const string DateSpecificationTitle = "Last Counted";
        private const string DefaultValidationCaption = "MELDADEX Store Manager";
        private const string FilterValidationMessage = "The filter must not be blank";

        #endregion Constants

        #region Fields

        private MainViewModel mainViewModel;

        private PhysicalInventoryViewModel physicalInventoryViewModel;

        private Dictionary<GenerationSelectionOption, string> generationSelectionDictionary;
        private Dictionary<GroupSelectionOption, string> groupSelectionDictionary;
        private Dictionary<InactiveItemFilterOption, string> inactiveItemFilterDictionary;


        /// <summary>
        /// The key and text equal the For_All_Items entry built in the constructor, and
        /// KeyValuePair compares by its key and value, so a selector bound to the dictionary can
        /// match this default. Assigning the field directly skips HandleGenerationSelectionChanged,
        /// so the flag fields below are given matching starting values by hand.
        /// </summary>
        private KeyValuePair<GenerationSelectionOption, string> selectedGenerationSelectionItem = new KeyValuePair<GenerationSelectionOption, string>(GenerationSelectionOption.For_All_Items, "Generate for all items in the selected Group");
        /// <summary>
        /// Holds the default key and null text until a filter option is chosen.
        /// </summary>
        private KeyValuePair<InactiveItemFilterOption, string> selectedInactiveItemFilter;

        /// <summary>
        /// Starts true to agree with the default For_All_Items selection, because the selection
        /// handler never runs during construction.
        /// </summary>
        private bool isAllItemsOptionSelected = true;
        /// <summary>
        /// Stays DateTime.MinValue until the date option is chosen, when the handler sets it to the
        /// current time.
        /// </summary>
        private DateTime lastCountedSelectedDate;
        private bool isManualEntryItemsOptionSelected;
        private bool isSpecifiedFilterOptionSelected;
        private bool isSpecifiedDateOptionSelected;
        /// <summary>
        /// Starts true for the same reason as isAllItemsOptionSelected: For_All_Items is one of the
        /// two options this flag covers.
        /// </summary>
        private bool isAllItemsOrSpecifiedDateOptionSelected = true;


        private RelayCommand okCommand;
        private RelayCommand cancelCommand;
        /// <summary>
        /// Readonly and always true, so the OK command is always enabled.
        /// </summary>
        private readonly bool canExecuteAdd = true;

        #endregion Fields

        #region Constructors
        /// <summary>
        ///  Initializes an instance of the  <see cref="CreatePhysicalInventoryCountViewModel" /> class.
        /// </summary>
        public CreatePhysicalInventoryCountViewModel(MainViewModel mainViewModel, PhysicalInventoryViewModel physicalInventoryViewModel)
        {
            // The main view model may be null; ExecuteAddCommand then still closes the dialog but
            // opens no tab.
            this.mainViewModel = mainViewModel;
            this.physicalInventoryViewModel = physicalInventoryViewModel;
            // Created here and later handed to the new count view model, so the group choices made
            // in this dialog carry over to it.
            GroupSelectionViewModel = new GroupSelectionViewModel();
            // ExecuteAddCommand reads this view model's filter list to validate the filter option.
            FilterSpecificationViewModel = new FilterSpecificationViewModel();
            // Filling the options through the property setter raises the change notification for
            // any existing binding.
            PopulateAllGenerationSelectionOption();
        }

        #endregion Constructors

        #region Events
        /// <summary>
        ///  Occurs when a request close event is triggered.
        /// </summary>
        public event EventHandler<object> RequestClose;

        #endregion Events

        #region Properties
        /// <summary>
        ///  Group selection view model.
        /// </summary>
        public GroupSelectionViewModel GroupSelectionViewModel { get; set; }
        /// <summary>
        ///  FIlter Specification view model.
        /// </summary>
        public FilterSpecificationViewModel FilterSpecificationViewModel{get;set;}


        /// <summary>
        ///  Title for the Group Specification Grouping box.
        /// </summary>
        public string GroupSelectionGroupTitle
        {
            get { return GroupSelectionTitle; }

        }
        /// <summary>
        ///  Filter Specification title.
        /// </summary>
        public string FilterSpecificationGroupTitle
        {
            get { return FilterSpecificationTitle; }

        }

        /// <summary>
        ///  Title for the date specification grouping box.
        /// </summary>
        public string DateSpecificationGroupTitle
        {
            get { return DateSpecificationTitle; } 

        }

        /// <summary>
        ///  Gets or sets the boolean value.
        /// </summary>
        public bool IsAllItemsOptionSelected
        {
            get { return isAllItemsOptionSelected; }
            set
            {
                isAllItemsOptionSelected = value;
                NotifyPropertyChanged("IsAllItemsOptionSelected");
            }
        }
        /// <summary>
        /// Gets or sets the boolean value.
        /// </summary>
        public bool IsManualEntryItemsOptionSelected
        {
            get { return isManualEntryItemsOptionSelected; }
            set
            {
                isManualEntryItemsOptionSelected = value;
                NotifyPropertyChanged("IsManualEntryItemsOptionSelected");
            }
        }

        /// <summary>
        ///  Gets or sets the boolean value.
        /// </summary>
        public bool IsSpecifiedFilterOptionSelected
        {
            get { return isSpecifiedFilterOptionSelected; }
            set
            {
                isSpecifiedFilterOptionSelected = value;
                NotifyPropertyChanged("IsSpecifiedFilterOptionSelected");
            }
        }

        /// <summary>
        ///  Gets or sets the boolean value.
        /// </summary>
        public bool IsSpecifiedDateOptionSelected
        {
            get { return isSpecifiedDateOptionSelected; }
            set
            {
                isSpecifiedDateOptionSelected = value;
                NotifyPropertyChanged("IsSpecifiedDateOptionSelected");
            }
        }

        /// <summary>
        /// Gets or sets the IsAllItemsOrSpecifiedDateOptionSelected boolean value.
        /// </summary>
        public bool IsAllItemsOrSpecifiedDateOptionSelected
        {
            get { return isAllItemsOrSpecifiedDateOptionSelected; }
            set
            {
                isAllItemsOrSpecifiedDateOptionSelected = value;
                NotifyPropertyChanged("IsAllItemsOrSpecifiedDateOptionSelected");
            }
        }
        /// <summary>
        /// Title of the Window.
        /// </summary>
        public string Title {
            get { return WindowsTitle; }
        }

        /// <summary>
        ///  Generation Selection dictionary.
        /// </summary>
        public Dictionary<GenerationSelectionOption, string> GenerationSelectionDictionary
        {
            get { return generationSelectionDictionary; }
            set
            {
                generationSelectionDictionary = value;
                NotifyPropertyChanged("GenerationSelectionDictionary");
            }
        }

        /// <summary>
        ///  Inactive item filter dictionary.
        /// </summary>
        public Dictionary<InactiveItemFilterOption, string> InactiveItemFilterDictionary
        {
            get
            {
                // Builds the two-entry dictionary lazily on first read. Assigning null later makes
                // the next read rebuild these defaults.
                if (inactiveItemFilterDictionary == null)
                {
                    inactiveItemFilterDictionary = new Dictionary<InactiveItemFilterOption, string>
                    {
                        {InactiveItemFilterOption.ExcludeInactive, UXResources.ExcludeInactiveLabel},
                        {InactiveItemFilterOption.ExcludeInactiveWhereQuantityEqualsZero, UXResources.ExcludeInactiveWhereQuantityEqualsToZeroLabel}
                    };
                }
                return inactiveItemFilterDictionary;
            }
            set
            {
                inactiveItemFilterDictionary = value;
                NotifyPropertyChanged("InactiveItemFilterDictionary");
            }
        }

        /// <summary>
        ///  Group selection option dictionary.
        /// </summary>
        public Dictionary<GroupSelectionOption, string> GroupSelectionDictionary
        {
            // Nothing in this class fills this dictionary, so it holds whatever a caller assigns.
            get { return groupSelectionDictionary; }
            set
            {
                groupSelectionDictionary = value;
                NotifyPropertyChanged("GroupSelectionDictionary");
            }
        }

        /// <summary>
        ///  Gets or sets the Selected generation selection items.
        /// </summary>
        public KeyValuePair<GenerationSelectionOption, string> SelectedGenerationSelectionItem
        {
            get
            {
                return selectedGenerationSelectionItem;
            }
            set
            {
                selectedGenerationSelectionItem = value;
                // The handler runs first, so every flag update and its notification happen before
                // the selection itself is announced.
                HandleGenerationSelectionChanged();
                NotifyPropertyChanged("SelectedGenerationSelectionItem");
            }
        }

        /// <summary>
        ///  Gets or sets the selected inactive item filter option
        /// </summary>
        public KeyValuePair<InactiveItemFilterOption, string> SelectedInactiveItemFilter
        {
            get
            {
                return selectedInactiveItemFilter;
            }
            set
            {
                selectedInactiveItemFilter = value;
                NotifyPropertyChanged("SelectedInactiveItemFilter");
            }
        }


        /// <summary>
        ///  Gets or sets the last counted date.
        /// </summary>
        public DateTime LastCountedSelectedDate
        {
            get { return lastCountedSelectedDate; }
            set
            {
                lastCountedSelectedDate = value;
                NotifyPropertyChanged("LastCountedSelectedDate");
            }
        }

        /// <summary>
        ///  Gets the OK command.
        /// </summary>
        public ICommand OkCommand
        {
            // Created on first access and cached, so every binding gets the same command instance.
            // Its can-execute check always returns true.
            get{ return okCommand ?? (okCommand =new RelayCommand(OnAdd,CanExecuteAdd));}
        }

        private void OnAdd(object parameter)
        {
            ExecuteAddCommand();
        }

        private bool CanExecuteAdd(object parameter)
        {
            return canExecuteAdd;
        }

        /// <summary>
        ///  Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            // Created lazily and cached like OkCommand.
            get { return cancelCommand ?? (cancelCommand=new RelayCommand(OnCancel)); }
        }

        private void OnCancel(object parameter)
        {
            ExecuteCancelCommand();
        }

        #endregion Properties

        #region Methods

        private void PopulateAllGenerationSelectionOption()
        {
            GenerationSelectionDictionary=new Dictionary<GenerationSelectionOption, string>{
             
            {GenerationSelectionOption.For_All_Items,"Generate for all items in the selected Group"},
            {GenerationSelectionOption.For_Manual_Entry_Items,"Create a new blank physical inventory count for manual entry"},
            {GenerationSelectionOption.For_Specified_Filter,"Generate for all items in the specified Filter"},
            {GenerationSelectionOption.For_Specified_Date,"Generate for all items with a Last Counted date older than the specified date"}

            };

        }

        private void HandleGenerationSelectionChanged()
        {

            // Resets the date to now each time the date option is chosen, replacing any date
            // picked earlier.
            if (selectedGenerationSelectionItem.Key == GenerationSelectionOption.For_Specified_Date)
            {
                //Initialize the initial date
                LastCountedSelectedDate = DateTime.Now;

            }
            // Each flag compares against one option, so for any of the four known keys exactly one
            // of these four flags is true.
            IsAllItemsOptionSelected = selectedGenerationSelectionItem.Key == GenerationSelectionOption.For_All_Items;
            IsManualEntryItemsOptionSelected = selectedGenerationSelectionItem.Key == GenerationSelectionOption.For_Manual_Entry_Items;
            IsSpecifiedFilterOptionSelected = selectedGenerationSelectionItem.Key == GenerationSelectionOption.For_Specified_Filter;
            IsSpecifiedDateOptionSelected = selectedGenerationSelectionItem.Key == GenerationSelectionOption.For_Specified_Date;
            // Combines the two options that share date-related controls. For example,
            // For_Specified_Date gives false || true = true, while For_Manual_Entry_Items gives
            // false || false = false.
            IsAllItemsOrSpecifiedDateOptionSelected = IsAllItemsOptionSelected || IsSpecifiedDateOptionSelected;
        }

        /// <summary>
        /// Executes the add command.
        /// </summary>
        private void ExecuteAddCommand()
        {
            // Only the filter option is validated; the other three options go straight on to
            // creating the count.
            if (IsSpecifiedFilterOptionSelected)
            {
                // An empty filter list shows the message and returns before RequestClose, so the
                // dialog stays open for the user to add a filter.
                if (FilterSpecificationViewModel.FilterSpecificationCollection.Count==0)
                {
                    System.Windows.MessageBox.Show(FilterValidationMessage, DefaultValidationCaption);
                    return;
                }
            }


            // Passing this lets the new count view model read the options chosen in this dialog.
            var physicalInventoryCountViewModel = new PhysicalInventoryCountViewModel(this.physicalInventoryViewModel, GroupSelectionViewModel, this);
            var physicalInventoryCountView = new PhysicalInventoryCountView { DataContext = physicalInventoryCountViewModel };
            // Reuses the cancel path to close the dialog before the new count is attached to the
            // main window.
            ExecuteCancelCommand();
            if (mainViewModel != null)
            {
                // Adds the count as a new tab, makes it the selected tab, and hands it to the
                // ribbon toolbar so that toolbar commands act on it.
                mainViewModel.SheetTabViewModel.TabItemCollection.Add(physicalInventoryCountViewModel);
                mainViewModel.SheetTabViewModel.SelectedTabItem= physicalInventoryCountViewModel;
                mainViewModel.RibbonToolbarMenuViewModel.PhysicalInventoryCountViewModel = physicalInventoryCountViewModel;
            }


        }

        /// <summary>
        /// Executes the cancel command.
        /// </summary>
        private void ExecuteCancelCommand()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handleClose = RequestClose;
            if (handleClose != null)
            {
                // The payload is EventArgs.Empty, passed as the generic object argument of the
                // handler.
                handleClose(this, EventArgs.Empty);
            }
        }

        #endregion Methods
    }
}
