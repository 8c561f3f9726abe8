namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Enums
{
    /// <summary>
    /// Represents the operator to combine complex filter data: FilterData1 /Operator FilterData2
    /// </summary>
    public enum FilterLogicOperator
    {
        /// <summary>
        /// AND is zero and therefore the default for an unassigned operator.
        /// </summary>
        AND, 
        OR, 
        NOT
    }
}
