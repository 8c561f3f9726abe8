/*
 * Describes one filter condition on a table column and turns it into display text and a
 * parameterized SQL fragment. Name and Filter build the user-facing text. BuildFilterCommand
 * appends the condition to a shared WHERE builder, adds any needed LEFT OUTER JOIN to a join
 * builder, and adds its values as SqlParameters. Callers pass the same builders, join list and
 * counter for each condition in turn, so parameter names stay unique and joins are not repeated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneRia.POS.Core.Shared.BaseClasses;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models.Table
{
    public class FilterConditionModel : BaseModel
    {
        private const string FILT_DELIMITER = ":";
        private const string FILT_FORMAT = "{0}:{1}:{2}:{3}:{4}:{5}";

        public FilterComparisionOperatorModel Operator;
        public object FirstValue;
        public object SecondValue;

        public bool LogicalOr;
        public bool LogicalNot;
        /// <summary>
        /// Position of the condition in its chain; 0 means Name writes no leading AND/OR.
        /// </summary>
        public int Index;

        public FilterConditionModel()
        {
        }

        public FilterConditionModel(TableColumnModel column)
        {
            Column = column;
        }

        public TableColumnModel Column { get; set; }

        /// <summary>
        /// For example, Index 1 with LogicalOr and LogicalNot set and caption "Price" gives "OR NOT
        /// Price". An empty string is returned when Column is null.
        /// </summary>
        public string Name
        {
            get
            {
                var sb = new System.Text.StringBuilder();
                if (Column != null)
                {
                    if (Index != 0)
                    {
                        sb.Append(LogicalOr ? "OR" : "AND");
                        sb.Append(" ");
                    }
                    if (LogicalNot)
                    {
                        sb.Append("NOT");
                        sb.Append(" ");
                    }
                    sb.Append(Column.Caption);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Needs Operator set whenever Column is set. Blank shows only the operator caption, and
        /// Between shows both values joined by the AND logic text. Values are formatted through
        /// FilterCommon for the column.
        /// </summary>
        public string Filter
        {
            get
            {
                var sb = new System.Text.StringBuilder();
                if (Column != null)
                {
                    sb.Append(Operator.Caption);
                    switch (Operator.Value)
                    {
                        case FilterComparisionOperator.Blank:
                            break;
                        case FilterComparisionOperator.Between:
                            sb.AppendFormat(" {0} {1} {2}", FilterCommon.FormatValue(Column, FirstValue, null),
                                FilterCommon.Logic(FilterLogicOperator.AND),
                                FilterCommon.FormatValue(Column, SecondValue, null));
                            break;
                        default:
                            sb.AppendFormat(" {0}", FilterCommon.FormatValue(Column, FirstValue, SecondValue));
                            break;
                    }
                }
                return sb.ToString();
            }
        }

        public void BuildFilterCommand(ref System.Text.StringBuilder filterCommand, ref System.Text.StringBuilder joinCommand, ref ArrayList sqlParams, ref IList<string> leftOuterJoinList, ref int paramNumber, string table, bool isFirstFilterCommand = false)
        {
            var parm = "@f" + (++paramNumber);
            var sqlColumn = string.Empty;

            filterCommand.Append(" ");

            if (Column != null)
            {
                // Equivalent to !(Index == 0 && isFirstFilterCommand), so only the first condition
                // of the first command skips the connector.
                if (Index == 0 && !isFirstFilterCommand || Index != 0)
                {
                    filterCommand.Append(LogicalOr ? "OR" : "AND");
                    filterCommand.Append(" ");
                }
                if (LogicalNot)
                {
                    filterCommand.Append("NOT");
                    filterCommand.Append(" ");
                }

                if (!string.IsNullOrEmpty(Column.Table) && !string.IsNullOrEmpty(Column.Field))
                {
                    joinCommand.AppendFormat(" ");

                    // The join direction depends on whether Table equals Param. With table "Item",
                    // Param "Supplier" and a different Table, this gives "LEFT OUTER JOIN Supplier
                    // ON Item.SupplierID = Supplier.ID". With Table equal to Param "SupplierList",
                    // it gives "LEFT OUTER JOIN SupplierList ON Item.ID = SupplierList.ItemID".
                    var leftOuterJoin = (!Column.Table.Equals(Column.Param)) ?
                        string.Format("LEFT OUTER JOIN {0} ON {1}.{2}ID = {3}.ID", Column.Param, table, Column.Param, Column.Param) :
                        string.Format("LEFT OUTER JOIN {0} ON {1}.ID = {2}.{3}ID", Column.Param, table, Column.Param, table);

                    // The shared list makes each distinct join text appear only once across all
                    // conditions.
                    if (!leftOuterJoinList.Contains(leftOuterJoin) && !string.IsNullOrEmpty(leftOuterJoin))
                    {
                        joinCommand.Append(leftOuterJoin);
                        leftOuterJoinList.Add(leftOuterJoin);
                    }

                    // Joined columns are qualified by Column.Table and Column.Name, not by Field.
                    sqlColumn = String.Format("{0}.{1}", Column.Table, Column.Name);
                }
                else if (Column.Name.Equals("ExtendedDescription"))
                {
                    // ExtendedDescription is compared as nvarchar(4000), but only when the column
                    // has no Table/Field pair.
                    sqlColumn = String.Format("CAST({0}.{1} AS nvarchar(4000))", table, Column.Name);
                }
                else
                {
                    switch (Column.Type)
                    {
                        case TableColumnType.Date:
                            // Date columns are cast to DATE, so the time of day is left out of the
                            // comparison.
                            sqlColumn = String.Format("CAST({0}.{1} AS DATE)", table, Column.Name);
                            break;
                        default:
                            sqlColumn = String.Format("{0}.{1}", table, Column.Name);
                            break;
                    }
                }

                filterCommand.Append(String.Format(" {0}", BuildSearchCondition(sqlColumn)));

                // The FirstValue parameter is added before the operator is known. ArrayList.Add
                // returns its index so the cases below can remove or replace it.
                var parmIndex = sqlParams.Add(new System.Data.SqlClient.SqlParameter(parm, FirstValue));

                switch (Operator.Value)
                {
                    case FilterComparisionOperator.Blank:
                        // A Blank condition tests ISNULL with no value, so its parameter is taken
                        // back out.
                        sqlParams.RemoveAt(parmIndex);
                        break;
                    case FilterComparisionOperator.Between:
                        var parm2 = "@f" + (++paramNumber);

                        filterCommand.AppendFormat(" {0} {1} {2}", parm, FilterCommon.Logic(FilterLogicOperator.AND), parm2);

                        sqlParams.Add(new System.Data.SqlClient.SqlParameter(parm2, SecondValue));
                        break;
                    default:
                        // FirstValue.Equals(0) is true only for a boxed int zero. A SupplierID of
                        // 0 appends no parameter here, because BuildSearchCondition already wrote
                        // IS NULL or IS NOT NULL for Equals or NotEquals.
                        if (!sqlColumn.Equals("SupplierList.SupplierID") || !FirstValue.Equals(0))
                        {
                            if (Operator.Value == FilterComparisionOperator.Like)
                            {
                                // Like becomes a contains match, e.g. "bolt" turns into "%bolt%",
                                // in the same parameter slot.
                                sqlParams[parmIndex] = new System.Data.SqlClient.SqlParameter(parm, String.Format("%{0}%", FirstValue));
                            }
                            filterCommand.AppendFormat(" {0}", parm);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Normally returns the column followed by the operator caption, e.g. "Item.Price &gt;".
        /// Blank gives "ISNULL(col, '') = ''", which matches both NULL and empty values.
        /// SupplierList.SupplierID with an int 0 maps Equals to IS NULL and NotEquals to IS NOT
        /// NULL.
        /// </summary>
        private string BuildSearchCondition(string columnName)
        {
            string searchCondition;

            switch (Operator.Value)
            {
                case FilterComparisionOperator.Blank:
                    searchCondition = String.Format("ISNULL({0}, '') = ''", columnName);
                    break;
                default:
                    if (columnName.Equals("SupplierList.SupplierID") && FirstValue.Equals(0) && Operator.Value == FilterComparisionOperator.Equals)
                    {
                        searchCondition = String.Format("{0} IS NULL", columnName);
                    }
                    else if (columnName.Equals("SupplierList.SupplierID") && FirstValue.Equals(0) && Operator.Value == FilterComparisionOperator.NotEquals)
                    {
                        searchCondition = String.Format("{0} IS NOT NULL", columnName);
                    }
                    else
                    {
                        searchCondition = String.Format("{0} {1}", columnName, Operator.Caption);
                    }
                    break;
            }

            return searchCondition;
        }
    }
}
