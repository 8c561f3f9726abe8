/*
 * Filter window bound to a given view model. It closes itself when the view model raises
 * RequestClose and adjusts the width of the first numeric input when that input's visibility
 * changes.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views
{
    using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
    using System.Windows;
    using ViewModels;
    /// <summary>
    /// Interaction logic for FilterView.xaml
    /// </summary>
    public partial class FilterView : Window
    {
        #region Fields
        private FilterViewModel filterViewModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterView"/> class.
        /// </summary>
        public FilterView(FilterViewModel filterViewModel)
        {
            this.filterViewModel = filterViewModel;
            this.filterViewModel.RequestClose += (sender, eventArgs) => { this.Close(); };
            this.DataContext = this.filterViewModel;

            this.InitializeComponent();
        }
        #endregion

        #region Events

        private void RadMaskedNumericInput_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Visible input: width drops to MinWidth. Hidden input: the step below replaces it
            // with a fixed 254.
            this.FirstFilterNumberInput.Width = this.FirstFilterNumberInput.MinWidth;

            if (!(bool)e.NewValue)
            {
                this.FirstFilterNumberInput.Width = 254;
            }
        }
        #endregion
    }
}
