/*
 * Describes a column that filters can target: its SQL name, display caption and type, plus an
 * optional joined table, field, subtype, join parameter and format. FilterConditionModel reads
 * Table and Field to decide whether a join is needed, and uses Param as the joined table's name.
 */
using SelneRia.POS.Core.Shared.BaseClasses;
using MELDADEX.Store.PhysicalInventoryWpfDemo.DataAccess.Enums;
using System;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models.Table
{
    public class TableColumnModel : BaseModel
    {
        public TableColumnModel()
        {
        }

        /// <summary>
        /// Field defaults to the name, so the column is Searchable whenever the caption is
        /// non-null.
        /// </summary>
        public TableColumnModel(string name, string caption, TableColumnType type)
        {
            Name = name;
            Caption = caption;
            Type = type;
            Field = name;
        }

        /// <summary>
        /// Param stays null here, so ParamArray returns null for such columns.
        /// </summary>
        public TableColumnModel(string name, string caption, TableColumnType type, string table, string field)
        {
            Name = name;
            Caption = caption;
            Type = type;
            Table = table;
            Field = field;
        }

        /// <summary>
        /// Table stays null, so FilterConditionModel builds no join for this column even though
        /// Param is set.
        /// </summary>
        public TableColumnModel(string name, string caption, TableColumnType type, int subType, string param, string format)
        {
            Name = name;
            Caption = caption;
            Type = type;
            Field = name;
            SubType = subType;
            Param = param;
            Format = format;
        }

        public TableColumnModel(string name, string caption, TableColumnType type, string table, string field, int subType, string param, string format)
        {
            Name = name;
            Caption = caption;
            Type = type;
            Table = table;
            Field = field;
            SubType = subType;
            Param = param;
            Format = format;
        }

        public string Name { get; set; }

        public string Caption { get; set; }

        public TableColumnType Type { get; set; }

        public Type SourceColumnType;

        public int SubType { get; set; }

        public string Param { get; set; }

        public string Table { get; set; }

        public string Field { get; set; }

        public string Format { get; set; }

        public bool Searchable
        {
            get
            {
                // Checks only for null, so empty strings still count as searchable.
                return (Field != null && Name != null && Caption != null);
            }
        }

        public string[] ParamArray
        {
            get
            {
                // Splits Param on semicolons, e.g. "A;B" gives ["A", "B"], and a null Param gives
                // null.
                return (Param == null) ? null : Param.Split(';');
            }
        }
    }
}
