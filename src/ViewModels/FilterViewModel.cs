/*
 * Drives a dialog that builds a list of filter conditions over a fixed set of item columns. The
 * user picks a column, a comparison operator and one or two values, and can join conditions with
 * AND/OR and an optional NOT. Choosing a column rebuilds the operators allowed for its type and,
 * for option columns, loads the choices from an array or from department, category or supplier
 * queries. Choosing an operator then decides which text, number, date or option editors are shown.
 * UpdateFilterFromControls copies the visible editors into a condition and
 * UpdateControlsFromFilter copies one back, so the two must stay in step. On OK the conditions are
 * joined into one string for the parent FilterSpecificationViewModel, and RequestClose is raised
 * on both OK and Cancel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using SelneRia.POS.Core.Shared.Commands;
using SelneRia.POS.Core.Shared.Service.Logging;
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Constants;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models.Table;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels
{
    public partial class FilterViewModel : BaseViewModel<string>
    {
        #region Fields

        private const string WindowTitle = "Filter";

        /// <summary>
        /// Current selections in the dialog. The setters of the column, operator and filter
        /// selections trigger recomputation of the other controls, so assign them through their
        /// properties rather than these fields.
        /// </summary>
        private TableColumnModel selectedTableColumn;
        private FilterComparisionOperatorModel selectedFilterComparisionOperator;
        private KeyValuePair<int, string> selectedLogicalOperator;
        private KeyValuePair<int, string> selectedFilterOption;
        private FilterConditionModel selectedFilterCondition;

        private ObservableCollection<TableColumnModel> tableColumnCollection;
        private ObservableCollection<FilterComparisionOperatorModel> filterComparisionOperatorCollection;
        /// <summary>
        /// Choices for an option column. Refilled in place when an option column is selected, so it
        /// keeps its instance.
        /// </summary>
        private ObservableCollection<KeyValuePair<int, string>> filterOptionCollection = new ObservableCollection<KeyValuePair<int, string>>();
        /// <summary>
        /// Conditions in the order they are applied. Add appends, Move Up/Down reorder, and OK
        /// reads them front to back.
        /// </summary>
        private ObservableCollection<FilterConditionModel> filterConditionCollection = new ObservableCollection<FilterConditionModel>();

        /// <summary>
        /// One pair of values per editor kind. The second value of each pair is read only when the
        /// operator is BETWEEN.
        /// </summary>
        private double firstFilterNumber;
        private double secondFilterNumber;
        private DateTime? firstFilterDate;
        private DateTime? secondFilterDate;
        private string firstFilterText = string.Empty;
        private string secondFilterText = string.Empty;
        /// <summary>
        /// Mask and display format for the number editors. They are set only when an Integer,
        /// Decimal or Double column is chosen, and otherwise keep their last values.
        /// </summary>
        private string numericInputMask;
        private string numericInputFormat;

        /// <summary>
        /// Visibility flags. InitFieldEditors clears all of them before setting the ones the
        /// current column and operator need. UpdateFilterFromControls reads them to decide which
        /// values to copy.
        /// </summary>
        private bool isLogicalNotChecked;
        private bool isFirstFilterTextVisible;
        private bool isSecondFilterTextVisible;
        private bool isFirstFilterDateVisible;
        private bool isSecondFilterDateVisible;
        private bool isFirstFilterNumberVisible;
        private bool isSecondFilterNumberVisible;
        private bool isFilterOptionVisible;
        /// <summary>
        /// Holds the last result of CanExecuteSelectingFilterCondition.
        /// </summary>
        private bool canExecuteSelectingFilterCondition;

        private RelayCommand addCommand;
        private RelayCommand removeCommand;
        private RelayCommand changeCommand;
        private RelayCommand removeAllCommand;
        private RelayCommand moveDownCommand;
        private RelayCommand moveUpCommand;
        private RelayCommand okCommand;
        private RelayCommand cancelCommand;

        /// <summary>
        /// Parent view model whose FilterSpecificationCollection receives the combined filter text
        /// when OK is pressed.
        /// </summary>
        private FilterSpecificationViewModel filterSpecificationViewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Key 0 maps to AND and key 1 to OR, and both parts matter. UpdateControlsFromFilter picks
        /// an entry by key, while UpdateFilterFromControls compares the text with "OR".
        /// PopulateAllEntity leaves the operator list holding only "=", and no column is selected
        /// yet, so every editor starts hidden.
        /// </summary>
        public FilterViewModel(FilterSpecificationViewModel filterSpecificationViewModel)
        {
            this.filterSpecificationViewModel = filterSpecificationViewModel;
            LogicalOperatorDictionary = new Dictionary<int, string> { { 0, "AND" }, { 1, "OR" } };
            SelectedLogicalOperator = LogicalOperatorDictionary.First();
            this.PopulateAllEntity();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by both Cancel and OK. It is raised only when a handler is attached, and it
        /// passes EventArgs.Empty as the argument.
        /// </summary>
        public event EventHandler<object> RequestClose;

        #endregion

        #region Properties

        /// <summary>
        /// Setting a column first rebuilds the operator list and resets the editor values, then
        /// notifies. Listeners therefore see a column whose operators and editors already match it.
        /// </summary>
        public TableColumnModel SelectedTableColumn
        {
            get
            {
                return this.selectedTableColumn;
            }

            set
            {
                this.selectedTableColumn = value;
                this.HandleSelectedTableColumnChanged();
                this.NotifyPropertyChanged("SelectedTableColumn");
            }
        }

        /// <summary>
        /// Every assignment recomputes which editors are visible, including the assignment
        /// InitFieldOperators makes after it rebuilds the operator list.
        /// </summary>
        public FilterComparisionOperatorModel SelectedFilterComparisionOperator
        {
            get
            {
                return this.selectedFilterComparisionOperator;
            }

            set
            {
                this.selectedFilterComparisionOperator = value;
                InitFieldEditors();
                NotifyPropertyChanged("SelectedFilterComparisionOperator");
            }
        }

        public KeyValuePair<int, string> SelectedLogicalOperator
        {
            get
            {
                return this.selectedLogicalOperator;
            }

            set
            {
                this.selectedLogicalOperator = value;
                this.NotifyPropertyChanged("SelectedLogicalOperator");
            }
        }

        public KeyValuePair<int, string> SelectedFilterOption
        {
            get
            {
                return this.selectedFilterOption;
            }

            set
            {
                this.selectedFilterOption = value;
                this.NotifyPropertyChanged("SelectedFilterOption");
            }
        }

        /// <summary>
        /// Selecting a condition loads it back into the column, operator, logical operator and
        /// value controls. Null leaves the controls unchanged.
        /// </summary>
        public FilterConditionModel SelectedFilter
        {
            get
            {
                return this.selectedFilterCondition;
            }

            set
            {
                this.selectedFilterCondition = value;
                UpdateControlsFromFilter(value);
                NotifyPropertyChanged("SelectedFilter");
            }
        }

        public ObservableCollection<TableColumnModel> TableColumnCollection
        {
            get
            {
                return this.tableColumnCollection;
            }

            set
            {
                this.tableColumnCollection = value;
                this.NotifyPropertyChanged("TableColumnCollection");
            }
        }

        public ObservableCollection<FilterComparisionOperatorModel> FilterComparisionOperatorCollection
        {
            get
            {
                return this.filterComparisionOperatorCollection;
            }

            set
            {
                this.filterComparisionOperatorCollection = value;
                this.NotifyPropertyChanged("FilterComparisionOperatorCollection");
            }
        }

        public ObservableCollection<KeyValuePair<int, string>> FilterOptionCollection
        {
            get
            {
                return this.filterOptionCollection;
            }
         
            set
            {
                this.filterOptionCollection = value;
                this.NotifyPropertyChanged("FilterOptionCollection");
            }
        }
       
        public ObservableCollection<FilterConditionModel> FilterCollection
        {
            get
            {
                return this.filterConditionCollection;
            }
         
            set
            {
                this.filterConditionCollection = value;
                this.NotifyPropertyChanged("FilterCollection");
            }
        }

        public bool IsLogicalNotChecked
        {
            get
            {
                return isLogicalNotChecked;
            }

            set
            {
                this.isLogicalNotChecked = value;
                this.NotifyPropertyChanged("IsLogicalNotChecked");
            }
        }
        
        /// <summary>
        /// The dictionary must keep the keys 0 and 1 and the text "OR". UpdateControlsFromFilter
        /// and UpdateFilterFromControls depend on both.
        /// </summary>
        public Dictionary<int, string> LogicalOperatorDictionary
        {
            get;
            set;
        }

        public string Title
        {
            get
            {
                return WindowTitle;
            }
        }

        public string NumericInputMask
        {
            get
            {
                return numericInputMask;
            }

            set
            {
                this.numericInputMask = value;
                this.NotifyPropertyChanged("NumericInputMask");
            }
        }

        public string NumericInputFormat
        {
            get
            {
                return numericInputFormat;
            }

            set
            {
                this.numericInputFormat = value;
                this.NotifyPropertyChanged("NumericInputFormat");
            }
        }

        public string FirstFilterText
        {
            get
            {
                return this.firstFilterText;
            }

            set
            {
                this.firstFilterText = value;
                this.NotifyPropertyChanged("FirstFilterText");
            }
        }

        public string SecondFilterText
        {
            get
            {
                return this.secondFilterText;
            }

            set
            {
                this.secondFilterText = value;
                this.NotifyPropertyChanged("SecondFilterText");
            }
        }

        public double FirstFilterNumber
        {
            get
            {
                return this.firstFilterNumber;
            }

            set
            {
                this.firstFilterNumber = value;
                this.NotifyPropertyChanged("FirstFilterNumber");
            }
        }

        public double SecondFilterNumber
        {
            get
            {
                return this.secondFilterNumber;
            }

            set
            {
                this.secondFilterNumber = value;
                this.NotifyPropertyChanged("SecondFilterNumber");
            }
        }

        public DateTime? FirstFilterDate
        {
            get
            {
                return this.firstFilterDate;
            }

            set
            {
                this.firstFilterDate = value;
                this.NotifyPropertyChanged("FirstFilterDate");
            }
        }

        public DateTime? SecondFilterDate
        {
            get
            {
                return this.secondFilterDate;
            }

            set
            {
                this.secondFilterDate = value;
                this.NotifyPropertyChanged("SecondFilterDate");
            }
        }

        public bool IsFirstFilterTextVisible
        {
            get
            {
                return this.isFirstFilterTextVisible;
            }

            set
            {
                this.isFirstFilterTextVisible = value;
                this.NotifyPropertyChanged("IsFirstFilterTextVisible");
            }
        }

        public bool IsSecondFilterTextVisible
        {
            get
            {
                return this.isSecondFilterTextVisible;
            }

            set
            {
                this.isSecondFilterTextVisible = value;
                this.NotifyPropertyChanged("IsSecondFilterTextVisible");
            }
        }

        public bool IsFirstFilterDateVisible
        {
            get
            {
                return this.isFirstFilterDateVisible;
            }

            set
            {
                this.isFirstFilterDateVisible = value;
                this.NotifyPropertyChanged("IsFirstFilterDateVisible");
            }
        }

        public bool IsSecondFilterDateVisible
        {
            get
            {
                return this.isSecondFilterDateVisible;
            }

            set
            {
                this.isSecondFilterDateVisible = value;
                this.NotifyPropertyChanged("IsSecondFilterDateVisible");
            }
        }

        public bool IsFirstFilterNumberVisible
        {
            get
            {
                return this.isFirstFilterNumberVisible;
            }

            set
            {
                this.isFirstFilterNumberVisible = value;
                this.NotifyPropertyChanged("IsFirstFilterNumberVisible");
            }
        }

        public bool IsSecondFilterNumberVisible
        {
            get
            {
                return this.isSecondFilterNumberVisible;
            }

            set
            {
                this.isSecondFilterNumberVisible = value;
                this.NotifyPropertyChanged("IsSecondFilterNumberVisible");
            }
        }

        public bool IsFilterOptionVisible
        {
            get
            {
                return this.isFilterOptionVisible;
            }

            set
            {
                this.isFilterOptionVisible = value;
                this.NotifyPropertyChanged("IsFilterOptionVisible");
            }
        }

        /// <summary>
        /// Each command is created on first access and the same instance is returned afterwards.
        /// Add, OK and Cancel have no can-execute predicate.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                {
                    this.addCommand = new RelayCommand(this.ExecuteAddCommand);
                }

                return this.addCommand;
            }
        }

        /// <summary>
        /// Change and the remove and move commands pass CanExecuteSelectingFilterCondition as their
        /// can-execute predicate, so they require a selected condition.
        /// </summary>
        public ICommand ChangeCommand
        {
            get
            {
                if (changeCommand == null)
                {
                    this.changeCommand = new RelayCommand(this.ExecuteChangeCommand, this.CanExecuteSelectingFilterCondition);
                }

                return this.changeCommand;
            }
        }

        public ICommand RemoveCommand
        {
            get
            {
                if (removeCommand == null)
                {
                    this.removeCommand = new RelayCommand(this.ExecuteRemoveCommand, this.CanExecuteSelectingFilterCondition);
                }

                return this.removeCommand;
            }
        }

        /// <summary>
        /// Remove All clears every condition, but it uses the same predicate, so it also needs a
        /// condition to be selected.
        /// </summary>
        public ICommand RemoveAllCommand
        {
            get
            {
                if (removeAllCommand == null)
                {
                    this.removeAllCommand = new RelayCommand(this.ExecuteRemoveAllCommand, this.CanExecuteSelectingFilterCondition);
                }

                return this.removeAllCommand;
            }
        }

        public ICommand MoveUpCommand
        {
            get
            {
                if (moveUpCommand == null)
                {
                    this.moveUpCommand = new RelayCommand(this.ExecuteMoveUpCommand, this.CanExecuteSelectingFilterCondition);
                }

                return this.moveUpCommand;
            }
        }

        public ICommand MoveDownCommand
        {
            get
            {
                if (moveDownCommand == null)
                {
                    this.moveDownCommand = new RelayCommand(this.ExecuteMoveDownCommand, this.CanExecuteSelectingFilterCondition);
                }

                return this.moveDownCommand;
            }
        }


        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    this.cancelCommand = new RelayCommand(this.ExecuteCancelCommand);
                }

                return this.cancelCommand;
            }
        }

        public ICommand OkCommand
        {
            get
            {
                if (okCommand == null)
                {
                    this.okCommand = new RelayCommand(this.ExecuteOkCommand);
                }

                return this.okCommand;
            }
        }

         #endregion

        #region Methods

        /// <summary>
        /// Exceptions thrown while building the column and operator lists are logged and swallowed.
        /// The dialog can therefore open with those lists partly filled.
        /// </summary>
        public override void PopulateAllEntity()
        {
            try
            {
                this.PopulateAllTableColumnModels();
                this.PopulateAllComparisonOperators();
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        /// <summary>
        /// Defines 20 columns with their display text and type, ordered by their Name property. The
        /// option columns carry the table names "Department", "Category" and "SupplierList" that
        /// ConvertTableToFilterOptionCollection recognizes. Alias carries extra arguments but is
        /// typed Text, so it gets text operators and a text editor.
        /// </summary>
        private void PopulateAllTableColumnModels()
        {
            var columns = new List<TableColumnModel>
            {
                new TableColumnModel("ItemLookupCode", "Item Lookup Code", TableColumnType.Code),
                new TableColumnModel("Description", "Description", TableColumnType.Text),
                new TableColumnModel("BinLocation", "Bin Location", TableColumnType.Text),
                new TableColumnModel("DepartmentID", "Department", TableColumnType.Option, "Item", "DepartmentID", 1, "Department", null),
                new TableColumnModel("CategoryID", "Category", TableColumnType.Option, "Item", "CategoryID", 1, "Category", null),
                new TableColumnModel("SupplierID", "Supplier", TableColumnType.Option, "SupplierList", "SupplierID", 1, "SupplierList", null),
                new TableColumnModel("Price", "Price", TableColumnType.Decimal),
                new TableColumnModel("Cost", "Cost", TableColumnType.Decimal),
                new TableColumnModel("LastCost", "Last Cost", TableColumnType.Decimal),
                new TableColumnModel("Quantity", "Quantity", TableColumnType.Decimal),
                new TableColumnModel("QuantityCommitted", "Quantity Committed", TableColumnType.Decimal),
                new TableColumnModel("ExtendedDescription", "Extended Description", TableColumnType.Text),
                new TableColumnModel("SubDescription1", "Sub Description 1", TableColumnType.Text),
                new TableColumnModel("SubDescription2", "Sub Description 2", TableColumnType.Text),
                new TableColumnModel("SubDescription3", "Sub Description 3", TableColumnType.Text),
                new TableColumnModel("LastReceived", "Last Received", TableColumnType.Date),
                new TableColumnModel("LastUpdated", "Last Updated", TableColumnType.Date),
                new TableColumnModel("LastSold", "Last Sold", TableColumnType.Date),
                new TableColumnModel("DateCreated", "Date Created", TableColumnType.Date),
                new TableColumnModel("Alias", "Alias", TableColumnType.Text, "Alias", "Alias", 1, "Alias", null)
            };

            this.TableColumnCollection = new ObservableCollection<TableColumnModel>(columns.OrderBy(x => x.Name));
        }

        /// <summary>
        /// Before any column is chosen, the operator list holds only "=". It is never empty before
        /// a column exists.
        /// </summary>
        private void PopulateAllComparisonOperators()
        {
            this.FilterComparisionOperatorCollection = new ObservableCollection<FilterComparisionOperatorModel>()
            {
                new FilterComparisionOperatorModel(FilterComparisionOperator.Equals, this.GetDsipalyTextOf(FilterComparisionOperator.Equals))
            };
        }

        /// <summary>
        /// Operators are rebuilt first. Selecting the first operator sets the editor visibility for
        /// the new column, and SetFieldEditors(null) then resets the values to their defaults.
        /// </summary>
        private void HandleSelectedTableColumnChanged()
        {
            InitFieldOperators();
            SetFieldEditors(null);
        }

        /// <summary>
        /// "=" is always first. The other operators depend on the column type. Text gets 7
        /// operators, ending with LIKE. Code gets 9, adding BETWEEN and BLANK. Integer, Decimal and
        /// Double get 7, ending with BETWEEN. Date, Time and DateTime get 8, ending with BETWEEN
        /// and BLANK. Option gets "=" and "&lt;&gt;". Any other type, such as Boolean, gets only
        /// "=". For example, the Price column (Decimal) offers =, &lt;&gt;, &gt;, &lt;, &gt;=,
        /// &lt;=, BETWEEN.
        /// </summary>
        private void InitFieldOperators()
        { 
            FilterComparisionOperatorCollection.Clear();
            FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.Equals, GetDsipalyTextOf(FilterComparisionOperator.Equals)));

            switch (SelectedTableColumn.Type)
            {
                case TableColumnType.Text:
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.NotEquals, GetDsipalyTextOf(FilterComparisionOperator.NotEquals)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.GreaterThan, GetDsipalyTextOf(FilterComparisionOperator.GreaterThan)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.LessThan, GetDsipalyTextOf(FilterComparisionOperator.LessThan)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.GreaterThanOrEqualTo, GetDsipalyTextOf(FilterComparisionOperator.GreaterThanOrEqualTo)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.LessThanOrEqualTo, GetDsipalyTextOf(FilterComparisionOperator.LessThanOrEqualTo)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.Like, GetDsipalyTextOf(FilterComparisionOperator.Like)));
                    break;

                case TableColumnType.Code:
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.NotEquals, GetDsipalyTextOf(FilterComparisionOperator.NotEquals)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.GreaterThan, GetDsipalyTextOf(FilterComparisionOperator.GreaterThan)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.LessThan, GetDsipalyTextOf(FilterComparisionOperator.LessThan)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.GreaterThanOrEqualTo, GetDsipalyTextOf(FilterComparisionOperator.GreaterThanOrEqualTo)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.LessThanOrEqualTo, GetDsipalyTextOf(FilterComparisionOperator.LessThanOrEqualTo)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.Like, GetDsipalyTextOf(FilterComparisionOperator.Like)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.Between, GetDsipalyTextOf(FilterComparisionOperator.Between)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.Blank, GetDsipalyTextOf(FilterComparisionOperator.Blank)));
                    break;

                case TableColumnType.Integer:
                case TableColumnType.Decimal:
                case TableColumnType.Double:
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.NotEquals, GetDsipalyTextOf(FilterComparisionOperator.NotEquals)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.GreaterThan, GetDsipalyTextOf(FilterComparisionOperator.GreaterThan)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.LessThan, GetDsipalyTextOf(FilterComparisionOperator.LessThan)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.GreaterThanOrEqualTo, GetDsipalyTextOf(FilterComparisionOperator.GreaterThanOrEqualTo)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.LessThanOrEqualTo, GetDsipalyTextOf(FilterComparisionOperator.LessThanOrEqualTo)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.Between, GetDsipalyTextOf(FilterComparisionOperator.Between)));
                    break;

                case TableColumnType.Option:
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.NotEquals, GetDsipalyTextOf(FilterComparisionOperator.NotEquals)));
                    break;

                case TableColumnType.Date:
                case TableColumnType.Time:
                case TableColumnType.DateTime:
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.NotEquals, GetDsipalyTextOf(FilterComparisionOperator.NotEquals)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.GreaterThan, GetDsipalyTextOf(FilterComparisionOperator.GreaterThan)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.LessThan, GetDsipalyTextOf(FilterComparisionOperator.LessThan)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.GreaterThanOrEqualTo, GetDsipalyTextOf(FilterComparisionOperator.GreaterThanOrEqualTo)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.LessThanOrEqualTo, GetDsipalyTextOf(FilterComparisionOperator.LessThanOrEqualTo)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.Between, GetDsipalyTextOf(FilterComparisionOperator.Between)));
                    FilterComparisionOperatorCollection.Add(new FilterComparisionOperatorModel(FilterComparisionOperator.Blank, GetDsipalyTextOf(FilterComparisionOperator.Blank)));
                    break;
            }

            // Option columns refill the choice list. SubType 0 takes the column's ParamArray.
            // SubType 9 loads nothing, so the list keeps its previous contents. Any other SubType
            // queries the table named in Param. The first choice, if there is one, becomes
            // selected.
            switch (SelectedTableColumn.Type)
            {
                case TableColumnType.Option:
                    if (SelectedTableColumn.SubType == 0)
                    {
                        this.ConvertArrayToFilterOptionCollection(SelectedTableColumn.ParamArray);
                    }
                    else if (SelectedTableColumn.SubType != 9)
                    {
                        this.ConvertTableToFilterOptionCollection(SelectedTableColumn.Param, SelectedTableColumn.SourceColumnType);
                    }

                    SelectedFilterOption = FilterOptionCollection.FirstOrDefault();
                    break;

                case TableColumnType.Text:
                case TableColumnType.Code:
                case TableColumnType.Integer:
                case TableColumnType.Decimal:
                default:
                    // nothing to do
                    break;
            }

            // Selecting the first operator goes through the property setter. That setter runs
            // InitFieldEditors, so the editors change along with the operator list.
            if (FilterComparisionOperatorCollection.Count > 0)
            {
                this.SelectedFilterComparisionOperator = FilterComparisionOperatorCollection[0];
            }         
        }

        /// <summary>
        /// The operator sets how many values the editors need. BETWEEN needs 2, BLANK needs 0, and
        /// every other operator needs 1. For example, Last Sold with BETWEEN shows both date
        /// editors, while Last Sold with BLANK shows none. An option column shows only the choice
        /// editor whatever the operator. Without a column, or with a Boolean column, no editor is
        /// shown.
        /// </summary>
        private void InitFieldEditors()
        {
            this.IsFirstFilterTextVisible = false;
            this.IsSecondFilterTextVisible = false;
            this.IsFirstFilterDateVisible = false;
            this.IsSecondFilterDateVisible = false;
            this.IsFirstFilterNumberVisible = false;
            this.IsSecondFilterNumberVisible = false;
            this.IsFilterOptionVisible = false;

            int count = 1;

            if (SelectedFilterComparisionOperator != null)
            {
                switch (SelectedFilterComparisionOperator.Value)
                {
                    case FilterComparisionOperator.Between:
                        count = 2;
                        break;

                    case FilterComparisionOperator.Blank:
                        count = 0;
                        break;
                }
            }

            if (count > 0 && SelectedTableColumn != null)
            {
                switch (SelectedTableColumn.Type)
                {
                    case TableColumnType.Text:
                    case TableColumnType.Code:
                        this.IsFirstFilterTextVisible = true;
                        if (count == 2)
                        {
                            this.IsSecondFilterTextVisible = true;
                        }
                        break;

                    case TableColumnType.Integer:
                        this.IsFirstFilterNumberVisible = true;
                        // Whole-number columns use the "n0" format and Decimal or Double columns
                        // use "n2". These are .NET standard numeric formats, so 1234.5 displays as
                        // 1,235 and 1,234.50 respectively in a culture that uses commas for
                        // grouping.
                        this.NumericInputMask = "#9";
                        this.NumericInputFormat = "n0";
                        if (count == 2)
                        {
                            this.IsSecondFilterNumberVisible = true;
                        }
                        break;

                    case TableColumnType.Decimal:
                    case TableColumnType.Double:
                        this.IsFirstFilterNumberVisible = true;
                        this.NumericInputMask = "#9.2";
                        this.NumericInputFormat = "n2";
                        if (count == 2)
                        {
                            this.IsSecondFilterNumberVisible = true;
                        }
                        break;

                    case TableColumnType.Date:
                    case TableColumnType.Time:
                    case TableColumnType.DateTime:
                        this.IsFirstFilterDateVisible = true;
                        if (count == 2)
                        {
                            this.IsSecondFilterDateVisible = true;
                        }
                        break;

                    case TableColumnType.Option:
                        this.IsFilterOptionVisible = true;
                        break;
                }
            }
        }

        private void SetFieldEditors(FilterConditionModel filterCondition)
        {
            switch (SelectedTableColumn.Type)
            {
                case TableColumnType.Text:
                case TableColumnType.Code:
                    if (filterCondition == null)
                    {
                        this.FirstFilterText = string.Empty;
                        this.SecondFilterText = string.Empty;
                    }
                    else
                    {
                        this.FirstFilterText = Convert.ToString(filterCondition.FirstValue);
                        this.SecondFilterText = Convert.ToString(filterCondition.SecondValue);
                    }

                    break;

                case TableColumnType.Integer:
                case TableColumnType.Decimal:
                case TableColumnType.Double:
                    if (filterCondition == null)
                    {
                        this.FirstFilterNumber = 0;
                        this.SecondFilterNumber = 0;
                    }
                    else
                    {
                        this.FirstFilterNumber = Convert.ToDouble(filterCondition.FirstValue);
                        this.SecondFilterNumber = Convert.ToDouble(filterCondition.SecondValue);
                    }

                    break;

                case TableColumnType.Date:
                case TableColumnType.Time:
                case TableColumnType.DateTime:
                    if (filterCondition == null)
                    {
                        this.FirstFilterDate = null;
                        this.SecondFilterDate = null;
                    }
                    else
                    {
                        this.FirstFilterDate = Convert.ToDateTime(filterCondition.FirstValue);
                        this.SecondFilterDate = Convert.ToDateTime(filterCondition.SecondValue);
                    }

                    break;

                // The choice is matched by key against the stored FirstValue. If no key matches,
                // FirstOrDefault yields a default pair with key 0 and no text. An empty choice
                // list leaves the selection untouched.
                case TableColumnType.Option:
                    if (this.FilterOptionCollection.Count > 0)
                    {
                        if (filterCondition == null)
                        {
                            SelectedFilterOption = FilterOptionCollection.FirstOrDefault();
                        }
                        else
                        {
                            SelectedFilterOption = FilterOptionCollection.FirstOrDefault(x => x.Key == Convert.ToInt32(filterCondition.FirstValue));
                        }
                    }

                    break;
                case TableColumnType.Boolean:
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps each operator to its display symbol, such as "&lt;&gt;" for NotEquals or "BETWEEN".
        /// An operator not listed gets an empty string.
        /// </summary>
        private string GetDsipalyTextOf(FilterComparisionOperator comparisionOperator)
        {
            switch (comparisionOperator)
            {
                case FilterComparisionOperator.Equals:
                    return "=";
                case FilterComparisionOperator.NotEquals:
                    return "<>";
                case FilterComparisionOperator.LessThan:
                    return "<";
                case FilterComparisionOperator.LessThanOrEqualTo:
                    return "<=";
                case FilterComparisionOperator.GreaterThan:
                    return ">";
                case FilterComparisionOperator.GreaterThanOrEqualTo:
                    return ">=";
                case FilterComparisionOperator.Like:
                    return "LIKE";
                case FilterComparisionOperator.Between:
                    return "BETWEEN";
                case FilterComparisionOperator.Blank:
                    return "BLANK";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Keys are array positions, and empty entries are skipped without renumbering. For
        /// example, ["A", "", "C"] yields (0, "A") and (2, "C"), so a stored key still points at
        /// the same array slot. A null array leaves the list empty.
        /// </summary>
        private void ConvertArrayToFilterOptionCollection(string[] items)
        {
            this.FilterOptionCollection.Clear();

            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].Length > 0)
                    {
                        this.FilterOptionCollection.Add(new KeyValuePair<int, string>(i, items[i]));
                    }
                }
            }
        }

        /// <summary>
        /// The list is cleared before the switch, so an unrecognized table name leaves it empty.
        /// Each recognized name runs a fixed text query through the matching service of the shared
        /// StoreEntityFramework and maps the rows to (Id, display name) pairs. The pairs are added
        /// in alphabetical order of their text.
        /// </summary>
        private void ConvertTableToFilterOptionCollection(string table, Type sourceColumnType)
        {
            this.FilterOptionCollection.Clear();

            var storeEntityFramework = MainFactory.Instance.StoreEntityFramework;
            IEnumerable<KeyValuePair<int, string>> options;
            switch (table)
            {
                case "Department":
                    options = storeEntityFramework.DepartmentService.QueryBy<DepartmentModel>(PhysicalInventoryCommandText.GetAllDepartmentsForGroupSelection, CommandType.Text)
                        .Select(x => new KeyValuePair<int, string>(x.Id, x.Name));
                    break;

                case "Category":
                    options = storeEntityFramework.CategoryService.QueryBy<CategoryModel>(PhysicalInventoryCommandText.GetAllCategoriesForGroupSelection, CommandType.Text)
                        .Select(x => new KeyValuePair<int, string>(x.Id, x.Name));
                    break;

                case "SupplierList":
                    options = storeEntityFramework.SupplierService.QueryBy<SupplierModel>(PhysicalInventoryCommandText.GetAllSuppliersForGroupSelection, CommandType.Text)
                        .Select(x => new KeyValuePair<int, string>(x.Id, x.SupplierName));
                    break;

                default:
                    return;
            }

            foreach (var option in options.OrderBy(x => x.Value))
            {
                this.FilterOptionCollection.Add(option);
            }
        }

        /// <summary>
        /// True only while a condition is selected.
        /// </summary>
        private bool CanExecuteSelectingFilterCondition(object parameter)
        {
            canExecuteSelectingFilterCondition = SelectedFilter != null;
            return canExecuteSelectingFilterCondition;
        }

        private void ExecuteChangeCommand(object parameter)
        {
            // Try the controls on a new condition first, so that a refused change leaves the selected one as it was
            if (!this.UpdateFilterFromControls(new FilterConditionModel(), true) || !this.UpdateFilterFromControls(SelectedFilter, true))
            {
                return;
            }

            // The edited condition was changed in place, and ObservableCollection reports only
            // added, removed or moved items. Assigning a new collection with the same items raises
            // the change notification for FilterCollection instead.
            FilterCollection = new ObservableCollection<FilterConditionModel>(this.filterConditionCollection);
        }

        /// <summary>
        /// The condition's Index is set to the current count before the condition is appended, so
        /// it matches its new position. Selecting the condition afterwards reloads the controls
        /// from it. If a date is missing or there are no choices, UpdateFilterFromControls returns
        /// false and nothing is added.
        /// </summary>
        private void ExecuteAddCommand(object parameter = null)
        {
            if (SelectedTableColumn == null)
            {
                return;
            }

            var newFilter = new FilterConditionModel(SelectedTableColumn);

            if (!this.UpdateFilterFromControls(newFilter))
            {
                return;
            }

            FilterCollection.Add(newFilter);
            SelectedFilter = FilterCollection.LastOrDefault();
        }

        /// <summary>
        /// The neighbour to select is chosen before the removal so its index is still valid. For
        /// three conditions, removing index 2 selects index 1, and removing index 0 selects index
        /// 1, which then moves to index 0. With a single condition the index is -1, so the
        /// selection is left alone and the condition is removed.
        /// </summary>
        private void ExecuteRemoveCommand(object parameter)
        {
            var currentIndex = FilterCollection.IndexOf(selectedFilterCondition);
            var index = currentIndex + 1 >= FilterCollection.Count ? currentIndex - 1 : currentIndex + 1;

            if (index >= 0)
            {
                SelectedFilter = FilterCollection[index];
            }

            FilterCollection.RemoveAt(currentIndex);
        }

        private void ExecuteRemoveAllCommand(object parameter)
        {
            FilterCollection.Clear();
        }

        /// <summary>
        /// Moving the first condition up does nothing. After a move, the same condition is selected
        /// again at its new index, which reloads the controls.
        /// </summary>
        private void ExecuteMoveUpCommand(object parameter)
        {
            var currentIndex = FilterCollection.IndexOf(selectedFilterCondition);
            var index = currentIndex - 1;
            if (index < 0)
            {
                return;
            }

            FilterCollection.Move(currentIndex, index);
            SelectedFilter = FilterCollection[index];
        }

        /// <summary>
        /// Moving the last condition down does nothing. Otherwise the condition swaps places with
        /// its successor and stays selected.
        /// </summary>
        private void ExecuteMoveDownCommand(object parameter)
        {
            var currentIndex = FilterCollection.IndexOf(selectedFilterCondition);
            var index = currentIndex + 1;
            if (index >= FilterCollection.Count)
            {
                return;
            }

            FilterCollection.Move(currentIndex, index);
            SelectedFilter = FilterCollection[index];
        }

        private void ExecuteCancelCommand(object parameter = null)
        {
            if (this.RequestClose != null)
            {
                this.RequestClose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The parent's list is always cleared, so confirming with no conditions leaves it empty.
        /// Otherwise one entry is added: each condition's Name and Filter joined by spaces, in list
        /// order. For two conditions this gives "N1 F1 N2 F2". The dialog then closes through the
        /// same path as Cancel.
        /// </summary>
        private void ExecuteOkCommand(object parameter = null)
        {
            filterSpecificationViewModel.FilterSpecificationCollection.Clear();

            if (FilterCollection.Count > 0)
            {
                var filterText = string.Empty;
                foreach (var filter in FilterCollection)
                {
                    filterText += filter.Name + " " + filter.Filter + " ";
                }

                filterSpecificationViewModel.FilterSpecificationCollection.Add(filterText.Trim());
            }

            ExecuteCancelCommand();
        }

        /// <summary>
        /// Copies the column, AND/OR, NOT and operator, and clears both values so that a value from
        /// an earlier operator does not linger. For example, changing BETWEEN to "=" drops the old
        /// second value. Index is the count for a new condition or its list position when editing,
        /// which gives -1 for a condition not in the list. Because the fields are written before
        /// any early return, a false result can leave the condition partly updated.
        /// </summary>
        private bool UpdateFilterFromControls(FilterConditionModel filterCondition, bool isEditing = false)
        {
            filterCondition.Column = SelectedTableColumn;
            filterCondition.LogicalOr = SelectedLogicalOperator.Value.Equals("OR");
            filterCondition.LogicalNot = IsLogicalNotChecked;
            filterCondition.Operator = SelectedFilterComparisionOperator;
            filterCondition.Index = FilterCollection.Count;
            filterCondition.FirstValue = filterCondition.SecondValue = null;

            if (isEditing)
            {
                filterCondition.Index = FilterCollection.IndexOf(filterCondition);
            }

            // Uses the same value-count rule as InitFieldEditors. With BLANK both values stay
            // null.
            int count = 1;
            switch (filterCondition.Operator.Value)
            {
                case FilterComparisionOperator.Between:
                    count = 2;
                    break;

                case FilterComparisionOperator.Blank:
                    count = 0;
                    break;
            }

            if (count > 0)
            {
                switch (filterCondition.Column.Type)
                {
                    case TableColumnType.Text:
                    case TableColumnType.Code:
                        // Values are taken only from visible editors. Unlike dates, numbers have
                        // no missing state, so an untouched number editor supplies 0.
                        if (IsFirstFilterTextVisible)
                        {
                            filterCondition.FirstValue = FirstFilterText;
                        }

                        if (IsSecondFilterTextVisible)
                        {
                            filterCondition.SecondValue = SecondFilterText;
                        }

                        break;

                    case TableColumnType.Integer:
                    case TableColumnType.Decimal:
                    case TableColumnType.Double:
                        if (IsFirstFilterNumberVisible)
                        {
                            filterCondition.FirstValue = FirstFilterNumber;
                        }

                        if (IsSecondFilterNumberVisible)
                        {
                            filterCondition.SecondValue = SecondFilterNumber;
                        }

                        break;

                    case TableColumnType.Date:
                    case TableColumnType.Time:
                    case TableColumnType.DateTime:
                        if (IsFirstFilterDateVisible)
                        {
                            // A date editor that is shown but empty makes the whole update fail,
                            // so neither Add nor Change applies it.
                            if (!FirstFilterDate.HasValue)
                            {
                                return false;
                            }

                            filterCondition.FirstValue = FirstFilterDate;
                        }

                        if (IsSecondFilterDateVisible)
                        {
                            if (!SecondFilterDate.HasValue)
                            {
                                return false;
                            }

                            filterCondition.SecondValue = SecondFilterDate;
                        }

                        break;

                    case TableColumnType.Option:
                        // An option column with no loaded choices cannot form a condition.
                        // Otherwise the key is stored as FirstValue and the display text as
                        // SecondValue.
                        if (FilterOptionCollection.Count == 0)
                        {
                            return false;
                        }

                        filterCondition.FirstValue = SelectedFilterOption.Key;
                        filterCondition.SecondValue = SelectedFilterOption.Value;

                        if (SelectedTableColumn.Name.Equals("CategoryID") && !string.IsNullOrEmpty(selectedFilterOption.Value) &&
                            selectedFilterOption.Value.Contains("-")) // For making filter string from selected Filter.
                        {
                            // For CategoryID, the text between the first and second hyphen
                            // replaces the stored display text, trimmed of spaces. For example,
                            // "12 - Shoes" becomes "Shoes". Text without a hyphen is kept as it
                            // is.
                            filterCondition.SecondValue = SelectedFilterOption.Value.Split('-')[1].Trim();
                        }

                        break;
                }
            }

            return true;
        }

        private void UpdateControlsFromFilter(FilterConditionModel filterCondition)
        {
            if (filterCondition == null)
            {
                return;
            }

            // The column is restored first because its setter rebuilds the operator list and
            // resets the values. The operator is then looked up by value in the rebuilt list,
            // since that list holds new instances. The logical settings follow, and the values are
            // loaded last so the resets do not overwrite them.
            if (SelectedTableColumn != filterCondition.Column)
            {
                SelectedTableColumn = filterCondition.Column;
            }

            if (SelectedFilterComparisionOperator.Value != filterCondition.Operator.Value)
            {
                SelectedFilterComparisionOperator = FilterComparisionOperatorCollection.FirstOrDefault(x => x.Value == filterCondition.Operator.Value);
            }

            SelectedLogicalOperator = filterCondition.LogicalOr ? LogicalOperatorDictionary.FirstOrDefault(x => x.Key == 1) : LogicalOperatorDictionary.FirstOrDefault(x => x.Key == 0);
            IsLogicalNotChecked = filterCondition.LogicalNot;
            SetFieldEditors(filterCondition);
        }
        #endregion
    }
}
