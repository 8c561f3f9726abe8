/*
 * Backs the choice of which items a physical inventory covers: a list of five options picks all
 * items, or only the items in checked departments, categories or suppliers. Assigning SelectedItem
 * sets four visibility flags. For a department, category or supplier option, it fills that
 * option's checkbox list from a text query the first time the list is needed. Every change of
 * option then unchecks all entries in all three lists, and the None and All commands clear or
 * check them together. The three lists are created empty on first read, so their properties never
 * return null.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels
{
    using MELDADEX.Store.Core.EntityFramework.Extensions;
    using MELDADEX.Store.Core.EntityFramework.Models;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Input;
    using SelneRia.POS.Core.Shared.Commands;
    using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
    using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;
    using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Constants;
    using Models;

    public class GroupSelectionViewModel : Base.BaseViewModel<KeyValuePair<GroupSelectionOption, string>>
    {
        #region Declarations

        private const string GroupSelectionTitle = "Group Selection";
        /// <summary>
        /// Backing fields stay null until the matching property is first read, and the getters
        /// replace null with an empty collection.
        /// </summary>
        private ObservableCollection<DepartmentExtendedModel> departmentExtendedModelCollection;
        private ObservableCollection<CategoryExtendedModel> categoryExtendedModelCollection;
        private ObservableCollection<SupplierExtendedModel> supplierExtendedModelCollection;

        /// <summary>
        /// Starts true to match the All Items option that the constructor selects.
        /// </summary>
        private bool isAllItemsOptionSelected = true;
        private bool isSelectedDepartmentsItemOptionSelected;
        private bool isSelectedCategoryItemOptionSelected;
        private bool isSelectedSupplierItemOptionSelected;

        /// <summary>
        /// Both commands are created on first access of their properties and reused afterwards.
        /// </summary>
        private RelayCommand noneCommand;
        private RelayCommand allCommand;

        #endregion

        #region Constructors and Destructor

        public GroupSelectionViewModel()
            : base()
        {
            // Runs the selection handler once for All Items before the option list exists. The
            // three checkbox lists are still empty at that point, so unchecking them changes
            // nothing.
            PopulateAllGroupSelectionOption();
        }

        #endregion

        #region Properties

        public string Title => GroupSelectionTitle;

        /// <summary>
        /// Hidden with new so that every assignment through this type runs
        /// HandleGroupSelectionChanged. An assignment made through a base-typed reference sets the
        /// value without running it. The handler also runs when the same option is assigned again,
        /// which unchecks all lists once more.
        /// </summary>
        public new KeyValuePair<GroupSelectionOption, string> SelectedItem
        {
            get => base.SelectedItem;
            set
            {
                base.SelectedItem = value;
                HandleGroupSelectionChanged();
            }
        }

        /// <summary>
        /// Reading never yields null: a null field, including one left by assigning null, is
        /// replaced by a new empty collection. Assigning a new collection raises a change notice so
        /// bound views switch to it.
        /// </summary>
        public ObservableCollection<DepartmentExtendedModel> DepartmentExtendedModelCollection
        {
            get
            {
                if (departmentExtendedModelCollection == null)
                {
                    departmentExtendedModelCollection = new ObservableCollection<DepartmentExtendedModel>();
                }
                return departmentExtendedModelCollection;
            }
            set
            {
                departmentExtendedModelCollection = value;
                NotifyPropertyChanged("DepartmentExtendedModelCollection");
            }
        }

        public ObservableCollection<CategoryExtendedModel> CategoryExtendedModelCollection
        {
            get
            {
                if (categoryExtendedModelCollection == null)
                {
                    categoryExtendedModelCollection = new ObservableCollection<CategoryExtendedModel>();
                }
                return categoryExtendedModelCollection;
            }
            set
            {
                categoryExtendedModelCollection = value;
                NotifyPropertyChanged("CategoryExtendedModelCollection");
            }
        }

        public ObservableCollection<SupplierExtendedModel> SupplierExtendedModelCollection
        {
            get
            {
                if (supplierExtendedModelCollection == null)
                {
                    supplierExtendedModelCollection = new ObservableCollection<SupplierExtendedModel>();
                }
                return supplierExtendedModelCollection;
            }
            set
            {
                supplierExtendedModelCollection = value;
                NotifyPropertyChanged("SupplierExtendedModelCollection");
            }
        }

        /// <summary>
        /// The four flags are set together by HandleGroupSelectionChanged from mutually exclusive
        /// key tests, so at most one is true at a time.
        /// </summary>
        public bool IsAllItemsOptionSelected
        {
            get => isAllItemsOptionSelected;
            set
            {
                isAllItemsOptionSelected = value;
                NotifyPropertyChanged("IsAllItemsOptionSelected");
            }
        }

        public bool IsSelectedDepartmentsItemOptionSelected
        {
            get => isSelectedDepartmentsItemOptionSelected;
            set
            {
                isSelectedDepartmentsItemOptionSelected = value;
                NotifyPropertyChanged("IsSelectedDepartmentsItemOptionSelected");
            }
        }

        public bool IsSelectedCategoryItemOptionSelected
        {
            get => isSelectedCategoryItemOptionSelected;
            set
            {
                isSelectedCategoryItemOptionSelected = value;
                NotifyPropertyChanged("IsSelectedCategoryItemOptionSelected");
            }
        }

        public bool IsSelectedSupplierItemOptionSelected
        {
            get => isSelectedSupplierItemOptionSelected;
            set
            {
                isSelectedSupplierItemOptionSelected = value;
                NotifyPropertyChanged("IsSelectedSupplierItemOptionSelected");
            }
        }

        /// <summary>
        /// The view's parameter is ignored, and the command unchecks every entry in all three
        /// lists.
        /// </summary>
        public ICommand NoneCommand => noneCommand ?? (noneCommand = new RelayCommand(OnNone));

        private void OnNone(object parameter)
        {
            ExecuteNoneCommand();
        }

        public ICommand AllCommand => allCommand ?? (allCommand = new RelayCommand(OnAll));

        private void OnAll(object parameter)
        {
            ExecuteAllCommand();
        }
        #endregion

        #region Methods

        private void PopulateAllGroupSelectionOption()
        {
            // Assigned before EntityList is filled. The pair is a separate KeyValuePair, but it is
            // equal by value to the first entry because the struct compares key and text.
            SelectedItem = new KeyValuePair<GroupSelectionOption, string>(GroupSelectionOption.All_Items, "All Items");

            // Entries appear in this order. The primary supplier option has no list of its own and
            // uses the supplier list.
            EntityList = new ObservableCollection<KeyValuePair<GroupSelectionOption, string>>
            {
                new KeyValuePair<GroupSelectionOption, string>(GroupSelectionOption.All_Items, "All Items"),
                new KeyValuePair<GroupSelectionOption, string>(GroupSelectionOption.Selected_Departments_Item, "Only items in selected department"),
                new KeyValuePair<GroupSelectionOption, string>(GroupSelectionOption.Selected_Category_Item, "Only items in selected categories"),
                new KeyValuePair<GroupSelectionOption, string>(GroupSelectionOption.Selected_Supplier_Item, "Only items from selected suppliers"),
                new KeyValuePair<GroupSelectionOption, string>(GroupSelectionOption.Selected_Primary_Supplier_Item, "Only items from selected primary suppliers")
            };
        }

        private void HandleGroupSelectionChanged()
        {
            // Each flag compares the new key with one option. Both supplier options map to the one
            // supplier flag, so the supplier list serves both.
            IsAllItemsOptionSelected = SelectedItem.Key == GroupSelectionOption.All_Items;
            IsSelectedDepartmentsItemOptionSelected = SelectedItem.Key == GroupSelectionOption.Selected_Departments_Item;
            IsSelectedCategoryItemOptionSelected = SelectedItem.Key == GroupSelectionOption.Selected_Category_Item;
            IsSelectedSupplierItemOptionSelected = SelectedItem.Key == GroupSelectionOption.Selected_Primary_Supplier_Item || SelectedItem.Key == GroupSelectionOption.Selected_Supplier_Item;


            // All Items needs no list, so it only clears the checks left by an earlier option.
            if (SelectedItem.Key == GroupSelectionOption.All_Items)
            {
                ExecuteNoneCommand();
                return;
            }

            if (SelectedItem.Key == GroupSelectionOption.Selected_Departments_Item)
            {
                // The query runs only while the list is empty, so its results are loaded once and
                // kept. A query that returns no rows is repeated on each later selection of this
                // option. Rows are wrapped, sorted by department name and placed in a new
                // collection, and the setter raises the change notice.
                if (DepartmentExtendedModelCollection.Count == 0)
                {
                    DepartmentExtendedModelCollection = new ObservableCollection<DepartmentExtendedModel>(MainFactory.Instance.StoreEntityFramework.DepartmentService
                        .QueryBy<DepartmentModel>(PhysicalInventoryCommandText.GetAllDepartmentsForGroupSelection, CommandType.Text)
                        .ToList()
                        .ConvertAll(x => new DepartmentExtendedModel(x))
                        .OrderBy(d => d.DepartmentModel.Name));
                }
                // Checks are cleared in all three lists, not only this one, so switching options
                // drops every earlier choice.
                ExecuteNoneCommand();
                return;
            }

            if (SelectedItem.Key == GroupSelectionOption.Selected_Category_Item)
            {
                // Uses the same load-once rule as departments, sorted by category name.
                if (CategoryExtendedModelCollection.Count == 0)
                {
                    CategoryExtendedModelCollection = new ObservableCollection<CategoryExtendedModel>(MainFactory.Instance.StoreEntityFramework.CategoryService
                            .QueryBy<CategoryModel>(PhysicalInventoryCommandText.GetAllCategoriesForGroupSelection, CommandType.Text)
                            .ToList()
                            .ConvertAll(x => new CategoryExtendedModel(x)).OrderBy(c => c.CategoryModel.Name));
                }
                ExecuteNoneCommand();
                return;
            }

            // Reached for both supplier options and for any key not tested above. The list is
            // loaded once and sorted by supplier name.
            if (SupplierExtendedModelCollection.Count == 0)
            {
                SupplierExtendedModelCollection = new ObservableCollection<SupplierExtendedModel>(MainFactory.Instance.StoreEntityFramework.SupplierService
                        .QueryBy<SupplierModel>(PhysicalInventoryCommandText.GetAllSuppliersForGroupSelection, CommandType.Text)
                        .ToList()
                        .ConvertAll(x => new SupplierExtendedModel(x)).OrderBy(s => s.SupplierModel.SupplierName));
            }
            ExecuteNoneCommand();
        }

        /// <summary>
        /// Walks all three lists whether or not their option is selected. Lists that were never
        /// loaded are empty and stay unchanged.
        /// </summary>
        private void ExecuteNoneCommand()
        {
            DepartmentExtendedModelCollection.Each(x => { x.IsChecked = false; });
            CategoryExtendedModelCollection.Each(x => { x.IsChecked = false; });
            SupplierExtendedModelCollection.Each(x => { x.IsChecked = false; });
        }

        /// <summary>
        /// Checks every entry in all three lists, including lists that belong to options other than
        /// the selected one.
        /// </summary>
        private void ExecuteAllCommand()
        {
            DepartmentExtendedModelCollection.Each(x => { x.IsChecked = true; });
            CategoryExtendedModelCollection.Each(x => { x.IsChecked = true; });
            SupplierExtendedModelCollection.Each(x => { x.IsChecked = true; });
        }

        #endregion
    }
}
