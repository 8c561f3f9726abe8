/*
 * Chooses whether counts are added to existing counts or replace them.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums
{
    public enum QuantitiesUpdateMethod
    {
        AddExistingCounts,
        ReplaceExistingCount
    }
}
