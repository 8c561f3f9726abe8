/*
 * Pairs a comparison operator with its display caption and a checkable flag. FilterConditionModel
 * writes Caption into both the user-facing filter text and the SQL condition, so the caption
 * doubles as SQL operator text. Only IsChecked notifies bound views when it changes.
 */
using SelneRia.POS.Core.Shared.BaseClasses;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Enums;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Models.Table
{
    public class FilterComparisionOperatorModel : BaseModel
    {
        public FilterComparisionOperatorModel(FilterComparisionOperator value, string caption)
        {
            Value = value;
            Caption = caption;
        }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }

        public FilterComparisionOperator Value { get; set; }

        public string Caption { get; set; }
    }
}
