/*
 * Hosts an item list bound to an ItemDisplayViewModel. It closes itself when that view model
 * raises RequestClose, and gives each loaded grid row and cell an automation ID so automation
 * clients can find them.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;

using Telerik.Windows.Controls.GridView;

using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.Item;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views.Item
{
	/// <summary>
	/// Interaction logic for ItemListView.xaml
	/// </summary>
	public partial class ItemListView 
	{
		#region constructor
		public ItemListView(ItemDisplayViewModel itemDisplayViewModel)
		{
			this.itemDisplayViewModel = itemDisplayViewModel;

			this.itemDisplayViewModel.RequestClose += (sender, eventArgs) =>
			{
				this.Close();
			};

			// Set before InitializeComponent, so markup bindings find the view model from the
			// start.
			this.DataContext = this.itemDisplayViewModel;
			this.InitializeComponent();
		}
		#endregion

		#region events
		private void ItemGridView_RowLoaded(object sender, RowLoadedEventArgs e)
		{
			// The row ID is the item's position in the grid's items: for example, the third item
			// gets "2".
			AutomationProperties.SetAutomationId(e.Row, ItemGridView.Items.IndexOf(e.Row.Item).ToString());
		}

		private void ItemGridView_CellLoaded(object sender, CellEventArgs e)
		{
			AutomationProperties.SetAutomationId(e.Cell, e.Cell.TabIndex.ToString());
		}
		#endregion

		#region variables
		private ItemDisplayViewModel itemDisplayViewModel;
		#endregion
	}
}
