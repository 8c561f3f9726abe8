/*
 * Item selection scope: all items, or items of the selected departments, categories, suppliers or
 * primary suppliers.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Enums
{
    public enum GroupSelectionOption
    {
        All_Items,
        Selected_Departments_Item,
        Selected_Category_Item,
        Selected_Supplier_Item,
        Selected_Primary_Supplier_Item
    }
}
