/*
 * Process-wide entry point to store data. On first use it resolves a connection string from
 * settings, then builds one MELDADEXStoreEntityFramework instance with it, and the search helpers
 * query through that instance's services. StoreEntityFramework reads ConnectionString, so the
 * first data call triggers configuration loading as well.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using SelneRia.POS.Core.Shared.BaseClasses;
using SelneRia.POS.Core.Shared.Helpers;
using SelneRia.POS.Core.Shared.Service.Logging;
using MELDADEX.PhysicalInventory.Core.Shared;
using MELDADEX.Store.Core.EntityFramework;
using MELDADEX.Store.Core.EntityFramework.Enums;
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Constants;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Base
{
    public class MainFactory
    {
        /// <summary>
        /// Only an ID column is returned, so the mapped PhysicalInventoryModel has just its ID
        /// filled.
        /// </summary>
        private const string PhysicalInventoryMaxCodeCommandText =
                    "SELECT MAX(ID) AS ID FROM PhysicalInventory";

        #region Variable Declaration

        private static MainFactory instance;

        private string connectionString;

        private MELDADEXStoreEntityFramework storeEntityFramework;

        #endregion

        #region Constructor

        /// <summary>
        /// Created on first access without locking and then reused for the life of the process.
        /// </summary>
        public static MainFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainFactory();
                }
                return instance;
            }
        }

        #endregion

        #region Properties

        public MELDADEXStoreEntityFramework StoreEntityFramework
        {
            get
            {
                if (storeEntityFramework == null)
                {
                    // An empty or whitespace connection string falls back to the parameterless
                    // constructor.
                    storeEntityFramework = !string.IsNullOrWhiteSpace(ConnectionString) ?
                                           new MELDADEXStoreEntityFramework(ConnectionString) : new MELDADEXStoreEntityFramework();
                }
                return storeEntityFramework;
            }
            private set { storeEntityFramework = value; }
        }

        public string ConnectionString
        {
            get
            {
                // Only null triggers loading, so an empty string read from settings is kept and
                // never reloaded. PISettings.LoadConfig runs before
                // RHSettingsBase.ConnectionString is read.
                if (connectionString == null)
                {
                    PISettings.LoadConfig("");
                    connectionString = RHSettingsBase.ConnectionString;
                }
                return connectionString;
            }
            private set { connectionString = value; }
        }

        public int CashierID { get; set; }
        
        public bool ViewOnly { get; set; }

        #endregion

        #region Public Mehtods

        public IList<PhysicalInventoryModel> SearchPhysicalInventory(string searchCriteria)
        {
            // Null becomes empty, so the pattern passed is just "%"; "AB" becomes "AB%". Results
            // are ordered by Code.
            if (string.IsNullOrEmpty(searchCriteria))
            {
                searchCriteria = "";
            }

            return StoreEntityFramework.PhysicalInventoryService.GetMulti(
                string.Format("{0}%", searchCriteria)).OrderBy(x => x.Code).ToList();
        }

        public PhysicalInventoryModel GetMaxIdPhysicalInventory()
        {
            return StoreEntityFramework.PhysicalInventoryService.QueryBy<PhysicalInventoryModel>(
                                        PhysicalInventoryMaxCodeCommandText, CommandType.Text).FirstOrDefault();
        }

        public IList<ItemModel> SearchItem(string searchCriteria)
        {
            if (string.IsNullOrEmpty(searchCriteria))
            {
                searchCriteria = "";
            }

            // The same text is bound to both parameters for exact matching. Because the query
            // left-joins Alias, an item can come back once per alias row.
            return Instance.StoreEntityFramework.ItemService.QueryBy<ItemModel>(
                                PhysicalInventoryCommandText.GetItemByLookupCodeOrAlias,
                                new { @ItemLookupCode = searchCriteria, @Alias = searchCriteria }
                                ).OrderBy(x => x.ItemLookupCode).ToList();
        }

        public ConfigurationModel GetMELDADEXStoreConfiguration()
        {
            // Returns the first configuration row, or a default-constructed model when the table
            // has none, so callers never get null.
            var configuration = StoreEntityFramework.ConfigurationService.GetAll().FirstOrDefault();

            return configuration ?? new ConfigurationModel();
        }

        #endregion
    }
}
