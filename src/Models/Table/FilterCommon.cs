/*
 * Turns filter pieces into text for a query. Logic maps an operator to its keyword, and
 * FormatValue renders a value according to its column's type.
 */
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models.Table
{
    public class FilterCommon
    {
        public static string Logic(FilterLogicOperator logicalOperator)
        {
            switch (logicalOperator)
            {
                case FilterLogicOperator.AND:
                    return "AND";

                case FilterLogicOperator.OR:
                    return "OR";

                case FilterLogicOperator.NOT:
                    return "NOT";

                // Any other operator yields an empty string.
                default:
                    return string.Empty;
            }
        }

        public static string FormatValue(TableColumnModel column, object val, object val2)
        {
            switch (column.Type)
            {
                case TableColumnType.Text:
                case TableColumnType.Code:
                    if (val != null)
                    {
                        // Wraps text in single quotes and doubles any inner quote, so it's becomes
                        // 'it''s'.
                        return string.Format("'{0}'", val.ToString().Replace("'", "''"));
                    }
                    break;

                case TableColumnType.Date:
                case TableColumnType.Time:
                case TableColumnType.DateTime:
                    if (val != null)
                    {
                        // The d format gives the current culture's short date and drops any time
                        // part, even for Time and DateTime columns.
                        return string.Format("{0:d}", val);
                    }
                    break;

                case TableColumnType.Option:
                    if (val != null)
                    {
                        // For option columns val only decides whether there is a result; the text
                        // itself comes from val2.
                        return System.Convert.ToString(val2);
                    }
                    break;
            }

            // Reached for other column types, and for the cases above when val is null, which then
            // yield an empty string.
            if (val != null)
            {
                return val.ToString();
            }

            return string.Empty;
        }
    }
}
