/*
 * Prepares application start-up: it makes the splash view the main window and copies an optional
 * cashier ID and view-only flag from the command line into the shared factory. It then sends any
 * unhandled dispatcher exception to a handler that logs it and shows it in a message box, and the
 * application keeps running.
 */
using System.Windows;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo
{
    using Base;
    using SelneRia.POS.Core.Shared.Service.Logging;
    using SelneRia.POS.Core.Shared.Services;
    using System;
    using System.Windows.Threading;
    using Views;
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        #region Override Method
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Application.Startup" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.StartupEventArgs" /> that contains the event data.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            string[] args = e.Args;
            MainWindow = new SplashScreenView();
            if (args != null && args.Length > 0)
            {
                // The first argument must parse as an integer. The optional second argument must
                // be "True" or "False" in any letter case. Any other text makes Convert throw
                // here, before the handler below is attached.
                MainFactory.Instance.CashierID = Convert.ToInt32(args[0]);
                MainFactory.Instance.ViewOnly = args.Length > 1 && args[1] != null ? Convert.ToBoolean(args[1]) : false;
            }
            DispatcherUnhandledException += App_DispatcherUnhandledException;
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled stops WPF from ending the application after the error
            // is logged and shown.
            e.Handled = true;
            Logger.WriteError(e.Exception.Message);
            Logger.WriteException(e.Exception);
            MessageBox.Show("Error occurs:" + e.Exception.ToString(), UXResources.PhysicalInventoryTitle, MessageBoxButton.OK);
        }

        #endregion
    }
}
