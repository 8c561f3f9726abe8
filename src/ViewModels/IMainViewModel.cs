/*
 * Main view model contract exposing a busy flag, a busy message and a reset method.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.ViewModels
{
    public interface IMainViewModel
    {
        bool IsBusy { get; set; }
        string BusyMessage { get; set; }
        void ResetBusy();
    }
}
