/*
 * Byte-backed stages of a physical inventory: open, calculated and closed.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Enums
{
    public enum PhysicalInventoryStatus : byte
    {
        Open, 
        Calculated, 
        Closed
    }
}
