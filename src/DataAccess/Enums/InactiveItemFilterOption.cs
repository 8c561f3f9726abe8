/*
 * Chooses whether inactive items are kept, excluded, or excluded only at zero quantity.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums
{
    public enum InactiveItemFilterOption
    {
        None,
        ExcludeInactive,
        ExcludeInactiveWhereQuantityEqualsZero
    }
}
