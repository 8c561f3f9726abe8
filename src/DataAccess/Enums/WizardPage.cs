/*
 * Names the four wizard pages, declared from welcome through to the results preview.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums
{
    public enum WizardPage
    {
        WelcomeWizardPage,
        ImportFileWizardPage,
        ImportOptionWizardPage,
        PreviewResultWizardPage
    }
}
