/*
 * Byte-backed choice to update only matching items, or also add new ones.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums
{
    public enum ItemsUpdateMethod : byte
    {
        UpdateMatchingItemsOnly,
        UpdateMatchingItemsAndAddNewItems
    }
}
