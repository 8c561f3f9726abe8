/*
 * Wires each row of a Telerik grid of inventories so that a double-click runs the DataContext's
 * EditCommand with the row's data item. The binding is added when a row loads and cleared when it
 * unloads, and rows and cells get automation ids.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views
{
    /// <summary>
    /// Interaction logic for PhysicalInventoryListView.xaml
    /// </summary>
    public partial class PhysicalInventoryListView : UserControl
    {
        public PhysicalInventoryListView()
        {
            InitializeComponent();
        }

        private void PhysicalInventoryDataGrid_RowLoaded(object sender, Telerik.Windows.Controls.GridView.RowLoadedEventArgs e)
        {
            var bindings = EventToCommandBehavior.GetEventBindings(e.Row);

            var binding = new EventBinding();

            binding.EventName = "MouseDoubleClick";
            binding.CommandParameter = e.DataElement;
            // The command is bound by name to the DataContext as it is when the row loads.
            BindingOperations.SetBinding(binding, EventBinding.CommandProperty, new Binding("EditCommand") { Source = this.DataContext });

            bindings.Add(binding);

            AutomationProperties.SetAutomationId(e.Row, this.PhysicalInventoryDataGrid.Items.IndexOf(e.Row.Item).ToString());
        }

        private void PhysicalInventoryDataGrid_RowUnloaded(object sender, RowUnloadedEventArgs e)
        {
            var bindings = EventToCommandBehavior.GetEventBindings(e.Row);
            // Removing every binding from the end back lets a row that loads again get exactly one
            // double-click binding instead of stacking them.
            for (var i = bindings.Count - 1; i >= 0; i--)
            {
                bindings.RemoveAt(i);
            }
        }

        private void PhysicalInventoryDataGrid_CellLoaded(object sender, Telerik.Windows.Controls.GridView.CellEventArgs e)
        {
            // The cell's automation id is its TabIndex, so cells sharing a TabIndex share an id.
            AutomationProperties.SetAutomationId(e.Cell, e.Cell.TabIndex.ToString());
        }
    }
}
