/*
 * SQL text used when building physical-inventory item lists and lookups. Several constants are
 * composite format strings whose {0} and {1} placeholders must be filled with string.Format before
 * execution, while others take named parameters. Most item queries exclude rows where ItemType is
 * 7.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Constants
{
    public class PhysicalInventoryCommandText
    {
        /// <summary>
        /// The first select adds a "&lt;Not Assign&gt;" row with ID 0 ahead of all departments.
        /// UNION takes column names from the first select, so the result columns are ID1, ID and
        /// Name even though the second select names its column Expr1.
        /// </summary>
        public const string GetAllDepartmentsForGroupSelection =
                            @"
                            SELECT 0 AS ID1, 0 AS ID, '<Not Assign>' AS Name
                            UNION
                            SELECT 0 AS ID1, ID AS Expr1, Name
                            FROM Department";

        /// <summary>
        /// The placeholder row is selected once per category row, and UNION collapses the copies to
        /// one; with an empty Category table no placeholder appears. Name joins department and
        /// category, so under SQL Server's default null concatenation a category with no department
        /// gets a null name.
        /// </summary>
        public const string GetAllCategoriesForGroupSelection =
                            @"
                            SELECT 0 AS ID1, 0 AS ID, '<Not Assign>' AS Name
                            FROM Category 
                            LEFT OUTER JOIN Department ON Category.DepartmentID = Department.ID
                            UNION
                            SELECT 0 AS ID1, Category_1.ID AS Expr1, Department_1.Name + ' - ' + Category_1.Name AS Name
                            FROM Category AS Category_1 
                            LEFT OUTER JOIN Department AS Department_1 ON Category_1.DepartmentID = Department_1.ID";

        /// <summary>
        /// Same pattern as categories. The output column is named SupplierName because the first
        /// select names it that way.
        /// </summary>
        public const string GetAllSuppliersForGroupSelection =
                            @"
                            SELECT 0 AS ID1, 0 AS ID, '<Not Assign>' AS SupplierName
                            FROM Supplier
                            UNION
                            SELECT 0 AS ID1, ID AS Expr1, SupplierName AS Name
                            FROM Supplier AS Supplier_1";

        /// <summary>
        /// {0} is inserted after FROM Item, for example as a join. {1} adds conditions that should
        /// start with AND, so "AND Item.DepartmentID = 3" gives "(1 = 1 AND Item.DepartmentID =
        /// 3)".
        /// </summary>
        public const string SelectedAllItems = "SELECT Item.* FROM Item {0} WHERE Item.ItemType <> 7 AND (1 = 1 {1})";

        public const string SelectLastCount = "SELECT * FROM Item WHERE Item.ItemType <> 7 AND (LastCounted < @LastCounted OR LastCounted IS NULL)";

        /// <summary>
        /// Filters on ID 0, so it returns Item's column layout with only rows whose ID is 0.
        /// </summary>
        public const string InitializeTempTable = "SELECT * FROM Item WHERE ID = 0";

        public const string GetAllInventory = "SELECT * FROM Item";
        
        /// <summary>
        /// {0} takes a comma-separated list of supplier IDs and {1} takes extra conditions. An item
        /// listed under two of the selected suppliers appears twice.
        /// </summary>
        public const string GetItemsFromSelectedSuppliers =
                            @"
                            SELECT Item.* 
                            FROM Item 
                                LEFT OUTER JOIN SupplierList 
                                ON Item.ID = SupplierList.ItemID
                                LEFT OUTER JOIN (SELECT TOP 1 Supplier.ID FROM Supplier) AS Supplier
                                ON Supplier.ID = SupplierList.SupplierID
                            WHERE Item.ItemType <> 7 
                            AND SupplierList.SupplierID IN ({0}) {1} ORDER BY Item.ID";

        /// <summary>
        /// Filters on the item's own SupplierID, but the left join to SupplierList still returns
        /// one row per SupplierList entry of that item.
        /// </summary>
        public const string GetItemsFromSelectedPrimarySuppliers =
                            @"
                            SELECT Item.* 
                            FROM Item 
                                LEFT OUTER JOIN SupplierList 
                                ON Item.ID = SupplierList.ItemID 
                            WHERE Item.ItemType <> 7 
                            AND Item.SupplierID IN ({0}) ORDER BY Item.ID";

        /// <summary>
        /// Exact equality; the LIKE variant below needs the caller to supply wildcards.
        /// </summary>
        public const string GetItemByLookupCodeOrAlias =
                            @"
                            SELECT Item.* FROM Item 
                            LEFT OUTER JOIN Alias
                            ON Item.ID = Alias.ItemID
                            WHERE Item.ItemLookupCode = @ItemLookupCode
                            OR Alias.Alias = @Alias";

        public const string SearchItemByLookupCodeOrAlias =
                            @"
                            SELECT Item.* FROM Item 
                            LEFT OUTER JOIN Alias
                            ON Item.ID = Alias.ItemID
                            WHERE Item.ItemLookupCode LIKE @ItemLookupCode
                            OR Alias.Alias LIKE @Alias";
    }
}
