using System.Linq;
using Dapper;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Base;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Factories;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Utilities;
using Microsoft.Data.Sqlite;
using Xunit;

// The test classes share the store database that tests/App.config names, and the program's static caches.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Tests
{
    /// <summary>
    /// The rows that a test puts into the store database, and the caches loaded from them as the program loads them.
    /// </summary>
    internal static class StoreData
    {
        /// <summary>
        /// Rows that refer to others are deleted before the rows they refer to, such as entries
        /// before their count and aliases before their item.
        /// </summary>
        private static readonly string[] Tables =
        {
            "PhysicalInventoryEntry", "PhysicalInventory", "Alias", "Item", "SupplierList", "Supplier", "Category", "Department"
        };

        /// <summary>
        /// Empties the tables; the database file is made by the data layer on first use.
        /// </summary>
        public static void Clear()
        {
            // The value is discarded; the read only makes the data layer create the database
            // before the DELETEs.
            _ = MainFactory.Instance.StoreEntityFramework;
            foreach (var table in Tables)
            {
                Execute("DELETE FROM " + table);
            }
        }

        /// <summary>
        /// Inserts a row with the columns and values of the object and returns its ID.
        /// </summary>
        public static int Insert(string table, object row)
        {
            // Property names become both the column names and the @ parameters Dapper binds. new {
            // Name = "Bakery" } gives "INSERT INTO Department (Name) VALUES (@Name); SELECT
            // last_insert_rowid();".
            var columns = row.GetType().GetProperties().Select(x => x.Name).ToList();
            return Execute(string.Format("INSERT INTO {0} ({1}) VALUES ({2}); SELECT last_insert_rowid();",
                table, string.Join(", ", columns), string.Join(", ", columns.Select(x => "@" + x))), row);
        }

        public static int Execute(string sql, object parameters = null)
        {
            // last_insert_rowid is per connection, so the INSERT and the SELECT must run together
            // in one call.
            using (var connection = new SqliteConnection(MainFactory.Instance.ConnectionString))
            {
                // Statements that return no row, such as DELETE or ALTER, give 0.
                return connection.ExecuteScalar<int>(sql, parameters);
            }
        }

        /// <summary>
        /// Registers the factories and loads the caches as MainWindow.CacheData does.
        /// </summary>
        public static void Cache()
        {
            DataCachedManager.RegisterFactory<AliasDisplayModel>(AliasFactory.Instance);
            DataCachedManager.RegisterFactory<ItemDisplayModel>(ItemFactory.Instance);
            foreach (ICacheableFactory factory in new ICacheableFactory[] { AliasFactory.Instance, ItemFactory.Instance })
            {
                // The loaded flags are reset so the wait below needs this load, not one left from
                // an earlier test.
                factory.ClearCache();
                factory.IsLoadedAllCacheData = false;
            }

            DataCachedManager.InitializeCacheDataAsync();
            // The caches load in the background. This polls for up to 10 seconds and fails the
            // test if either flag stays unset.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => AliasFactory.Instance.IsLoadedAllCacheData && ItemFactory.Instance.IsLoadedAllCacheData, 10000));
        }
    }
}
