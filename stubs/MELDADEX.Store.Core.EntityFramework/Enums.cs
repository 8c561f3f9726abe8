// Stand-in for the store data layer: the codes of the store's tables that the program names.
namespace MELDADEX.Store.Core.EntityFramework.Enums
{
    public enum ItemType
    {
        AliasTag = 7
    }

    public enum InventoryTransferType
    {
        Count,
        Xfer,
        ReturnToOffline,
        ReceiveOffline,
        Adjustment
    }
}
