// Stand-in for the store's SQL Server database: a SQLite database file, made with the tables and columns that the
// program reads and writes, that runs the program's T-SQL statements.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Dapper;
using Microsoft.Data.Sqlite;

namespace MELDADEX.Store.Core.EntityFramework
{
    /// <summary>
    /// Imitates the store's SQL Server database with a SQLite file. The constructor creates the
    /// tables and row-version triggers, and each call opens its own connection and runs the
    /// program's T-SQL after rewriting the forms SQLite lacks.
    /// </summary>
    internal class StoreDatabase
    {
        private const string Schema = @"
            CREATE TABLE IF NOT EXISTS Item (ID INTEGER PRIMARY KEY AUTOINCREMENT, ItemLookupCode TEXT NOT NULL DEFAULT '' COLLATE NOCASE,
                Description TEXT COLLATE NOCASE, ExtendedDescription TEXT COLLATE NOCASE, SubDescription1 TEXT COLLATE NOCASE,
                SubDescription2 TEXT COLLATE NOCASE, SubDescription3 TEXT COLLATE NOCASE, BinLocation TEXT COLLATE NOCASE, ItemType INTEGER NOT NULL DEFAULT 0, Inactive INTEGER NOT NULL DEFAULT 0,
                Quantity REAL NOT NULL DEFAULT 0, QuantityCommitted REAL NOT NULL DEFAULT 0, Price REAL NOT NULL DEFAULT 0,
                Cost REAL NOT NULL DEFAULT 0, LastCost REAL NOT NULL DEFAULT 0, DepartmentID INTEGER NOT NULL DEFAULT 0,
                CategoryID INTEGER NOT NULL DEFAULT 0, SupplierID INTEGER NOT NULL DEFAULT 0, LastCounted TEXT, LastReceived TEXT,
                LastUpdated TEXT, LastSold TEXT, DateCreated TEXT, DBTimeStamp INTEGER NOT NULL DEFAULT 0);
            CREATE TABLE IF NOT EXISTS Alias (ID INTEGER PRIMARY KEY AUTOINCREMENT, ItemID INTEGER NOT NULL DEFAULT 0,
                Alias TEXT NOT NULL DEFAULT '' COLLATE NOCASE, DBTimeStamp INTEGER NOT NULL DEFAULT 0);
            CREATE TABLE IF NOT EXISTS Department (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT NOT NULL DEFAULT '' COLLATE NOCASE);
            CREATE TABLE IF NOT EXISTS Category (ID INTEGER PRIMARY KEY AUTOINCREMENT, DepartmentID INTEGER NOT NULL DEFAULT 0,
                Name TEXT NOT NULL DEFAULT '' COLLATE NOCASE);
            CREATE TABLE IF NOT EXISTS Supplier (ID INTEGER PRIMARY KEY AUTOINCREMENT, SupplierName TEXT NOT NULL DEFAULT '' COLLATE NOCASE);
            CREATE TABLE IF NOT EXISTS SupplierList (ID INTEGER PRIMARY KEY AUTOINCREMENT, ItemID INTEGER NOT NULL DEFAULT 0,
                SupplierID INTEGER NOT NULL DEFAULT 0);
            CREATE TABLE IF NOT EXISTS PhysicalInventory (ID INTEGER PRIMARY KEY AUTOINCREMENT, Code TEXT NOT NULL DEFAULT '' COLLATE NOCASE,
                Description TEXT, Status INTEGER NOT NULL DEFAULT 0, OpenTime TEXT NOT NULL DEFAULT CURRENT_TIMESTAMP,
                LastRefresh TEXT, CloseTime TEXT);
            CREATE TABLE IF NOT EXISTS PhysicalInventoryEntry (ID INTEGER PRIMARY KEY AUTOINCREMENT,
                PhysicalInventoryID INTEGER NOT NULL DEFAULT 0, ItemID INTEGER NOT NULL DEFAULT 0, StoreID INTEGER NOT NULL DEFAULT 0,
                ReasonCodeID INTEGER NOT NULL DEFAULT 0, CountTime TEXT, QuantityCounted REAL NOT NULL DEFAULT 0,
                QuantityRefreshed REAL NOT NULL DEFAULT 0, QuantitySold REAL NOT NULL DEFAULT 0, QuantityReturned REAL NOT NULL DEFAULT 0,
                QuantityXferIn REAL NOT NULL DEFAULT 0, QuantityXferOut REAL NOT NULL DEFAULT 0, QuantityToOffline REAL NOT NULL DEFAULT 0,
                QuantityFromOffline REAL NOT NULL DEFAULT 0, QuantityAdjusted REAL NOT NULL DEFAULT 0, Price REAL NOT NULL DEFAULT 0,
                Cost REAL NOT NULL DEFAULT 0);
            CREATE TABLE IF NOT EXISTS ReasonCode (ID INTEGER PRIMARY KEY AUTOINCREMENT, Type INTEGER NOT NULL DEFAULT 0);
            CREATE TABLE IF NOT EXISTS TransactionEntry (ID INTEGER PRIMARY KEY AUTOINCREMENT, ItemID INTEGER NOT NULL DEFAULT 0,
                TransactionTime TEXT, Quantity REAL NOT NULL DEFAULT 0, ReturnReasonCodeID INTEGER NOT NULL DEFAULT 0);
            CREATE TABLE IF NOT EXISTS InventoryTransferLog (ID INTEGER PRIMARY KEY AUTOINCREMENT, ItemID INTEGER NOT NULL DEFAULT 0,
                DetailID INTEGER NOT NULL DEFAULT 0, StoreID INTEGER NOT NULL DEFAULT 0, CashierID INTEGER NOT NULL DEFAULT 0,
                ReasonCodeID INTEGER NOT NULL DEFAULT 0, ReferenceID INTEGER NOT NULL DEFAULT 0, ReferenceEntryID INTEGER NOT NULL DEFAULT 0,
                Type INTEGER NOT NULL DEFAULT 0, Quantity REAL NOT NULL DEFAULT 0, ComputedQuantity REAL NOT NULL DEFAULT 0,
                Cost REAL NOT NULL DEFAULT 0, DateTransferred TEXT);
            CREATE TABLE IF NOT EXISTS Configuration (ID INTEGER PRIMARY KEY AUTOINCREMENT, StoreID INTEGER NOT NULL DEFAULT 0);
            CREATE TABLE IF NOT EXISTS RowVersion (Value INTEGER NOT NULL);
            INSERT INTO RowVersion SELECT 0 WHERE NOT EXISTS (SELECT 1 FROM RowVersion);";

        // SQL Server's rowversion: one counter for the database, written into the row on every insert and update.
        private const string RowVersionTriggers = @"
            CREATE TRIGGER IF NOT EXISTS {0}_Inserted AFTER INSERT ON {0} BEGIN
                UPDATE RowVersion SET Value = Value + 1;
                UPDATE {0} SET DBTimeStamp = (SELECT Value FROM RowVersion) WHERE ID = NEW.ID;
            END;
            CREATE TRIGGER IF NOT EXISTS {0}_Updated AFTER UPDATE ON {0} WHEN NEW.DBTimeStamp IS OLD.DBTimeStamp BEGIN
                UPDATE RowVersion SET Value = Value + 1;
                UPDATE {0} SET DBTimeStamp = (SELECT Value FROM RowVersion) WHERE ID = NEW.ID;
            END;";

        private readonly string connectionString;
        private readonly Dictionary<string, IList<string>> columns = new Dictionary<string, IList<string>>();

        static StoreDatabase()
        {
            SQLitePCL.Batteries.Init();
            SqlMapper.AddTypeHandler(new RowVersionHandler());
        }

        public StoreDatabase(string connectionString)
        {
            this.connectionString = connectionString;
            using (var connection = Open())
            {
                connection.Execute(Schema);
                // SQL Server refuses any write to a rowversion column. Here, an update that sets
                // DBTimeStamp to a new value keeps that value and leaves the counter unchanged.
                connection.Execute(string.Format(RowVersionTriggers, "Item"));
                connection.Execute(string.Format(RowVersionTriggers, "Alias"));
            }
        }

        /// <summary>
        /// The table of a model: ItemModel reads and writes Item.
        /// </summary>
        public static string TableOf(Type modelType)
        {
            return Regex.Replace(modelType.Name, "Model$", string.Empty);
        }

        /// <summary>
        /// Rewrites the T-SQL forms of the program's statements that SQLite lacks.
        /// </summary>
        public static string Translate(string sql)
        {
            // Only a TOP inside parentheses without nested parentheses is rewritten. A top-level
            // SELECT TOP, which SQL Server runs, reaches SQLite unchanged and fails there.
            sql = Regex.Replace(sql, @"\(\s*SELECT\s+TOP\s+(\d+)\s+([^()]*)\)", "(SELECT $2 LIMIT $1)", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bISNULL\(", "IFNULL(", RegexOptions.IgnoreCase);
            // The result is text at midnight, as YYYY-MM-DD 00:00:00, rather than SQL Server's
            // date type.
            sql = Regex.Replace(sql, @"\bCAST\(([^()]+?)\s+AS\s+DATE\)", "datetime(date($1))", RegexOptions.IgnoreCase);
            // + becomes || only next to a string literal. Between two text columns or parameters,
            // SQLite still adds them as numbers, where SQL Server would join them.
            return Regex.Replace(sql, @"\+(?=\s*')|(?<='\s*)\+", "||");
        }

        public IList<T> Query<T>(string sql, object parameters)
        {
            using (var connection = Open())
            {
                return connection.Query<T>(Translate(sql), parameters).ToList();
            }
        }

        public int Execute(string sql, object parameters)
        {
            using (var connection = Open())
            {
                return connection.Execute(Translate(sql), parameters);
            }
        }

        public int Insert(string table, object model)
        {
            var names = ColumnsOf(table, model);
            using (var connection = Open())
            {
                return connection.ExecuteScalar<int>(string.Format("INSERT INTO {0} ({1}) VALUES ({2}); SELECT last_insert_rowid();",
                    table, string.Join(", ", names), string.Join(", ", names.Select(x => "@" + x))), model);
            }
        }

        public int Update(string table, object model)
        {
            var names = ColumnsOf(table, model);
            return Execute(string.Format("UPDATE {0} SET {1} WHERE ID = @Id", table, string.Join(", ", names.Select(x => x + " = @" + x))), model);
        }

        private SqliteConnection Open()
        {
            var connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The columns of the table that the model holds, but for the ID and the row version that the database keeps.
        /// </summary>
        private IList<string> ColumnsOf(string table, object model)
        {
            IList<string> tableColumns;
            lock (columns)
            {
                if (!columns.TryGetValue(table, out tableColumns))
                {
                    tableColumns = columns[table] = Query<string>(string.Format("SELECT name FROM pragma_table_info('{0}')", table), null);
                }
            }

            return model.GetType().GetProperties().Select(x => x.Name)
                .Where(x => tableColumns.Contains(x, StringComparer.OrdinalIgnoreCase) && x != "Id" && x != "DBTimeStamp").ToList();
        }

        /// <summary>
        /// Reads the row version as SQL Server hands it out: eight bytes, most significant first.
        /// </summary>
        private class RowVersionHandler : SqlMapper.TypeHandler<byte[]>
        {
            public override byte[] Parse(object value)
            {
                var bytes = BitConverter.GetBytes(Convert.ToUInt64(value));
                Array.Reverse(bytes);
                return bytes;
            }

            public override void SetValue(IDbDataParameter parameter, byte[] value)
            {
                parameter.DbType = DbType.Binary;
                parameter.Value = value;
            }
        }
    }
}
