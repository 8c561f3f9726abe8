using System.Windows;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views
{
    /// <summary>
    /// Interaction logic for SplashScreenView.xaml: the window that App.OnStartup makes first.
    /// </summary>
    public partial class SplashScreenView : Window
    {
        public SplashScreenView()
        {
            // Builds the window from SplashScreenView.xaml; named elements are null before this
            // call.
            InitializeComponent();
        }
    }
}
