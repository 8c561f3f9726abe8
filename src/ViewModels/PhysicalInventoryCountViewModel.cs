using SelneRia.POS.Core.Shared.BaseClasses;
using SelneRia.POS.Core.Shared.Commands;
using SelneRia.POS.Core.Shared.Extensions;
using SelneRia.POS.Core.Shared.Service.Logging;
using MELDADEX.APP.Core.Shared;
using MELDADEX.APP.Core.Shared.Contracts;
using MELDADEX.APP.Core.Shared.Models;
using MELDADEX.Store.Core.EntityFramework.Enums;
using MELDADEX.Store.Core.EntityFramework.Extensions;
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Constants;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Factories;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models.PhysicalInventory;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models.Table;
using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.PhysicalInventory;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Views.PhysicalInventory;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels
{
    /// <summary>
    /// Physical inventory create and edit form view model 
    /// </summary>
    public partial class PhysicalInventoryCountViewModel : BaseViewModel<PhysicalInventoryExtendedModel>
    {
        #region DataMembers

        /// <summary>
        /// Holds the form action 
        /// </summary>
        private FormAction formAction;

        /// <summary>
        /// Holds the discrepancy items color status 
        /// </summary>
        private Brush positiveDiscrepancyForegroundColor = Brushes.Green;

        /// <summary>
        /// Holds the negetive Discrepancy items color status 
        /// </summary>
        private Brush negativeDiscrepancyForegroundColor = Brushes.Red;

        /// <summary>
        /// Holds the message 
        /// </summary>
        private string message = UXResources.PhysicalInventoryCalculateMessage;

        /// <summary>
        /// Holds the reasoncodes 
        /// </summary>
        private IList<ReasonCodeModel> reasonCodes;

        /// <summary>
        /// Holds the selected physical inventory count.
        /// </summary>
        private PhysicalInventoryCountModel selectedPhysicalInventoryCount;

        /// <summary>
        /// Gets or sets a value indicating whether discrepancy items are shown 
        /// </summary>
        private bool isDiscrepancyItemsShown = true;

        /// <summary>
        /// Gets or sets a value indicating whether highlights are shown 
        /// </summary>
        private bool isHighlightShown = true;

        /// <summary>
        /// Holds the last time stamp 
        /// </summary>
        private ulong latestTimeStamp;

        /// <summary>
        /// Holds the store id 
        /// </summary>
        private int storeId;

        /// <summary>
        /// Gets or sets the entry count against inventory 
        /// </summary>
        private int entryCount;

        /// <summary>
        /// Gets or Sets the IsEditable 
        /// </summary>
        private bool isEditable;

        /// <summary>
        /// Gets or sets a value indicating whether the item is already counted 
        /// </summary>
        private bool isCounted;

        /// <summary>
        /// Gets or Sets the item calculated 
        /// </summary>
        private bool isCalculated;

        /// <summary>
        /// Gets or Sets the expected quantity 
        /// </summary>
        private double expectedQuantity;

        /// <summary>
        /// Gets or Sets the under quantity 
        /// </summary>
        private double underQuantity;

        /// <summary>
        /// Gets or Sets the under quantity percentage 
        /// </summary>
        private double underQuantityPercentage;

        /// <summary>
        /// Gets or Sets the over quantity percentage 
        /// </summary>
        private double overQuantityPercentage;

        /// <summary>
        /// Gets or Sets the expected value 
        /// </summary>
        private double expectedValue;

        /// <summary>
        /// Gets or Sets the over value percentage 
        /// </summary>
        private double overValuePercentage;

        /// <summary>
        /// Gets or Sets the under value 
        /// </summary>
        private double underValue;

        /// <summary>
        /// Gets or Sets the over value 
        /// </summary>
        private double overValue;

        /// <summary>
        /// Gets or Sets the under value percentage 
        /// </summary>
        private double underValuePercentage;

        /// <summary>
        /// Holds the physical inventory view model 
        /// </summary>
        private PhysicalInventoryViewModel physicalInventoryViewModel;

        /// <summary>
        /// Holds the group selection view model 
        /// </summary>
        private GroupSelectionViewModel groupSelectionViewModel;

        /// <summary>
        /// Holds the create physical inventory count view model 
        /// </summary>
        private CreatePhysicalInventoryCountViewModel createPhysicalInventoryCountViewModel;

        /// <summary>
        /// Holds the count date view model 
        /// </summary>
        private CountDateViewModel countDateViewModel;

        /// <summary>
        /// Holds the delete command 
        /// </summary>
        private RelayCommand deleteCommand;

        /// <summary>
        /// Holds the set date command 
        /// </summary>
        private RelayCommand setDatesCommand;

        /// <summary>
        /// Holds the calculate command 
        /// </summary>
        private RelayCommand calculateCommand;

        /// <summary>
        /// Holds the recount command 
        /// </summary>
        private RelayCommand recountCommand;

        /// <summary>
        /// Holds the commit command 
        /// </summary>
        private RelayCommand commitCommand;

        /// <summary>
        /// Holds the show discrepancy command 
        /// </summary>
        private RelayCommand showDiscrepancyCommand;

        /// <summary>
        /// Holds the show highlights command 
        /// </summary>
        private RelayCommand showHighlightsCommand;

        /// <summary>
        /// Holds the paste to all rows command 
        /// </summary>
        private RelayCommand pasteToAllRowCommand;

        /// <summary>
        /// Holds the canexecutedelete 
        /// </summary>
        private bool canExecuteDelete;

        /// <summary>
        /// Holds the canexecutecalculate 
        /// </summary>
        private bool canExecuteCalculate;

        /// <summary>
        /// Holds the canexecutecommand 
        /// </summary>
        private bool canExecuteCommand;

        /// <summary>
        /// Holds the canexecutesetdates 
        /// </summary>
        private bool canExecuteSetDates;

        /// <summary>
        /// Holds the canexecuterecount 
        /// </summary>
        private bool canExecuteRecount;

        /// <summary>
        /// Holds the canexecutepasetotallrow 
        /// </summary>
        private bool canExecutePasteToAllRow;

        /// <summary>
        /// Holds the canexecutecommit 
        /// </summary>
        private bool canExecuteCommit;

        /// <summary>
        /// Gets or Sets the over quantity 
        /// </summary>
        private double overQuantity;

        /// <summary>
        /// Gets or Sets the ok command 
        /// </summary>
        private RelayCommand okCommand;

        /// <summary>
        /// Gets or Sets the cancel command 
        /// </summary>
        private RelayCommand cancelCommand;

        /// <summary>
        /// Gets or Sets the add command 
        /// </summary>
        private RelayCommand addCommand;

        /// <summary>
        /// Gets or sets a value indicating whether the canexecute in import file 
        /// </summary>
        private bool canExecuteImportFile;

        /// <summary>
        /// Gets or Sets the import file command 
        /// </summary>
        private RelayCommand importFileCommand;

        /// <summary>
        /// Holds the discrepancy collection 
        /// </summary>
        private IList<CalculateModel> discrepancyList = new List<CalculateModel>();

        /// <summary>
        /// Holds the queryresultitem list 
        /// </summary>
        private IList<ItemModel> queryResultItemList = new List<ItemModel>();

        /// <summary>
        /// Holds the calculate collection 
        /// </summary>
        private ObservableCollection<CalculateModel> calculateCollection = new ObservableCollection<CalculateModel>();

        /// <summary>
        /// Holds the calculate list 
        /// </summary>
        private IList<CalculateModel> calculateList = new List<CalculateModel>();

        #endregion

        #region Events

        /// <summary>
        /// Handles is caculated state changed 
        /// </summary>
        public event EventHandler<EventArgs> IsCalculatedStateChanged = (sender, e) => { };

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the physical inventory count collection 
        /// </summary>
        public ObservableCollection<PhysicalInventoryCountModel> PhysicalInventoryCountCollection { get; set; } = new ObservableCollection<PhysicalInventoryCountModel>();

        /// <summary>
        /// Gets or sets the discrepancy collection 
        /// </summary>
        public ObservableCollection<CalculateModel> DiscrepancyCollection { get; set; } = new ObservableCollection<CalculateModel>();

        /// <summary>
        /// Gets or Sets the title 
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or Sets the message 
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }

            set
            {
                this.message = value;
                this.NotifyPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Gets or Sets the entry count 
        /// </summary>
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

        /// <summary>
        /// Gets or Sets the positive discrepancy foreground color 
        /// </summary>
        public Brush PositiveDiscrepancyForegroundColor
        {
            get
            {
                return this.positiveDiscrepancyForegroundColor;
            }

            set
            {
                this.positiveDiscrepancyForegroundColor = value;
                this.NotifyPropertyChanged("PositiveDiscrepancyForegroundColor");
            }
        }

        /// <summary>
        /// Gets or Sets the negative discrepancy foreground color 
        /// </summary>
        public Brush NegativeDiscrepancyForegroundColor
        {
            get
            {
                return this.negativeDiscrepancyForegroundColor;
            }

            set
            {
                this.negativeDiscrepancyForegroundColor = value;
                this.NotifyPropertyChanged("NegativeDiscrepancyForegroundColor");
            }
        }

        /// <summary>
        /// Gets or Sets the calculate collection 
        /// </summary>
        public ObservableCollection<CalculateModel> CalculateCollection
        {
            get
            {
                return this.calculateCollection;
            }

            set
            {
                this.calculateCollection = value;
                // EntryCount follows every replacement, including the discrepancy toggle.
                this.EntryCount = this.calculateCollection.Count;
                this.NotifyPropertyChanged("CalculateCollection");
            }
        }

        /// <summary>
        /// Gets or Sets a value indicating whether the is editable 
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return this.isEditable;
            }

            set
            {
                this.isEditable = value;
                this.NotifyPropertyChanged("IsEditable");
            }
        }

        /// <summary>
        /// Gets or Sets a value indicating whether is counted 
        /// </summary>
        public bool IsCounted
        {
            get
            {
                return this.isCounted;
            }

            set
            {
                this.isCounted = value;
                this.NotifyPropertyChanged("IsCounted");
            }
        }

        /// <summary>
        /// Gets or Sets a value indicating whether is calculated 
        /// </summary>
        public bool IsCalculated
        {
            get
            {
                return this.isCalculated;
            }

            set
            {
                this.isCalculated = value;
                // EntryCount follows whichever list is on screen.
                if (this.isCalculated)
                {
                    this.EntryCount = this.CalculateCollection.Count;
                }
                else
                {
                    this.EntryCount = this.PhysicalInventoryCountCollection.Count;
                }

                this.Message = this.isCalculated ? UXResources.PhysicalInventoryCommitMessage : UXResources.PhysicalInventoryCalculateMessage;
                this.IsCalculatedStateChanged(this, EventArgs.Empty);
                this.NotifyPropertyChanged("IsCalculated");
            }
        }

        /// <summary>
        /// Gets or sets the selected physical inventory count.
        /// </summary>
        /// <value>The selected physical inventory count.</value>
        public PhysicalInventoryCountModel SelectedPhysicalInventoryCount
        {
            get
            {
                return this.selectedPhysicalInventoryCount;
            }

            set
            {
                this.selectedPhysicalInventoryCount = value;
                this.NotifyPropertyChanged("SelectedPhysicalInventoryCount");
            }
        }

        /// <summary>
        /// Gets or Sets the expected quantity 
        /// </summary>
        public double ExpectedQuantity
        {
            get
            {
                return this.expectedQuantity;
            }

            set
            {
                this.expectedQuantity = value;
                this.NotifyPropertyChanged("ExpectedQuantity");
            }
        }

        /// <summary>
        /// Gets or Sets the over quantity 
        /// </summary>
        public double OverQuantity
        {
            get
            {
                return this.overQuantity;
            }

            set
            {
                this.overQuantity = value;
                this.NotifyPropertyChanged("OverQuantity");
            }
        }

        /// <summary>
        /// Gets or Sets the over quantity percentage 
        /// </summary>
        public double OverQuantityPercentage
        {
            get
            {
                return this.overQuantityPercentage;
            }

            set
            {
                this.overQuantityPercentage = value;
                this.NotifyPropertyChanged("OverQuantityPercentage");
            }
        }

        /// <summary>
        /// Gets or Sets the under quantity 
        /// </summary>
        public double UnderQuantity
        {
            get
            {
                return this.underQuantity;
            }

            set
            {
                this.underQuantity = value;
                this.NotifyPropertyChanged("UnderQuantity");
            }
        }

        /// <summary>
        /// Gets or Sets the under quantity percentage 
        /// </summary>
        public double UnderQuantityPercentage
        {
            get
            {
                return this.underQuantityPercentage;
            }

            set
            {
                this.underQuantityPercentage = value;
                this.NotifyPropertyChanged("UnderQuantityPercentage");
            }
        }

        /// <summary>
        /// Gets or Sets the expected value 
        /// </summary>
        public double ExpectedValue
        {
            get
            {
                return this.expectedValue;
            }

            set
            {
                this.expectedValue = value;
                this.NotifyPropertyChanged("ExpectedValue");
            }
        }

        /// <summary>
        /// Gets or Sets the over value 
        /// </summary>
        public double OverValue
        {
            get
            {
                return this.overValue;
            }

            set
            {
                this.overValue = value;
                this.NotifyPropertyChanged("OverValue");
            }
        }

        /// <summary>
        /// Gets or Sets the over value percentage 
        /// </summary>
        public double OverValuePercentage
        {
            get
            {
                return this.overValuePercentage;
            }

            set
            {
                this.overValuePercentage = value;
                this.NotifyPropertyChanged("OverValuePercentage");
            }
        }

        /// <summary>
        /// Gets or Sets the under value 
        /// </summary>
        public double UnderValue
        {
            get
            {
                return this.underValue;
            }

            set
            {
                this.underValue = value;
                this.NotifyPropertyChanged("UnderValue");
            }
        }

        /// <summary>
        /// Gets or Sets the under value percentage 
        /// </summary>
        public double UnderValuePercentage
        {
            get
            {
                return this.underValuePercentage;
            }

            set
            {
                this.underValuePercentage = value;
                this.NotifyPropertyChanged("UnderValuePercentage");
            }
        }

        /// <summary>
        /// Gets number of digits after decimal values
        /// </summary>
        public int DecimalPlacesOfNumber
        {
            get
            {
                return this.NumberOfDigitsAfterDecimal(true);
            }
        }

        /// <summary>
        /// Gets number of digits after decimal values
        /// </summary>
        public int DecimalPlacesOfCurrency
        {
            get
            {
                return this.NumberOfDigitsAfterDecimal(false);
            }
        }

        /// <summary>
        /// Gets ok command to execute
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (this.okCommand == null)
                {
                    this.okCommand = new RelayCommand(this.OnOk, this.CanExecuteCommand);
                }

                return this.okCommand;
            }
        }

        /// <summary>
        /// Gets cancel command to execute
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    this.cancelCommand = new RelayCommand(this.ExecuteCancelCommand);
                }

                return this.cancelCommand;
            }
        }

        /// <summary>
        /// Gets add command to execute
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (this.addCommand == null)
                {
                    this.addCommand = new RelayCommand(this.ExecuteAddCommand, this.CanExecuteCommand);
                }

                return this.addCommand;
            }
        }

        /// <summary>
        /// Gets delete command to execute
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (this.deleteCommand == null)
                {
                    this.deleteCommand = new RelayCommand(this.ExecuteDeleteCommand, this.CanExecuteDelete);
                }

                return this.deleteCommand;
            }
        }

        /// <summary>
        /// Gets set dates command to execute
        /// </summary>
        public ICommand SetDatesCommand
        {
            get
            {
                if (this.setDatesCommand == null)
                {
                    this.setDatesCommand = new RelayCommand(this.ExecuteSetDatesCommand, this.CanExecuteCommand);
                }

                return this.setDatesCommand;
            }
        }

        /// <summary>
        /// Gets calculate command to execute
        /// </summary>
        public ICommand CalculateCommand
        {
            get
            {
                if (this.calculateCommand == null)
                {
                    this.calculateCommand = new RelayCommand(this.OnCalculate, this.CanExecuteCalculate);
                }

                return this.calculateCommand;
            }
        }

        /// <summary>
        /// Gets recount command to execute
        /// </summary>
        public ICommand RecountCommand
        {
            get
            {
                if (this.recountCommand == null)
                {
                    this.recountCommand = new RelayCommand(this.ExecuteRecountCommand, this.CanExecuteCommand);
                }

                return this.recountCommand;
            }
        }

        /// <summary>
        /// Gets commit command to execute
        /// </summary>
        public ICommand CommitCommand
        {
            get
            {
                if (this.commitCommand == null)
                {
                    this.commitCommand = new RelayCommand(this.ExecuteCommitCommand, this.CanExecuteCommand);
                }

                return this.commitCommand;
            }
        }

        /// <summary>
        /// Gets show discrepancy command to execute
        /// </summary>
        public ICommand ShowDiscrepancyCommand
        {
            get
            {
                if (this.showDiscrepancyCommand == null)
                {
                    this.showDiscrepancyCommand = new RelayCommand(this.ExecuteShowDiscrepancyCommand);
                }

                return this.showDiscrepancyCommand;
            }
        }

        /// <summary>
        /// Gets show highlights command to execute
        /// </summary>
        public ICommand ShowHighlightsCommand
        {
            get
            {
                if (this.showHighlightsCommand == null)
                {
                    this.showHighlightsCommand = new RelayCommand(this.ExecuteShowHighlightsCommand);
                }

                return this.showHighlightsCommand;
            }
        }

        /// <summary>
        /// Gets import file command to execute
        /// </summary>
        public ICommand ImportFileCommand
        {
            get
            {
                if (this.importFileCommand == null)
                {
                    this.importFileCommand = new RelayCommand(this.ExecuteImportFileCommand, this.CanExecuteImportFile);
                }

                return this.importFileCommand;
            }
        }

        /// <summary>
        /// Gets in execute import file command
        /// </summary>
        /// <param name="parameter">parameter of type object</param>
        /// <returns>returns bool canexecuteimportfile</returns>
        private bool CanExecuteImportFile(object parameter)
        {
            this.canExecuteImportFile = !MainFactory.Instance.ViewOnly;
            return this.canExecuteImportFile;
        }

        /// <summary>
        /// Execrtes import file command
        /// </summary>
        /// <param name="parameter">define method of parameter type object</param>
        private void ExecuteImportFileCommand(object parameter)
        {
            var fileImportWizardView = new FileImportWizardView(new FileImportWizardViewModel(this));
            fileImportWizardView.ShowDialog();
        }

        /// <summary>
        /// Gets paste to all rows command to execute
        /// </summary>
        public ICommand PasteToAllRowsCommand
        {
            get
            {
                if (this.pasteToAllRowCommand == null)
                {
                    this.pasteToAllRowCommand = new RelayCommand(this.ExecutePasteToAllRowsCommand, this.CanExecutePasteToAllRowsCommand);
                }

                return this.pasteToAllRowCommand;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Checks whether item is exist in item collection
        /// </summary>
        /// <param name="Items">define collection items as ItemModel</param>
        /// <param name="entry">define entry as PhysicalInventoryEntryModel</param>
        /// <returns>returns whether the item exist or not </returns>
        public bool IsEntryExistInItemsTable(IList<ItemModel> Items, PhysicalInventoryEntryModel entry)
        {
            // A null list or a null entry gives false.
            return Items != null && entry != null && Items.Any(x => x.Id == entry.ItemId);
        }

        /// <summary>
        /// Populates all physical inventory counts based on the form action 
        /// </summary>
        public override void PopulateAllEntity()
        {
            // New builds the rows from a query, while Edit and Copy build them from the stored
            // entries.
            switch (this.formAction)
            {
                case FormAction.New:
                    this.PopulateAllPhysicalInventoryCountsForNew();
                    break;
                case FormAction.Edit:
                case FormAction.Copy:
                    this.PopulateAllPhysicalInventoryCountsForEdit();
                    break;
            }

            // Rows whose item did not resolve are dropped here, so later code can rely on Item
            // being set.
            this.PhysicalInventoryCountCollection = new ObservableCollection<PhysicalInventoryCountModel>(this.PhysicalInventoryCountCollection.Where(x => x.Item != null).ToList());

            // Only rows present now are subscribed. Rows added later by quick scan set their count
            // time themselves.
            this.PhysicalInventoryCountCollection.Each(x => x.PropertyChanged += this.HandlePhysicalInventoryCountPropertyChanged);
            this.EntryCount = this.PhysicalInventoryCountCollection.Count;
            this.SelectedPhysicalInventoryCount = this.PhysicalInventoryCountCollection.FirstOrDefault();
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PhysicalInventoryCountViewModel class. for edit action
        /// </summary>
        /// <param name="formAction">Define FormAction</param>
        /// <param name="selectedItem">Define selectedItem as PhysicalInventoryExtendedModel</param>
        /// <param name="physicalInventoryViewModel">Define physical inventory view model as PhysicalInventoryViewModel</param>
        public PhysicalInventoryCountViewModel(FormAction formAction, PhysicalInventoryExtendedModel selectedItem, PhysicalInventoryViewModel physicalInventoryViewModel)
        {
            this.formAction = formAction;
            this.SelectedItem = selectedItem;
            this.physicalInventoryViewModel = physicalInventoryViewModel;
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the PhysicalInventoryCountViewModel class. for new action
        /// </summary>
        /// <param name="physicalInventoryViewModel">Define physical inventory view model as PhysicalInventoryViewModel</param>
        /// <param name="groupSelectionViewModel">Define groupselection view model as Groupselectionviewmodel</param>
        /// <param name="createPhysicalInventoryCountViewModel">Define createphysicalinventorycountviewmodel as CreatePhysicalInventoryCountViewModel</param>
        public PhysicalInventoryCountViewModel(PhysicalInventoryViewModel physicalInventoryViewModel, GroupSelectionViewModel groupSelectionViewModel, CreatePhysicalInventoryCountViewModel createPhysicalInventoryCountViewModel)
        {
            // This is taken before the items load, so calculate applies only cache changes made
            // after the form opened.
            this.latestTimeStamp = ItemFactory.Instance.LatestTimeStamp;
            this.SelectedItem = new PhysicalInventoryExtendedModel();
            this.physicalInventoryViewModel = physicalInventoryViewModel;
            this.groupSelectionViewModel = groupSelectionViewModel;
            this.createPhysicalInventoryCountViewModel = createPhysicalInventoryCountViewModel;
            this.Initialize();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes this instance 
        /// </summary>
        private void Initialize()
        {
            // Reason codes are read once per form. The movement calculation classifies returns by
            // their type.
            this.reasonCodes = MainFactory.Instance.StoreEntityFramework.ReasonCodeService.FindBy<ReasonCodeModel>("ID <> 0", new { });
            this.SetWindowTitle();
            this.PopulateAllEntity();
            this.storeId = MainFactory.Instance.GetMELDADEXStoreConfiguration().StoreId;
            // A count that has a close time opens read-only.
            this.IsEditable = !this.SelectedItem.PhysicalInventoryModel.CloseTime.HasValue;
        }

        /// <summary>
        /// Sets the window title to the selected method for new ,copy and edit based caption.
        /// </summary>
        private void SetWindowTitle()
        {
            switch (this.formAction)
            {
                // A copy shows the NEW title because it is not yet stored.
                case FormAction.New:
                case FormAction.Copy:
                    this.Title = string.Format("{0} NEW", UXResources.PhysicalInventoryCountWindowTitle);
                    break;
                case FormAction.Edit:
                    this.Title = string.Format("{0} {1} {2}", UXResources.PhysicalInventoryCountWindowTitle, this.SelectedItem.PhysicalInventoryModel.Description, this.SelectedItem.PhysicalInventoryModel.Code);
                    break;
            }
        }

        /// <summary>
        /// Populates all physical inventory counts for new 
        /// </summary>
        private void PopulateAllPhysicalInventoryCountsForNew()
        {
            switch (this.createPhysicalInventoryCountViewModel.SelectedGenerationSelectionItem.Key)
            {
                case GenerationSelectionOption.For_All_Items:
                    this.PopulateAllPhysicalInventoryCountsBasedOnGroupSelection();
                    break;
                case GenerationSelectionOption.For_Manual_Entry_Items:
                    this.PopulateAllPhysicalInventoryCountsForManualEntry();
                    break;
                case GenerationSelectionOption.For_Specified_Filter:
                    this.PopulateAllPhysicalInventoryCountsForSpecifiedFilter();
                    break;
                case GenerationSelectionOption.For_Specified_Date:
                    this.PopulateAllPhysicalInventoryCountsForSpecifiedDate();
                    break;
            }

            // The inactive filter applies to every generation option. The rows are then reduced to
            // one per item Id, since the supplier join can return an item more than once, and
            // sorted by ItemLookupCode.
            this.PopulateBasedOnInactiveItemFilter();

            ////Populates item related data
            this.LoadItemRelatedData(ref this.queryResultItemList);

            ////distinguish the queryResult list.
            this.queryResultItemList = this.queryResultItemList.GroupBy(x => x.Id).Select(x => x.First()).ToList();

            //////Convert it to observable physical invokation physical inventory count coolection 
            this.PhysicalInventoryCountCollection = new ObservableCollection<PhysicalInventoryCountModel>(this.queryResultItemList.OrderBy(x => x.ItemLookupCode).ToList().ConvertAll(x => new PhysicalInventoryCountModel(x)));
        }

        /// <summary>
        /// Loads the item related data: the aliases of each item, from the alias cache.
        /// </summary>
        /// <param name="items">Define items as the list of ItemModel</param>
        private void LoadItemRelatedData(ref IList<ItemModel> items)
        {
            // All aliases are fetched once with empty criteria and matched to items by ItemId in
            // memory. An item without aliases gets an empty list.
            var aliases = AliasFactory.Instance.GetAliasesByCriteria(string.Empty).Select(x => x.Alias).ToList();
            foreach (var item in items)
            {
                item.Aliases = aliases.Where(x => x.ItemId == item.Id).ToList();
            }
        }

        /// <summary>
        /// Populates all physical inventory counts for edit 
        /// </summary>
        private void PopulateAllPhysicalInventoryCountsForEdit()
        {
            this.PhysicalInventoryCountCollection = new ObservableCollection<PhysicalInventoryCountModel>(this.SelectedItem.PhysicalInventoryModel.PhysicalInventoryEntries.ToList().ConvertAll(x => new PhysicalInventoryCountModel(x)));
            // While the count is not closed, the refreshed quantity follows the item's current
            // quantity. A closed count keeps its stored figure.
            if (this.SelectedItem.Status != PhysicalInventoryStatus.Closed)
            {
                foreach (var model in this.PhysicalInventoryCountCollection)
                {
                    model.PhysicalInventoryEntry.QuantityRefreshed = model.Item != null ? model.Item.Quantity : model.PhysicalInventoryEntry.QuantityRefreshed;
                }
            }

            // Calculated and closed counts open with their results already computed.
            if (this.SelectedItem.Status == PhysicalInventoryStatus.Calculated || this.SelectedItem.Status == PhysicalInventoryStatus.Closed)
            {
                this.CalculateData();
            }
        }

        /// <summary>
        /// Populates all physical inventory counts based on group selection 
        /// </summary>
        private void PopulateAllPhysicalInventoryCountsBasedOnGroupSelection()
        {
            // Ids are gathered as ",3,7", and the leading comma is dropped before formatting.
            string filterString = string.Empty;
            string sqlCommandString = string.Empty;

            switch (this.groupSelectionViewModel.SelectedItem.Key)
            {
                case GroupSelectionOption.All_Items:
                    // ItemType 7 is excluded in every option. This text has no placeholder, so the
                    // later Format leaves it as it is.
                    sqlCommandString = "SELECT * FROM Item WHERE ItemType <> 7";
                    break;
                case GroupSelectionOption.Selected_Departments_Item:
                    this.groupSelectionViewModel.DepartmentExtendedModelCollection
                        .Where(x => x.IsChecked).Each(x => filterString += "," + x.DepartmentModel.Id);
                    sqlCommandString = "SELECT * FROM Item WHERE ItemType <> 7 and Item.DepartmentID IN ({0}) ORDER BY Item.ID";
                    break;
                case GroupSelectionOption.Selected_Category_Item:
                    this.groupSelectionViewModel.CategoryExtendedModelCollection
                        .Where(x => x.IsChecked).Each(x => filterString += "," + x.CategoryModel.Id);
                    sqlCommandString = "SELECT * FROM Item WHERE ItemType <> 7 and Item.CategoryID IN ({0}) ORDER BY Item.ID";
                    break;

                case GroupSelectionOption.Selected_Supplier_Item:
                    this.groupSelectionViewModel.SupplierExtendedModelCollection
                        .Where(x => x.IsChecked).Each(x => filterString += "," + x.SupplierModel.Id);

                    ////Populates it as a comma seperated string
                    var hasNoSupplier = filterString.Split(',').Contains("0") ? "OR SupplierList.SupplierID IS NULL" : string.Empty;

                    // The first Format passes "{0}" through unchanged, so the id list is filled in
                    // by the shared Format below. Checking supplier id 0 also takes items with no
                    // supplier entry. An item can come back once per SupplierList row.
                    sqlCommandString =
                        string.Format(@"
                            SELECT Item.* 
                            FROM Item 
                                LEFT OUTER JOIN SupplierList 
                                ON Item.ID = SupplierList.ItemID
                                LEFT OUTER JOIN (SELECT TOP 1 Supplier.ID FROM Supplier) AS Supplier
                                ON Supplier.ID = SupplierList.SupplierID
                            WHERE Item.ItemType <> 7 
                            AND (SupplierList.SupplierID IN ({0}) {1}) ORDER BY Item.ID", "{0}", hasNoSupplier);
                    break;
                case GroupSelectionOption.Selected_Primary_Supplier_Item:
                    this.groupSelectionViewModel.SupplierExtendedModelCollection
                        .Where(x => x.IsChecked).Each(x => filterString += "," + x.SupplierModel.Id);

                    sqlCommandString =
                        PhysicalInventoryCommandText.GetItemsFromSelectedPrimarySuppliers;
                    break;
            }

            // With nothing checked the list becomes "null", and IN (null) matches no item.
            // Otherwise ",3,7" becomes "3,7".
            filterString = filterString.IsNullOrEmpty() ? "null" : filterString.Trim().Remove(0, 1);
            sqlCommandString = string.Format(sqlCommandString, filterString);
            this.queryResultItemList = MainFactory.Instance.StoreEntityFramework.ItemService.QueryBy<ItemModel>(sqlCommandString, CommandType.Text);
        }

        /// <summary>
        /// Populates all physical inventory counts for manual entry 
        /// </summary>
        private void PopulateAllPhysicalInventoryCountsForManualEntry()
        {
            this.queryResultItemList = MainFactory.Instance.StoreEntityFramework.ItemService.QueryBy<ItemModel>(PhysicalInventoryCommandText.InitializeTempTable, CommandType.Text);
        }

        /// <summary>
        /// Populates all physical inventory counts for specified filter 
        /// </summary>
        private void PopulateAllPhysicalInventoryCountsForSpecifiedFilter()
        {
            // Without a filter view model, the query result stays as it was, which starts empty.
            if (this.createPhysicalInventoryCountViewModel.FilterSpecificationViewModel.FilterViewModel != null)
            {
                StringBuilder criteriaCommandBuilder = new StringBuilder(), joinCommandBuilder = new StringBuilder();
                ArrayList parameterCollection = new ArrayList();
                IList<string> leftOuterJoinList = new List<string>();
                int paramNumber = 0;
                foreach (var filterCondition in this.createPhysicalInventoryCountViewModel.FilterSpecificationViewModel.FilterViewModel.FilterCollection)
                {
                    // All conditions share one set of builders, one parameter list and one
                    // counter, each passed by ref.
                    filterCondition.BuildFilterCommand(ref criteriaCommandBuilder, ref joinCommandBuilder, ref parameterCollection, ref leftOuterJoinList, ref paramNumber, "Item", false);
                }

                leftOuterJoinList.Clear();
                string sqlCommandString = string.Format(PhysicalInventoryCommandText.SelectedAllItems, joinCommandBuilder, criteriaCommandBuilder);
                sqlCommandString.Trim();
                // ToArray(typeof(SqlParameter)) throws if any collected parameter is not a
                // SqlParameter.
                this.queryResultItemList = MainFactory.Instance.StoreEntityFramework.ItemService.QueryBy<ItemModel>(sqlCommandString, CommandType.Text, parameterCollection.ToArray(typeof(SqlParameter)) as SqlParameter[]);
            }
        }

        /// <summary>
        /// Populates all physical inventory counts for specified date 
        /// </summary>
        private void PopulateAllPhysicalInventoryCountsForSpecifiedDate()
        {
            this.queryResultItemList = MainFactory.Instance.StoreEntityFramework.ItemService.QueryBy<ItemModel>(PhysicalInventoryCommandText.SelectLastCount, new { LastCounted = this.createPhysicalInventoryCountViewModel.LastCountedSelectedDate });
        }

        /// <summary>
        /// Populates the list based on selected InActiveFilter item list.
        /// </summary>
        private void PopulateBasedOnInactiveItemFilter()
        {
            if (this.createPhysicalInventoryCountViewModel.SelectedInactiveItemFilter.Key == InactiveItemFilterOption.ExcludeInactive)
            {
                this.queryResultItemList = this.queryResultItemList.Where(x => !x.Inactive).ToList();
            }
            else if (this.createPhysicalInventoryCountViewModel.SelectedInactiveItemFilter.Key == InactiveItemFilterOption.ExcludeInactiveWhereQuantityEqualsZero)
            {
                // This keeps active items and inactive items with a non-zero quantity. Any other
                // option keeps everything.
                this.queryResultItemList = this.queryResultItemList.Where(x => (x.Inactive && x.Quantity != 0) || !x.Inactive).ToList();
            }
        }

        /// <summary>
        /// Handles the physical inventory count property changed event 
        /// </summary>
        /// <param name="sender">Define sender as object</param>
        /// <param name="e">Define e as PropertyChangedEventArgs</param>
        private void HandlePhysicalInventoryCountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var physicalInventoryCount = (PhysicalInventoryCountModel)sender;

            // Only a change to QuantityCounted restamps the count time to now.
            if (e.PropertyName.Equals("QuantityCounted"))
            {
                ////Update only when counted quantity changed
                physicalInventoryCount.CountTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Executes ok command 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        private void OnOk(object parameter)
        {
            // Order matters here. Duplicate items block first, then a code held by another count,
            // then the auto-number prompt, which appears only when the code is empty.
            if (!this.ValidateDuplicateItem())
            {
                return;
            }

            // OK comes back only after the duplicate-code message was shown. Cancel means the code
            // is free.
            if (this.ValidateUniqueRefNumber() == MessageBoxResult.OK)
            {
                return;
            }

            // When a code is already set, this returns Yes without prompting, so the save and the
            // tab close run directly.
            if (this.Validate(UXResources.AutoGenerateRefNumberMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                this.ExecuteOkCommand();
                this.ExecuteCancelCommand();
            }

            // This shows the blank reference message only while the code is still empty, that is,
            // after auto-numbering was declined.
            this.Validate(UXResources.BlankRefNumberValidationMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.OK);
        }

        /// <summary>
        /// Executes calculates 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        private void OnCalculate(object parameter)
        {
            // The notice is shown before any check runs.
            MessageBox.Show(UXResources.CalculateMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.OK);
            // Rows never given a count time are stamped now, so the movement lookups and the
            // commit have a time to work with.
            this.PhysicalInventoryCountCollection.Each(x => x.CountTime = x.CountTime.HasValue ? x.CountTime : DateTime.Now);
            switch (this.formAction)
            {
                // A new count is only calculated in memory, and nothing is saved until OK or
                // commit. Edit calculates and then saves.
                case FormAction.New:
                    this.ExecuteCalculateCommand();
                    break;
                case FormAction.Edit:
                    ////For edit, if not ok then run and check for ok
                    if (!this.ValidateDuplicateItem())
                    {
                        break;
                    }

                    if (this.ValidateUniqueRefNumber() == MessageBoxResult.OK)
                    {
                        break;
                    }

                    if (this.Validate(UXResources.AutoGenerateRefNumberMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        this.ExecuteCalculateCommand();
                        this.ExecuteOkCommand();
                    }

                    break;
            }
        }

        /// <summary>
        /// Executes ok command 
        /// </summary>
        private void ExecuteOkCommand()
        {
            // An empty code gets a generated reference number before saving.
            if (string.IsNullOrEmpty(this.SelectedItem.PhysicalInventoryModel.Code.ToString()))
            {
                this.SelectedItem.Code = this.GenerateRefNumber();
            }

            ////Update the PhysicalInventory if it exists else create it
            if (MainFactory.Instance.StoreEntityFramework.PhysicalInventoryService.Update(this.SelectedItem.PhysicalInventoryModel) == 0)
            {
                // An Update that reports 0 affected rows is taken as "not stored yet", so the
                // record is created and its new Id is kept.
                this.SelectedItem.PhysicalInventoryModel.Id = MainFactory.Instance.StoreEntityFramework.PhysicalInventoryService.Create(this.SelectedItem.PhysicalInventoryModel);
            }

            ////Delete the PhysicalInventoryEntries by PhysicalInventoryId in gridcollection if it already exists for current  physical inventory 
            MainFactory.Instance.StoreEntityFramework.PhysicalInventoryEntryService.Delete("PhysicalInventoryID = @PhysicalInventoryID", new { PhysicalInventoryID = this.SelectedItem.PhysicalInventoryModel.Id });

            ////Add each PhysicalInventoryEntries in gridcollection 
            foreach (PhysicalInventoryCountModel model in this.PhysicalInventoryCountCollection)
            {
                // Entries are rewritten wholesale. All stored rows for this count were deleted
                // above, and each row is inserted anew with Id reset to 0, so entry Ids change on
                // every save.
                model.PhysicalInventoryEntry.PhysicalInventoryId = this.SelectedItem.PhysicalInventoryModel.Id;
                model.PhysicalInventoryEntry.Id = 0;
                // Either branch leaves the entry holding the row's QuantityCounted.
                model.PhysicalInventoryEntry.QuantityCounted = model.PhysicalInventoryEntry.QuantityCounted != model.QuantityCounted ? model.QuantityCounted : model.PhysicalInventoryEntry.QuantityCounted;
                model.PhysicalInventoryEntry.StoreId = this.storeId;
                model.PhysicalInventoryEntry.CountTime = model.CountTime;
                model.PhysicalInventoryEntry.Id = MainFactory.Instance.StoreEntityFramework.PhysicalInventoryEntryService.Create(model.PhysicalInventoryEntry);
            }

            // After the first save the form acts as Edit. Later reference checks then compare
            // against this record's Id, and later calculate or recount actions also save.
            this.formAction = FormAction.Edit;
            this.physicalInventoryViewModel.Referesh();
        }

        /// <summary>
        /// Executes cancel command 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        private void ExecuteCancelCommand(object parameter = null)
        {
            if (this.physicalInventoryViewModel != null && this.physicalInventoryViewModel.MainViewModel != null)
            {
                // This removes this tab and selects the first remaining one, so index 0 must
                // exist. Without a main view model nothing happens.
                this.physicalInventoryViewModel.MainViewModel.SheetTabViewModel.TabItemCollection.Remove(this);
                this.physicalInventoryViewModel.MainViewModel.SheetTabViewModel.SelectedTabItem = this.physicalInventoryViewModel.MainViewModel.SheetTabViewModel.TabItemCollection[0];
                this.physicalInventoryViewModel.Referesh();
            }
        }

        /// <summary>
        /// Executes add command 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        private void ExecuteAddCommand(object parameter)
        {
            var itemQuickScanView = new ItemQuickScanView(new ItemQuickScanViewModel(this));
            itemQuickScanView.ShowDialog();
        }

        /// <summary>
        /// Executes delete command 
        /// </summary>
        /// <param name="patameter">Define parameter as object</param>
        private void ExecuteDeleteCommand(object patameter)
        {
            if (MessageBox.Show(UXResources.DeletePhysicalInventoryEntryMessage, UXResources.DeletePhysicalInventoryEntryDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The removal is in memory only. It reaches the database on the next save, which
                // rewrites all entries.
                this.PhysicalInventoryCountCollection.Remove(this.SelectedPhysicalInventoryCount);
            }
        }

        /// <summary>
        /// Executes set dates command 
        /// </summary>
        /// <param name="parameter">Defien parameter as object</param>
        private void ExecuteSetDatesCommand(object parameter)
        {
            // The dialog's view model is reused, so its state is kept between opens.
            if (this.countDateViewModel == null)
            {
                this.countDateViewModel = new CountDateViewModel(this);
            }

            var countDateView = new CountDateView(this.countDateViewModel);
            countDateView.ShowDialog();
        }

        /// <summary>
        /// Executes calculate command 
        /// </summary>
        /// <returns>Returns whether the data is calculated as bool</returns>
        private bool ExecuteCalculateCommand()
        {
            // A count time earlier than the open time stops the calculation and returns false.
            // Rows without a count time pass, because the lifted comparison is false.
            if (this.PhysicalInventoryCountCollection.Any(x => x.CountTime < this.SelectedItem.PhysicalInventoryModel.OpenTime))
            {
                MessageBox.Show(UXResources.EarlierCountDateValidationMessage, UXResources.StoreManagerDialogCaption);
                return false;
            }

            // The item cache is refreshed first so that RefereshCachedItem sees current
            // quantities.
            ItemFactory.Instance.ForceUpdateCached();

            this.RefereshCachedItem();

            this.CalculateData();
            this.SelectedItem.LastRefresh = DateTime.Now;
            this.SelectedItem.Status = PhysicalInventoryStatus.Calculated;
            return true;
        }

        /// <summary>
        /// Executes recount command 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        private void ExecuteRecountCommand(object parameter)
        {
            switch (this.formAction)
            {
                case FormAction.New:
                    this.RecountData();
                    break;

                case FormAction.Edit:
                    //// For edit, if not ok then run and check for ok
                    if (!this.ValidateDuplicateItem())
                    {
                        break;
                    }

                    if (this.ValidateUniqueRefNumber() == MessageBoxResult.OK)
                    {
                        break;
                    }

                    if (this.Validate(UXResources.AutoGenerateRefNumberMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        this.RecountData();
                        this.ExecuteOkCommand();
                    }

                    break;
            }
        }

        /// <summary>
        /// Executes commit command 
        /// </summary>
        /// <param name="parameter"> Define parameter as object</param>
        private void ExecuteCommitCommand(object parameter)
        {
            // Commit recalculates first, so the committed figures reflect the data at commit time.
            // A count time before the open time stops the commit.
            if (!this.ValidateDuplicateItem())
            {
                return;
            }

            if (!this.ExecuteCalculateCommand())
            {
                return;
            }

            if (MessageBox.Show(UXResources.CommitMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                if (this.ValidateUniqueRefNumber() == MessageBoxResult.OK)
                {
                    return;
                }

                if (this.Validate(UXResources.AutoGenerateRefNumberMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    //// lock main window
                    this.physicalInventoryViewModel.MainViewModel.BusyMessage = UXResources.APP_MSG_COMMIT_DATA;
                    // DoEvents lets the busy state show on screen before the worker is started.
                    this.physicalInventoryViewModel.MainViewModel.IsBusy = true;
                    Dispatcher.CurrentDispatcher.DoEvents();

                    // The save, the stock updates and the close run on the worker, off the UI
                    // thread.
                    var worker = new BackgroundWorker { WorkerReportsProgress = true };

                    worker.DoWork += this.BackgroundWorker_DoWork;
                    worker.RunWorkerCompleted += this.BackgroundWorker_RunWorkerCompleted;

                    worker.RunWorkerAsync();

                    return;
                }

                this.Validate(UXResources.BlankRefNumberValidationMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Handles the run worker completed event of the background worker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        /// <exception cref="Exception">
        /// Rethow exception
        /// </exception>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //// unlock main window
            this.physicalInventoryViewModel.MainViewModel.BusyMessage = string.Empty;
            // The window is unlocked before any error is rethrown, so a failed commit does not
            // leave it busy. The tab closes only when the commit succeeds.
            this.physicalInventoryViewModel.MainViewModel.IsBusy = false;
            Dispatcher.CurrentDispatcher.DoEvents();
            if (e.Error != null)
            {
                throw e.Error;
            }

            this.ExecuteCancelCommand();
        }

        /// <summary>
        /// Handles the do work event of the background worker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            this.ExecuteCommitProcess();
        }

        /// <summary>
        /// Executes show discrepancy command 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        private void ExecuteShowDiscrepancyCommand(object parameter = null)
        {
            // The flag starts true, matching CalculateData, which shows the discrepancies.
            this.isDiscrepancyItemsShown = !this.isDiscrepancyItemsShown;

            if (this.isDiscrepancyItemsShown)
            {
                this.CalculateCollection = new ObservableCollection<CalculateModel>(this.discrepancyList);
            }
            else
            {
                this.CalculateCollection = new ObservableCollection<CalculateModel>(this.calculateList);
            }
        }

        /// <summary>
        /// Executes show highlights command 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        private void ExecuteShowHighlightsCommand(object parameter = null)
        {
            // With highlights off, both kinds of discrepancy show in black.
            this.isHighlightShown = !this.isHighlightShown;

            if (this.isHighlightShown)
            {
                this.PositiveDiscrepancyForegroundColor = Brushes.Green;
                this.NegativeDiscrepancyForegroundColor = Brushes.Red;
            }
            else
            {
                this.PositiveDiscrepancyForegroundColor = Brushes.Black;
                this.NegativeDiscrepancyForegroundColor = Brushes.Black;
            }
        }

        /// <summary>
        /// Executes paste to all rows command 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        private void ExecutePasteToAllRowsCommand(object parameter)
        {
            try
            {
                var propertyType = (string)parameter;
                string copiedData = Clipboard.GetText();
                // Any parameter other than "QuantityCounted" is treated as the count time column.
                // Text that does not parse under the current culture changes nothing.
                switch (propertyType)
                {
                    case "QuantityCounted":
                        double parsedQuantityCounted;
                        if (double.TryParse(copiedData, out parsedQuantityCounted))
                        {
                            this.PhysicalInventoryCountCollection.Each(x => x.QuantityCounted = parsedQuantityCounted);
                        }

                        break;
                    default:
                        DateTime parsedCountTime;
                        if (DateTime.TryParse(copiedData, out parsedCountTime))
                        {
                            this.PhysicalInventoryCountCollection.Each(x => x.CountTime = parsedCountTime);
                        }

                        break;
                }
            }
            catch (Exception exception)
            {
                // Clipboard failures and a non-string parameter are only logged.
                Logger.WriteException(exception);
            }
        }

        /// <summary>
        /// Checks whether own can Execute Delete 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        /// <returns>Returns whether can Execute Delete as bool</returns>
        private bool CanExecuteDelete(object parameter)
        {
            // Rows cannot be deleted while results are shown, nor in view-only mode.
            this.canExecuteDelete = !MainFactory.Instance.ViewOnly && this.SelectedPhysicalInventoryCount != null && !this.IsCalculated;
            return this.canExecuteDelete;
        }

        /// <summary>
        /// Checks whether own can Execute Calculate 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        /// <returns>Returns whether can Execute Calculate as bool</returns>
        private bool CanExecuteCalculate(object parameter)
        {
            // Calculating needs at least one row and a count that is still open.
            this.canExecuteCalculate = !MainFactory.Instance.ViewOnly && !this.SelectedItem.PhysicalInventoryModel.CloseTime.HasValue && this.PhysicalInventoryCountCollection.Count != 0;

            return this.canExecuteCalculate;
        }

        /// <summary>
        /// Checks whether own can Execute 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        /// <returns>Returns whether can execute command as bool</returns>
        private bool CanExecuteCommand(object parameter)
        {
            // OK, add, set dates, recount and commit share this check. They are blocked in
            // view-only mode and once the count is closed.
            this.canExecuteCommand = !MainFactory.Instance.ViewOnly && !this.SelectedItem.PhysicalInventoryModel.CloseTime.HasValue;
            return this.canExecuteCommand;
        }

        /// <summary>
        /// Checks whether own can execute past to all rows for command clicked 
        /// </summary>
        /// <param name="parameter">Define parameter as object</param>
        /// <returns>Returns whether can execute paste to all rows for command as bool</returns>
        private bool CanExecutePasteToAllRowsCommand(object parameter)
        {
            // This is enabled only while the clipboard holds text.
            this.canExecutePasteToAllRow = !MainFactory.Instance.ViewOnly && Clipboard.ContainsText();
            return this.canExecutePasteToAllRow;
        }

        /// <summary>
        /// Executes the commit process.
        /// </summary>
        private void ExecuteCommitProcess()
        {
            // Saving first gives every entry its new database Id, which the transfer log rows
            // reference.
            this.ExecuteOkCommand();
            var as400Extension = (ApplicationSession)ServiceProvider.Instance.GetObject(typeof(ApplicationSession));
            IList<IInventoryTransferLog> inventoryTransferLogEntries = new List<IInventoryTransferLog>();

            // This walks calculateList, meaning every counted item, not only the rows in the
            // discrepancy view.
            foreach (var calculateModel in this.calculateList)
            {
                // Items with neither a count time nor a delta are left untouched.
                if (calculateModel.CountTime.HasValue || calculateModel.Delta != 0)
                {
                    var item = MainFactory.Instance.StoreEntityFramework.ItemService.FindBy<ItemModel>("ItemLookupCode = @ItemLookupCode", new { ItemLookupCode = calculateModel.ItemLookupCode }).FirstOrDefault();
                    item.LastCounted = calculateModel.CountTime.HasValue ? calculateModel.CountTime : item.LastCounted;
                    // The stored quantity moves by the delta on top of the value read now, so
                    // changes recorded since calculation are kept. A stored 9 with delta -1 gives
                    // 8.
                    item.Quantity = item.Quantity + calculateModel.Delta;
                    MainFactory.Instance.StoreEntityFramework.ItemService.Update(item);

                    // Both Quantity and SnapShotQuantity are flagged as changed for the item
                    // quantity event.
                    var properties = new Dictionary<string, bool>();
                    properties.Add("Quantity", true);
                    properties.Add("SnapShotQuantity", true);

                    IItemQuantity itemQuantity = new CalculateModel()
                    {
                        ItemId = calculateModel.ItemId,
                        Quantity = item.Quantity
                    };

                    as400Extension.RaiseEvent_OnItemQuantitySavedAfter(itemQuantity, properties, this.storeId);

                    Task.Delay(50).Wait();
                    // A log row needs the saved entry. An item with no matching row gets its
                    // quantity update but no log row.
                    var physicalInventoryCount = this.PhysicalInventoryCountCollection.FirstOrDefault(x => x.PhysicalInventoryEntry.ItemId == calculateModel.ItemId);
                    if (physicalInventoryCount != null)
                    {
                        PhysicalInventoryEntryModel physicalInventoryEntry = physicalInventoryCount.PhysicalInventoryEntry;
                        InventoryTransferLogModel inventoryTransferLogModel = this.InsertInventoryTransferLog(calculateModel, physicalInventoryEntry);
                        inventoryTransferLogEntries.Add(this.GetInventoryTransferLogEntry(inventoryTransferLogModel));
                    }
                }
            }

            // Listeners receive the log entries once, as one array, after all items are done.
            as400Extension.RaiseEvent_onInventoryTransferLogEntriesSaved(inventoryTransferLogEntries.ToArray());
            // Setting CloseTime closes the count, and from then on the CanExecute checks block the
            // edit commands.
            this.SelectedItem.PhysicalInventoryModel.CloseTime = DateTime.Now;
            this.SelectedItem.PhysicalInventoryModel.Status = (int)PhysicalInventoryStatus.Closed;
            MainFactory.Instance.StoreEntityFramework.PhysicalInventoryService.Update(this.SelectedItem.PhysicalInventoryModel);
        }

        /// <summary>
        /// Inserts the inventory transfer log.
        /// </summary>
        /// <param name="calculateModel">The calculate model.</param>
        /// <param name="physicalInventoryEntry">The physical inventory entry.</param>
        /// <returns>Inventory Transfer Model</returns>
        private InventoryTransferLogModel InsertInventoryTransferLog(CalculateModel calculateModel, PhysicalInventoryEntryModel physicalInventoryEntry)
        {
            // Quantity is the delta, and ComputedQuantity is the refreshed quantity plus the
            // delta: refreshed 10 with delta -2 gives 8. DetailId is always 0 and the type is
            // Count.
            var inventoryTransferLogModel = new InventoryTransferLogModel
            {
                CashierId = MainFactory.Instance.CashierID,
                ItemId = calculateModel.ItemId,
                DetailId = 0,
                StoreId = physicalInventoryEntry.StoreId,
                ReasonCodeId = physicalInventoryEntry?.ReasonCodeId ?? 0,
                ReferenceId = physicalInventoryEntry.PhysicalInventoryId,
                ReferenceEntryId = physicalInventoryEntry?.Id ?? 0,
                Quantity = calculateModel.Delta,
                ComputedQuantity = calculateModel.Delta + physicalInventoryEntry.QuantityRefreshed,
                DateTransferred = DateTime.Now,
                Type = Convert.ToInt16(InventoryTransferType.Count),
                Cost = physicalInventoryEntry?.Cost ?? 0
            };

            // The new Id is kept so that the event copy built afterwards carries it.
            inventoryTransferLogModel.Id = MainFactory.Instance.StoreEntityFramework.InventoryTransferLogService.Create(inventoryTransferLogModel);

            return inventoryTransferLogModel;
        }

        /// <summary>
        /// Gets the inventory transfer log entry.
        /// </summary>
        /// <param name="inventoryTransferLogModel">The inventory transfer log model.</param>
        /// <returns>Inventory transfer log </returns>
        private InventoryTransferLog GetInventoryTransferLogEntry(InventoryTransferLogModel inventoryTransferLogModel)
        {
            // This copies the stored log row for the event. DateTransferred is read again, so it
            // can differ slightly from the stored time.
            return new InventoryTransferLog
            {
                ID = inventoryTransferLogModel.Id,
                CashierID = inventoryTransferLogModel.CashierId,
                ItemID = inventoryTransferLogModel.ItemId,
                DetailID = 0,
                StoreID = this.storeId,
                ReasonCodeID = inventoryTransferLogModel.ReasonCodeId,
                ReferenceID = inventoryTransferLogModel.ReferenceId,
                ReferenceEntryID = inventoryTransferLogModel.ReferenceEntryId,
                ComputedQuantity = inventoryTransferLogModel.ComputedQuantity,
                Quantity = inventoryTransferLogModel.Quantity,
                DateTransferred = DateTime.Now,
                Type = Convert.ToInt16(InventoryTransferType.Count),
                Cost = inventoryTransferLogModel.Cost
            };
        }

        /// <summary>
        /// Gets the number of digits after decimal.
        /// </summary>
        /// <param name="isNumber">if set to <c>true</c> [is number].</param>
        /// <returns>The Digits.</returns>
        private int NumberOfDigitsAfterDecimal(bool isNumber)
        {
            // 2 is the fallback whenever the culture cannot be read.
            int value = 2;
            try
            {
                // Cached culture data is cleared first so changed regional settings are read
                // again.
                CultureInfo.CurrentCulture.ClearCachedData();
                // The thread is never started; only its CurrentCulture is read.
                var cultureThread = new Thread(() =>
                {
                });
                CultureInfo cultureInfo = cultureThread.CurrentCulture;
                if (cultureInfo != null)
                {
                    if (isNumber)
                    {
                        value = cultureInfo.NumberFormat.NumberDecimalDigits;
                    }
                    else
                    {
                        value = cultureInfo.NumberFormat.CurrencyDecimalDigits;
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                value = 2;
            }

            return value;
        }

        /// <summary>
        /// Calculates the data.
        /// </summary>
        private void CalculateData()
        {
            var expectedQuantity = 0d;
            var underQuantity = 0d;
            var overQuantity = 0d;
            var expectedValue = 0d;
            var underValue = 0d;
            var overValue = 0d;
            double expectedQuantityRef;
            IEnumerable<IGrouping<string, PhysicalInventoryCountModel>> grouplist =
                this.PhysicalInventoryCountCollection.Where(x => x.Item != null).GroupBy(x => x.Item.ItemLookupCode);
            int numofMaxCounted = 0;
            this.discrepancyList.Clear();
            this.calculateList.Clear();

            foreach (IGrouping<string, PhysicalInventoryCountModel> element in grouplist)
            {
                // Within one ItemLookupCode group, the row used is the first one that has no count
                // time or has the latest count time. Rows counted at 09:00 and at 10:00 yield the
                // 10:00 row.
                var physicalInventoryCountModel = element.FirstOrDefault(ic => !ic.CountTime.HasValue || ic.CountTime >= element.Max(x => x.CountTime));

                // Take(1) makes this body run exactly once per group, so each lookup code gives
                // one result row. That row is built from the row chosen above, not from model.
                foreach (PhysicalInventoryCountModel model in element.Take(1))
                {
                    var Id = model != null ? physicalInventoryCountModel.Item.Id : 0;
                    var Description = model != null ? physicalInventoryCountModel.Item.Description : string.Empty;

                    var ItemLookupCode = physicalInventoryCountModel.Item.ItemLookupCode;
                    double countedQuantity = physicalInventoryCountModel.QuantityCounted;

                    // A closed count keeps its stored movement figures. An open count recomputes
                    // them from the transactions and transfers since its count time.
                    if (this.SelectedItem.PhysicalInventoryModel.Status != (int)PhysicalInventoryStatus.Closed)
                    {
                        this.CalculateMovementsAfterCountTime(physicalInventoryCountModel);
                    }

                    // Expected quantity at count time is the refreshed on-hand quantity with the
                    // movements since the count undone. For example, refreshed 10, sold 3 and
                    // returned 1 gives 10 + 3 - 1 = 12.
                    expectedQuantityRef = physicalInventoryCountModel.PhysicalInventoryEntry.QuantityRefreshed + physicalInventoryCountModel.PhysicalInventoryEntry.QuantitySold
                        + physicalInventoryCountModel.PhysicalInventoryEntry.QuantityToOffline + physicalInventoryCountModel.PhysicalInventoryEntry.QuantityXferOut
                        - physicalInventoryCountModel.PhysicalInventoryEntry.QuantityReturned - physicalInventoryCountModel.PhysicalInventoryEntry.QuantityFromOffline
                        - physicalInventoryCountModel.PhysicalInventoryEntry.QuantityXferIn - physicalInventoryCountModel.PhysicalInventoryEntry.QuantityAdjusted;
                    double cost = Convert.ToDouble(physicalInventoryCountModel.Item.Cost);

                    DateTime? countTime = physicalInventoryCountModel.CountTime;
                    // A positive delta means more was counted than expected. Counted 11 against
                    // expected 12 gives -1.
                    double deltaQuantity = countedQuantity - expectedQuantityRef;

                    double expectedQuantityRate = 0;
                    // With nothing expected, the rate is fixed at 100 to avoid dividing by zero,
                    // whatever amount was counted.
                    if (expectedQuantityRef == 0)
                    {
                        expectedQuantityRate = 100;
                    }
                    else
                    {
                        // This is a percentage rounded to 3 places, so -1 against 12 gives -8.333.
                        expectedQuantityRate = Math.Round((deltaQuantity * 100 / expectedQuantityRef), 3);
                    }

                    // The text uses the culture's number decimal digits. With 2 digits, -8.333
                    // becomes "-8.33%".
                    var deltaQuantityPercentage = string.Format("{0:0." + new string('0', this.NumberOfDigitsAfterDecimal(true)) + "}", expectedQuantityRate) + "%";

                    //// Discrepency Quantity
                    if (countedQuantity != expectedQuantityRef)
                    {
                        // Totals include only rows with a discrepancy. Expected quantity and value
                        // are summed as absolute values, so a negative expected amount still adds
                        // to the base.
                        double absExpectedQuantity = Math.Abs(expectedQuantityRef);
                        expectedQuantity = expectedQuantity + absExpectedQuantity;
                        if (deltaQuantity > 0)
                        {
                            overQuantity = overQuantity + deltaQuantity;
                            overValue = overValue + (cost * deltaQuantity);
                        }
                        else
                        {
                            // Shortfalls add their negative deltas here. The sum is made positive
                            // only when it is published below.
                            underQuantity = underQuantity + deltaQuantity;
                            underValue = underValue + (cost * deltaQuantity);
                        }

                        expectedValue = expectedValue + (cost * absExpectedQuantity);
                        this.discrepancyList.Add(new CalculateModel { ItemId = Id, ItemLookupCode = ItemLookupCode, Description = Description, Counted = countedQuantity, Expected = expectedQuantityRef, Delta = deltaQuantity, DeltaPercentage = deltaQuantityPercentage, CountTime = countTime });
                    }

                    //// All
                    this.calculateList.Add(new CalculateModel { ItemId = Id, ItemLookupCode = ItemLookupCode, Description = Description, Counted = countedQuantity, Expected = expectedQuantityRef, Delta = deltaQuantity, DeltaPercentage = deltaQuantityPercentage, CountTime = countTime });
                    numofMaxCounted++;
                }
            }

            this.ExpectedQuantity = expectedQuantity;
            this.OverQuantity = overQuantity;
            // These percentages are ratios and are not multiplied by 100: 2 over on an expected
            // base of 40 gives 0.05. A zero base yields NaN or infinity, which is shown as 0.
            this.overQuantityPercentage = this.OverQuantity / this.ExpectedQuantity;
            if (double.IsNaN(this.overQuantityPercentage) || double.IsInfinity(this.overQuantityPercentage))
            {
                this.OverQuantityPercentage = 0;
            }
            else
            {
                this.OverQuantityPercentage = Math.Round(this.overQuantityPercentage, 5);
            }

            this.UnderQuantity = Math.Abs(underQuantity);
            double underQuantityPercentage = this.UnderQuantity / this.ExpectedQuantity;

            if (double.IsNaN(underQuantityPercentage) || double.IsInfinity(underQuantityPercentage))
            {
                this.UnderQuantityPercentage = 0;
            }
            else
            {
                this.UnderQuantityPercentage = Math.Round(underQuantityPercentage, 5);
            }

            // Expected value is rounded to 2 places before it becomes the divisor of both value
            // ratios.
            this.ExpectedValue = Math.Round(expectedValue, 2);
            this.OverValue = overValue;
            double overValuePercentage = this.OverValue / this.ExpectedValue;

            if (double.IsNaN(overValuePercentage) || double.IsInfinity(overValuePercentage) || overValuePercentage == 0)
            {
                this.OverValuePercentage = 0;
            }
            else
            {
                this.OverValuePercentage = Math.Round(overValuePercentage, 5);
            }

            this.UnderValue = Math.Round(Math.Abs(underValue), 2);
            double underValuePercentage = this.UnderValue / this.ExpectedValue;

            if (double.IsNaN(underValuePercentage) || double.IsInfinity(underValuePercentage) || underValuePercentage == 0)
            {
                this.UnderValuePercentage = 0;
            }
            else
            {
                this.UnderValuePercentage = Math.Round(underValuePercentage, 5);
            }
            // Results open on the discrepancy view. calculateList keeps every row for the toggle
            // and for commit.
            this.CalculateCollection = new ObservableCollection<CalculateModel>(this.discrepancyList);

            // This is set last because its setter takes EntryCount from CalculateCollection and
            // switches the message.
            this.IsCalculated = true;
        }

        /// <summary>
        /// Recounts the data.
        /// </summary>
        private void RecountData()
        {
            // Returning to counting clears the results state. For a new count this happens in
            // memory only.
            this.IsCalculated = false;
            this.SelectedItem.Status = PhysicalInventoryStatus.Open;
            this.SelectedItem.LastRefresh = null;
        }

        /// <summary>
        /// Generates the Ref number.
        /// </summary>
        /// <returns>The Ref no</returns>
        private string GenerateRefNumber()
        {
            PhysicalInventoryModel physicalInventoryModel = MainFactory.Instance.GetMaxIdPhysicalInventory();
            string refNumber = string.Empty;
            if (physicalInventoryModel != null)
            {
                // The next number is the highest Id plus one, padded with zeros to 7 digits, so Id
                // 42 gives "0000043". Numbers of 8 or more digits are used unpadded. With no
                // records the result is "0000001".
                var maxIdString = Convert.ToString(physicalInventoryModel.Id) == string.Empty ? "0" : Convert.ToString(physicalInventoryModel.Id);

                int idNumber = Convert.ToInt32(maxIdString);
                idNumber = idNumber + 1;

                for (int i = idNumber.ToString().Length; i < 7; i++)
                {
                    refNumber += "0";
                }

                refNumber = refNumber + idNumber;
            }
            else
            {
                refNumber = "0000001";
            }

            return refNumber;
        }

        /// <summary>
        /// Validates the specified message. shows a prompt window
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="messageBoxButton">The message box button.</param>
        /// <returns>The messagebox</returns>
        private MessageBoxResult Validate(string message, string caption, MessageBoxButton messageBoxButton)
        {
            // This prompts only when the code is empty. Otherwise it returns Yes so callers
            // continue without asking.
            MessageBoxResult messageBoxResult = MessageBoxResult.Yes;
            if (string.IsNullOrEmpty(this.SelectedItem.PhysicalInventoryModel.Code.ToString()))
            {
                messageBoxResult = MessageBox.Show(message, caption, messageBoxButton);
            }

            return messageBoxResult;
        }

        /// <summary>
        /// Validates the unique ref number.
        /// </summary>
        /// <returns>The messagebox</returns>
        private MessageBoxResult ValidateUniqueRefNumber()
        {
            MessageBoxResult messageBoxResult = MessageBoxResult.Cancel;
            if (!this.CheckUniqueRefNumber())
            {
                messageBoxResult = MessageBox.Show(UXResources.ExistedRefNumberValidationMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.OK);
            }

            return messageBoxResult;
        }

        /// <summary>
        /// Validates the duplicate item.
        /// </summary>
        /// <returns>The messagebox</returns>
        private bool ValidateDuplicateItem()
        {
            // Rows are grouped by ItemLookupCode, and only the first duplicate code is named in
            // the message. Every row needs a non-null Item here.
            var duplicateGroup = this.PhysicalInventoryCountCollection.GroupBy(x => x.Item.ItemLookupCode).Where(x => x.Count() > 1);
            if (duplicateGroup.Count() > 0)
            {
                var duplicateItemLookupCode = duplicateGroup.First().Key;
                MessageBox.Show(string.Format(UXResources.APP_MSG_VALIDATE_DB_HAS_DUPLICATE_ILC, duplicateItemLookupCode), UXResources.StoreManagerDialogCaption, MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the unique ref number.
        /// </summary>
        /// <returns>The validation</returns>
        private bool CheckUniqueRefNumber()
        {
            // New and Copy fail if any stored count already has the code. Edit fails only when the
            // code belongs to a different record.
            PhysicalInventoryModel physicalInventory = MainFactory.Instance.StoreEntityFramework.ItemService.FindBy<PhysicalInventoryModel>("Code = @Code", new { Code = this.SelectedItem.PhysicalInventoryModel.Code }).FirstOrDefault();

            if (physicalInventory != null)
            {
                if (this.formAction == FormAction.New || this.formAction == FormAction.Copy)
                {
                    return false;
                }
            }

            if (physicalInventory != null && this.formAction == FormAction.Edit && physicalInventory.Id != this.SelectedItem.PhysicalInventoryModel.Id)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Calculates the movements after count time.
        /// </summary>
        /// <param name="model">The PhysicalInventoryCountModel.</param>
        private void CalculateMovementsAfterCountTime(PhysicalInventoryCountModel model)
        {
            // Both lookups use >=, so movements at exactly the count time count as after it.
            IList<TransactionEntryModel> transactions = MainFactory.Instance.StoreEntityFramework.TransactionEntryService.FindBy<TransactionEntryModel>("ItemID = @ItemID AND TransactionTime >= @CountTime", new { ItemID = model.PhysicalInventoryEntry.ItemId, CountTime = model.CountTime });

            IList<InventoryTransferLogModel> transfers = MainFactory.Instance.StoreEntityFramework.InventoryTransferLogService.FindBy<InventoryTransferLogModel>("ItemID = @ItemID AND DateTransferred >= @CountTime", new { ItemID = model.PhysicalInventoryEntry.ItemId, CountTime = model.CountTime });

            // The seven counters are zeroed first so that repeated calculations do not add the
            // same movements twice.
            model.PhysicalInventoryEntry.QuantitySold = 0;
            model.PhysicalInventoryEntry.QuantityToOffline = 0;
            model.PhysicalInventoryEntry.QuantityXferOut = 0;
            model.PhysicalInventoryEntry.QuantityReturned = 0;
            model.PhysicalInventoryEntry.QuantityFromOffline = 0;
            model.PhysicalInventoryEntry.QuantityXferIn = 0;
            model.PhysicalInventoryEntry.QuantityAdjusted = 0;

            foreach (TransactionEntryModel transEntry in transactions)
            {
                // A positive line without a return reason code is a sale.
                if (transEntry.ReturnReasonCodeID == 0 && transEntry.Quantity > 0)
                {
                    model.PhysicalInventoryEntry.QuantitySold += transEntry.Quantity;
                }
                else
                {
                    // Reason codes come from the list read once in Initialize, so there is no
                    // database call per line.
                    int? reasonCodeType = this.reasonCodes.FirstOrDefault(x => x.Id == transEntry.ReturnReasonCodeID)?.Type;
                    // Negative lines with an unknown, type 0 or type 1 reason code count as
                    // returns, and type 1 also adds to ToOffline. The expected formula adds
                    // ToOffline and subtracts Returned, so a type 1 return of 2 leaves the
                    // expected quantity unchanged. Positive lines carrying a reason code, and
                    // negative lines with any other reason type, change no counter.
                    if (transEntry.Quantity < 0 && (reasonCodeType == null || reasonCodeType == 0 || reasonCodeType == 1))
                    {
                        model.PhysicalInventoryEntry.QuantityReturned += Math.Abs(transEntry.Quantity);
                    }

                    if (transEntry.Quantity < 0 && reasonCodeType == 1)
                    {
                        model.PhysicalInventoryEntry.QuantityToOffline += Math.Abs(transEntry.Quantity);
                    }
                }
            }

            foreach (InventoryTransferLogModel tranfer in transfers)
            {
                // Transfers are split by type and sign, and zero-quantity transfers and other
                // types change nothing. Adjustments keep their sign, so an adjustment of +4 lowers
                // the expected quantity by 4.
                if (tranfer.Type == (int)InventoryTransferType.Xfer && tranfer.Quantity < 0)
                {
                    model.PhysicalInventoryEntry.QuantityXferOut += Math.Abs(tranfer.Quantity);
                }
                else if (tranfer.Type == (int)InventoryTransferType.Xfer && tranfer.Quantity > 0)
                {
                    model.PhysicalInventoryEntry.QuantityXferIn += tranfer.Quantity;
                }
                else if (tranfer.Type == (int)InventoryTransferType.ReturnToOffline && tranfer.Quantity < 0)
                {
                    model.PhysicalInventoryEntry.QuantityToOffline += Math.Abs(tranfer.Quantity);
                }
                else if ((tranfer.Type == (int)InventoryTransferType.ReturnToOffline || tranfer.Type == (int)InventoryTransferType.ReceiveOffline) && tranfer.Quantity > 0)
                {
                    model.PhysicalInventoryEntry.QuantityFromOffline += tranfer.Quantity;
                }
                else if (tranfer.Type == (int)InventoryTransferType.Adjustment)
                {
                    model.PhysicalInventoryEntry.QuantityAdjusted += tranfer.Quantity;
                }
            }
        }

        /// <summary>
        /// Refereshes the cached item.
        /// </summary>
        private void RefereshCachedItem()
        {
            // This runs only when the cache has changed since the last refresh or since a new form
            // was opened; an edit form starts from 0. For each changed item in the list, a saved
            // entry is reloaded from the database, and then the item and the refreshed quantity
            // are taken from the cache.
            if (ItemFactory.Instance.LatestTimeStamp > this.latestTimeStamp)
            {
                foreach (IItemDisplayModel updatedCacheModel in ItemFactory.Instance.UpdatedCachedModels)
                {
                    PhysicalInventoryCountModel physicalInventoryCountModel = this.PhysicalInventoryCountCollection.FirstOrDefault(x => x.Item.Id == updatedCacheModel.Item.Id);
                    if (physicalInventoryCountModel != null)
                    {
                        if (physicalInventoryCountModel.PhysicalInventoryEntry.Id != 0)
                        {
                            physicalInventoryCountModel.PhysicalInventoryEntry = MainFactory.Instance.StoreEntityFramework.PhysicalInventoryEntryService.Get(physicalInventoryCountModel.PhysicalInventoryEntry.Id);
                        }

                        physicalInventoryCountModel.Item = updatedCacheModel.Item;
                        physicalInventoryCountModel.PhysicalInventoryEntry.QuantityRefreshed = updatedCacheModel.Item.Quantity;
                    }
                }

                // The timestamp is advanced so the same updates are not applied twice.
                this.latestTimeStamp = ItemFactory.Instance.LatestTimeStamp;
            }
        }

        /// <summary>
        /// Determines whether [is updated cache accepted].
        /// </summary>
        /// <returns>The updates.</returns>
        private bool IsUpdatedCacheAccepted()
        {
            if (ItemFactory.Instance.LatestTimeStamp > this.latestTimeStamp)
            {
                if (MessageBox.Show(UXResources.UpdateCountedQuantityMessage, UXResources.StoreManagerDialogCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    this.latestTimeStamp = ItemFactory.Instance.LatestTimeStamp;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
