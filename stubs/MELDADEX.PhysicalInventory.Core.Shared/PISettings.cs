// Stand-in for the physical inventory core (MELDADEX.PhysicalInventory.Core.Shared): reads the program's settings.
using System;
using System.Configuration;
using SelneRia.POS.Core.Shared.Helpers;

namespace MELDADEX.PhysicalInventory.Core.Shared
{
    public static class PISettings
    {
        /// <summary>
        /// Reads the settings of the program's own App.config into RHSettingsBase (the path is not used).
        /// </summary>
        public static void LoadConfig(string path)
        {
            var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            var settings = configuration.AppSettings.Settings;

            RHSettingsBase.ConnectionString = configuration.ConnectionStrings.ConnectionStrings["StoreDatabase"]?.ConnectionString;
            RHSettingsBase.ServerName = settings["ServerName"]?.Value;
            RHSettingsBase.DatabaseName = settings["DatabaseName"]?.Value;
            RHSettingsBase.OfflineServerName = settings["OfflineServerName"]?.Value;
            RHSettingsBase.OfflineDatabaseName = settings["OfflineDatabaseName"]?.Value;
            RHSettingsBase.IsOfflineMode = settings["IsOfflineMode"]?.Value == "true";
            RHSettingsBase.RegisterNumber = settings["RegisterNumber"]?.Value;
        }
    }
}
