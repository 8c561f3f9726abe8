/*
 * Chooses a grid row style from the sign of a CalculateModel's Delta: a positive Delta picks
 * PositiveDiscrepancyStyle and a negative one picks NegativeDiscrepancyStyle.
 */
using System.Windows;
using System.Windows.Controls;
using MELDADEX.Store.PhysicalInventoryWpfDemo.Models.PhysicalInventory;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.StyleSelectors
{
    public class CalculatedDiscrepancyStyle : StyleSelector
    {
        public Style DefaultDiscrepancyStyle { get; set; }
        public Style PositiveDiscrepancyStyle { get; set; }
        public Style NegativeDiscrepancyStyle {get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is CalculateModel)
            {
                CalculateModel rowModel = item as CalculateModel;
                if (rowModel.Delta > 0)
                {
                    return PositiveDiscrepancyStyle;
                }
                else if (rowModel.Delta < 0)
                {
                    return NegativeDiscrepancyStyle;
                }
            }

            // Reached when Delta is zero and for items that are not CalculateModel instances, null
            // included.
            return DefaultDiscrepancyStyle;
        }
    }
}
