namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Enums
{
    /// <summary>
    /// Represents the operator to use when filter data. (Column Name Filter Value) /Operand
    /// </summary>
    public enum FilterComparisionOperator
    {
        /// <summary>
        /// Equals is zero, so an unset comparison operator defaults to Equals.
        /// </summary>
        Equals,
        NotEquals,
        LessThan,
        LessThanOrEqualTo,
        GreaterThan,
        GreaterThanOrEqualTo,
        Like,
        Between,
        Blank
    }
}
