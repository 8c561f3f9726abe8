// Stand-in for the store data layer (MELDADEX.Store.Core.EntityFramework): the services of the store's tables,
// over the SQLite database that stands in for the store's SQL Server database (StoreDatabase).
using MELDADEX.Store.Core.EntityFramework.Models;
using MELDADEX.Store.Core.EntityFramework.Services;

namespace MELDADEX.Store.Core.EntityFramework
{
    public class MELDADEXStoreEntityFramework
    {
        private const string DefaultConnectionString = "Data Source=MELDADEXStore.db";

        public MELDADEXStoreEntityFramework()
            : this(DefaultConnectionString)
        {
        }

        public MELDADEXStoreEntityFramework(string connectionString)
        {
            var database = new StoreDatabase(connectionString);
            PhysicalInventoryService = new Service<PhysicalInventoryModel>(database, "Code");
            PhysicalInventoryEntryService = new Service<PhysicalInventoryEntryModel>(database);
            ItemService = new Service<ItemModel>(database);
            AliasService = new Service<AliasModel>(database, "Alias");
            ConfigurationService = new Service<ConfigurationModel>(database);
            ReasonCodeService = new Service<ReasonCodeModel>(database);
            DepartmentService = new Service<DepartmentModel>(database);
            CategoryService = new Service<CategoryModel>(database);
            SupplierService = new Service<SupplierModel>(database);
            TransactionEntryService = new Service<TransactionEntryModel>(database);
            InventoryTransferLogService = new Service<InventoryTransferLogModel>(database);
        }

        public Service<PhysicalInventoryModel> PhysicalInventoryService { get; private set; }

        public Service<PhysicalInventoryEntryModel> PhysicalInventoryEntryService { get; private set; }

        public Service<ItemModel> ItemService { get; private set; }

        public Service<AliasModel> AliasService { get; private set; }

        public Service<ConfigurationModel> ConfigurationService { get; private set; }

        public Service<ReasonCodeModel> ReasonCodeService { get; private set; }

        public Service<DepartmentModel> DepartmentService { get; private set; }

        public Service<CategoryModel> CategoryService { get; private set; }

        public Service<SupplierModel> SupplierService { get; private set; }

        public Service<TransactionEntryModel> TransactionEntryService { get; private set; }

        public Service<InventoryTransferLogModel> InventoryTransferLogService { get; private set; }
    }
}
