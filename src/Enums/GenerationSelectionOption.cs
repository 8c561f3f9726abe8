/*
 * Scope options: all items, manual-entry items, a specified filter, or a specified date.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Enums
{
    public enum GenerationSelectionOption
    {
        For_All_Items,
        For_Manual_Entry_Items,
        For_Specified_Filter,
        For_Specified_Date
    }
}
