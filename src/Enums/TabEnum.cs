/*
 * Identifies three tabs: home, counted and calculated.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Enums
{
    public enum TabEnum
    {
        Home,
        Counted,
        Calculated
    }
}
