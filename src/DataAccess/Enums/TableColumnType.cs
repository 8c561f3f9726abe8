/*
 * Column data kinds with explicit values 0 to 9, so each stored number maps to a fixed kind, and
 * Double is 9.
 */
namespace MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums
{
    public enum TableColumnType
    {
        Text = 0,
        Code = 1,
        Integer = 2,
        Decimal = 3,
        Option = 4,
        Boolean = 5,
        Date = 6,
        Time = 7,
        DateTime = 8,
        Double = 9
    }
}
