/*
 * Hosts a count-date view bound to a CountDateViewModel and closes itself whenever that view model
 * raises RequestClose. The data context is set before InitializeComponent, so bindings see it at
 * load.
 */
using System.Windows;

using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.PhysicalInventory;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views.PhysicalInventory
{
	/// <summary>
	/// Interaction logic for CountDateView.xaml
	/// </summary>
	public partial class CountDateView 
	{
		#region constructor
		public CountDateView(CountDateViewModel countDateViewModel)
		{
			this.countDateViewModel = countDateViewModel;

			this.countDateViewModel.RequestClose += (sender, eventArgs) =>
			{
				this.Close();
			};

			this.DataContext = this.countDateViewModel;
			this.InitializeComponent();
		}
		#endregion

		#region variables
		private CountDateViewModel countDateViewModel;
		#endregion
	}
}
