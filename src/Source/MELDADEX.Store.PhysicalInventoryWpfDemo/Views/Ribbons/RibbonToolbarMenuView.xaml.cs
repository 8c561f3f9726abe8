using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

using MELDADEX.App.Core.Shared.Helpers;
using MELDADEX.Store.Core.EntityFramework.Data;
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
