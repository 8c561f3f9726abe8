/*
 * Byte-backed status of an imported entry: updatable, in error, or addable.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums
{
    public enum ImportFileDataEntryStatus : byte
    {
        CanUpdate,
        HaveError,
        CanAdd
    }
}
