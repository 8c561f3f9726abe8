/*
 * Main window start-up runs inside the constructor. It sizes the window and registers a busy main
 * view model as a shared service. It registers a trace logger if no logger exists yet, then takes
 * a named mutex. If another instance already holds that mutex, it warns and shuts down. Otherwise
 * it loads MEF extensions to fill the imported extension property and starts filling the item and
 * alias cache. Closing the window also closes the application's main window and ends the
 * application.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo
{
    using MELDADEX.APP.Core.Shared.Contracts;
    using SelneRia.POS.Core.Shared;
    using SelneRia.POS.Core.Shared.Helpers;
    using SelneRia.POS.Core.Shared.Service.Logging;
    using SelneRia.POS.Core.Shared.Services;
    using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
    using PhysicalInventoryWpfDemo.Factories;
    using PhysicalInventoryWpfDemo.Models;
    using PhysicalInventoryWpfDemo.Utilities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Markup;
    using ViewModels;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Properties
        /// <summary>
        /// Gets or sets the extension.
        /// </summary>
        /// <value>
        /// The extension.
        /// </value>
        [Import("CentralController", typeof(IRMHCustomExtension))]
        public IRMHCustomExtension MyExtension { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Held in a field so the named mutex stays alive as long as the window does.
        /// </summary>
        Mutex mutex;
        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow" /> class.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            InitializeWindowSize();

            var viewModel = new MainViewModel
            {
                IsBusy = true,
                BusyMessage = "Application is loading.",
            };
            this.DataContext = viewModel;
            // The view model receives the window's Closing event, so it can act before the window
            // goes away.
            this.Closing += viewModel.OnMainWindowClosing;

            ServiceProvider.Instance.RegisterService(typeof(IMainViewModel), viewModel); 
            // An existing logger registration is kept. A new TraceLogger is only created when no
            // logger is registered.
            if (!ServiceProvider.Instance.IsRegistered(typeof(ILogger)))
            {
                ILogger logger = new TraceLogger("MELDADEX.PhysicalInventory.log", Path.Combine(RHSettings.ConfigFolderName, "MELDADEX Store Manager"));
                ServiceProvider.Instance.RegisterService(typeof(ILogger), logger);
            }
            // Runs last in the constructor, after the view model and logger are registered, so
            // extension loading and caching start with those services in place.
            CheckAppRunningAlready();
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;
        }

        #endregion

        #region Private methods
        private void InitializeWindowSize()
        {
            // Two thirds of the primary screen in each direction, for example 1080 by 1920 gives
            // 720 high and 1280 wide.
            Height = SystemParameters.PrimaryScreenHeight * 2 / 3;
            Width = SystemParameters.PrimaryScreenWidth * 2 / 3;
        }
        private void LoadExtensions()
        {
            try
            {
                var currentLocation = Assembly.GetEntryAssembly().Location;
                // Cutting at the last backslash leaves the folder that holds the entry executable.
                var extensionFolder = currentLocation.Substring(0, currentLocation.LastIndexOf('\\'));
                var extensionPath = Path.Combine(extensionFolder, @"Extensions\MELDADEX.Central.PhysicalInventory.Extension");
                // The extension folder next to the executable is tried first, then the same path
                // one folder up. If neither exists, nothing is composed and MyExtension stays
                // unset.
                extensionPath = Directory.Exists(extensionPath) ? extensionPath : Path.GetFullPath(Path.Combine(extensionFolder, @"..\Extensions\MELDADEX.Central.PhysicalInventory.Extension"));
                if (Directory.Exists(extensionPath))
                {
                    var catalog = new AggregateCatalog();
                    var container = new CompositionContainer(catalog);

                    var dllFileNames = GetAssemblyRecursive(extensionPath, "*.dll");

                    foreach (var dllFile in dllFileNames)
                    {
                        var assemblyCatalog = new AssemblyCatalog(dllFile);
                        catalog.Catalogs.Add(assemblyCatalog);
                    }

                    // Fills the "CentralController" import. MEF throws here if no export or more
                    // than one export matches it.
                    container.ComposeParts(this);
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                // The loader messages are shown to the user before the exception is rethrown to
                // the caller.
                ShowReflectionTypeLoadExceptionMessage(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Matched as a case-sensitive substring of the file name, not as a prefix. For example,
        /// both "System.Data.dll" and "AnyRRTool.dll" are skipped.
        /// </summary>
        static List<string> IgnoredAssembly = new List<string>() { "Microsoft", "Telerik", "System", "SelneRia.POS.Resources", "SelneRia.POS.Core", "Newtonsoft.Json", "RR", "PerpetuumSoft" };
        /// <summary>
        /// Shows the reflection type load exception message.
        /// </summary>
        /// <param name="ex">The ex.</param>
        private void ShowReflectionTypeLoadExceptionMessage(System.Reflection.ReflectionTypeLoadException ex)
        {
            var exceptionMessage = new StringBuilder();

            // One block per loader exception: its message, then its fusion log when it is a
            // FileNotFoundException with a non-empty log, then a blank line.
            foreach (var exSub in ex.LoaderExceptions)
            {
                exceptionMessage.AppendLine(exSub.Message);
                var exFileNotFound = exSub as System.IO.FileNotFoundException;
                if (exFileNotFound != null)
                {
                    if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                    {
                        exceptionMessage.AppendLine("Fusion Log:");
                        exceptionMessage.AppendLine(exFileNotFound.FusionLog);
                    }
                }
                exceptionMessage.AppendLine();
            }

            string errorMessage = exceptionMessage.ToString();
            MessageBox.Show("Error occurs:" + errorMessage, UXResources.PhysicalInventoryTitle, System.Windows.MessageBoxButton.OK);
        }

        private void CacheData()
        {
            DataCachedManager.RegisterFactory<AliasDisplayModel>(AliasFactory.Instance);
            DataCachedManager.RegisterFactory<ItemDisplayModel>(ItemFactory.Instance);
            // The cache is only filled after both factories are registered, so it can build both
            // display model types.
            DataCachedManager.InitializeCacheDataAsync();
        }

        /// <summary>
        /// Depth-first walk: a folder's own matching files come before the files from its
        /// subfolders, and the same order holds at each level.
        /// </summary>
        private IEnumerable<string> GetAssemblyRecursive(string path, string searchPattern)
        {
            var finalLst = new List<string>();
            var allfiles = Directory.GetFiles(path, searchPattern);

            foreach (var file in allfiles)
            {
                // A file is left out if its name contains any entry of IgnoredAssembly.
                if (!IgnoredAssembly.Any(o => Path.GetFileName(file).Contains(o)))
                {
                    finalLst.Add(file);
                }
            }

            foreach (var directory in Directory.GetDirectories(path))
            {
                finalLst.AddRange(GetAssemblyRecursive(directory, searchPattern));
            }
            return finalLst;
        }

        private void CheckAppRunningAlready()
        {
            bool mutexCreated = false;
            var mutexName = string.Format("MELDADEXPhysicalInventory//{0}//{1}", RHSettingsBase.DatabaseName, RHSettingsBase.RegisterNumber);
            // The mutex is requested as initially owned. Its name combines the database name and
            // register number, so only one instance runs per database and register pair.
            mutex = new Mutex(true, mutexName, out mutexCreated);
            GC.KeepAlive(mutex);
            if (!mutexCreated)
            {
                MessageBox.Show(UXResources.InstanceRunningMessage, UXResources.PhysicalInventoryTitle,
                    MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                // Shutdown is requested and the constructor returns early. Extensions and cache
                // are not loaded for the second instance.
                Application.Current.Shutdown();
                return;
            }
            LoadExtensions();
            CacheData();
        }
        #endregion

        private void Window_Closed(object sender, EventArgs e)
        {
            // This closes the window the application holds as MainWindow, which may be a different
            // window from this one, and then ends the application.
            Application.Current.MainWindow.Close();
            Application.Current.Shutdown();
        }
    }
}
