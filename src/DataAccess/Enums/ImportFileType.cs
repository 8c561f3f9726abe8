/*
 * Byte-backed choice between tab-delimited and comma-delimited import file formats.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums
{
    public enum ImportFileType : byte
    {
        TabDelimited,
        CommaDelimited
    }
}
