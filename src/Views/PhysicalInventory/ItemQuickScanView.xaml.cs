/*
 * Hosts a quick-scan view bound to an ItemQuickScanViewModel. It closes itself on the view model's
 * RequestClose and lets only digits be typed into the quantity box.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Automation;

using System.Text.RegularExpressions;

using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.PhysicalInventory;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views.PhysicalInventory
{
	/// <summary>
	/// Interaction logic for ItemQuickScanView.xaml
	/// </summary>
	public partial class ItemQuickScanView 
	{
		#region constructor
		public ItemQuickScanView(ItemQuickScanViewModel itemQuickScanViewModel)
		{
			this.itemQuickScanViewModel = itemQuickScanViewModel;

			this.itemQuickScanViewModel.RequestClose += (sender, eventArgs) =>
			{
				this.Close();
			};

			this.DataContext = this.itemQuickScanViewModel;
			this.InitializeComponent();
		}
		#endregion

		#region events
		private void QuantityTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Marking the input handled drops it, so typed text containing any non-digit, such as
			// "5a" or "-", is rejected; pasted text is not checked by this handler.
			e.Handled = (new Regex("[^0-9]+")).IsMatch(e.Text);
		}
		#endregion

		#region variables
		readonly ItemQuickScanViewModel itemQuickScanViewModel;
		#endregion
	}
}
