/*
 * Ribbon toolbar menu user control; its code-behind only loads the markup through
 * InitializeComponent and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

using MELDADEX.Store.PhysicalInventoryWpfDemo.Models.PhysicalInventory;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for RibbonToolbarMenuView.xaml
    /// </summary>
    public partial class RibbonToolbarMenuView : UserControl
    {
        public RibbonToolbarMenuView()
        {
            InitializeComponent();
        }
    }
}
