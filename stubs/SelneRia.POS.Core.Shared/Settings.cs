// Stand-in for the POS core library: the settings of the store's programs.
using System;

namespace SelneRia.POS.Core.Shared.Helpers
{
    public static class RHSettings
    {
        public static string ConfigFolderName
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }
    }

    public static class RHSettingsBase
    {
        public static string ConnectionString { get; set; }

        public static string ServerName { get; set; }

        public static string DatabaseName { get; set; }

        public static string OfflineServerName { get; set; }

        public static string OfflineDatabaseName { get; set; }

        public static bool IsOfflineMode { get; set; }

        public static string RegisterNumber { get; set; }
    }
}
