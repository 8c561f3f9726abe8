using System.Windows.Controls;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views
{
    /// <summary>
    /// Interaction logic for FilterSpecificationView.xaml
    /// </summary>
    public partial class FilterSpecificationView : UserControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSpecificationView"/> class.
        /// </summary>
        public FilterSpecificationView()
        {
            // DataContext is not set in code, so it is inherited unless the XAML sets it.
            this.InitializeComponent();
        }
        #endregion
    }
}
