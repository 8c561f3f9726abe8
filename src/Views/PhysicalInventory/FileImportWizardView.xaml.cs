/*
 * Hosts a file import wizard bound to a FileImportWizardViewModel. Cancelling just closes it,
 * while finishing runs the view model's ImportFileCommand and then closes it. Each row of the data
 * file entry grid gets its row index as an automation ID.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;

using Telerik.Windows.Controls;

using MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels.PhysicalInventory;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views.PhysicalInventory
{
    /// <summary>
    /// Interaction logic for FileImportWizardView.xaml
    /// </summary>
    public partial class FileImportWizardView
    {
        #region constructor
        public FileImportWizardView(FileImportWizardViewModel fileImportWizardViewModel)
        {
            this.InitializeComponent();
            // The finish handler casts DataContext back to FileImportWizardViewModel, so it must
            // stay that type.
            this.DataContext = fileImportWizardViewModel;
        }
        #endregion

        #region events
        private void RadWizard_Cancel(object sender, Telerik.Windows.Controls.NavigationButtonsEventArgs e)
        {
            this.Close();
        }

        private void RadWizard_Finish(object sender, Telerik.Windows.Controls.NavigationButtonsEventArgs e)
        {
            ((FileImportWizardViewModel)this.DataContext).ImportFileCommand.Execute(null);
            // Close runs only after Execute returns.
            this.Close();
        }

        private void DataFileEntryDataGrid_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            AutomationProperties.SetAutomationId(e.Row, DataFileEntryDataGrid.Items.IndexOf(e.Row.Item).ToString());
        }
        #endregion
    }
}
