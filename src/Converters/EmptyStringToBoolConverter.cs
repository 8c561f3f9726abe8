/*
 * Converts a bound value to true when it is a non-empty string; null, "" and non-string values
 * give false. ConvertBack returns the value unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using SelneRia.POS.Core.Shared.Service.Logging;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Converters
{
    public class EmptyStringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The as-cast makes any non-string value null, so it also returns false.
                if (string.IsNullOrEmpty(value as string))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
