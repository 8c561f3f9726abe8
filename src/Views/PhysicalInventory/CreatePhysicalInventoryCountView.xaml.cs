/*
 * Window for creating a physical inventory count, bound to a given view model. It closes itself
 * when the view model raises RequestClose. Its radio buttons are used for the inactive-item
 * filter. The window records the last chosen option, so clicking that same option again clears it.
 * Clearing unchecks the button and sends the view model a "None" filter with empty text.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views
{
    using DataAccess.Enums;
    using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using ViewModels;
    /// <summary>
    /// Interaction logic for CreatePhysicalInventoryCountView.xaml
    /// </summary>
    public partial class CreatePhysicalInventoryCountView : Window
    {
        #region Fields
        private CreatePhysicalInventoryCountViewModel createPhysicalInventoryCountViewModel;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CreatePhysicalInventoryCountView"/> class.
        /// </summary>
        /// <param name="createPhysicalInventoryCountViewModel">The create physical inventory count view model.</param>
        public CreatePhysicalInventoryCountView(CreatePhysicalInventoryCountViewModel createPhysicalInventoryCountViewModel)
        {
            this.createPhysicalInventoryCountViewModel = createPhysicalInventoryCountViewModel;
            this.createPhysicalInventoryCountViewModel.RequestClose += (sender, eventArgs) => { this.Close(); };
            // The DataContext is set before InitializeComponent, so bindings declared in XAML find
            // the view model as soon as they are created.
            this.DataContext = this.createPhysicalInventoryCountViewModel;
            this.InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Tracked only in this window and starts at None. It is not read back from the view model.
        /// </summary>
        InactiveItemFilterOption selectedKey = InactiveItemFilterOption.None;
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            // Each radio button's DataContext must be a filter key and label pair, or this cast
            // throws.
            var selectedKeyValue = (KeyValuePair<InactiveItemFilterOption, string>)radioButton.DataContext;
            // Example: clicking A sets A; clicking A again unchecks it and resets to None;
            // clicking B then selects B.
            if (selectedKey == selectedKeyValue.Key)
            {
                radioButton.IsChecked = false;
                selectedKey = InactiveItemFilterOption.None;
                this.createPhysicalInventoryCountViewModel.SelectedInactiveItemFilter = new KeyValuePair<InactiveItemFilterOption, string>(InactiveItemFilterOption.None, "");
            }
            else
            {
                selectedKey = selectedKeyValue.Key;
                this.createPhysicalInventoryCountViewModel.SelectedInactiveItemFilter = selectedKeyValue;
            }
        }
    }
}
