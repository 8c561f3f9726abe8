/*
 * Multi-binding converter that formats a double with a format letter from ConverterParameter and a
 * decimal-place count from the second binding. Non-double or non-int values, a missing parameter,
 * or any value count other than 2 yield an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using SelneRia.POS.Core.Shared.Service.Logging;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Converters
{
    public class DecimalPlaceStringFormatConverter : IMultiValueConverter
    {
        public object Convert(
            object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string str = string.Empty;
            try
            {
                if (values.Length == 2)
                {
                    // A boxed int or decimal gives null here, not a converted double, so only
                    // double values are formatted.
                    var value = values[0] as double?;
                    var decimalplaces = values[1] as int?;
                    var format = parameter as string;
                    if (value != null && decimalplaces != null && format != null)
                    {
                        // With values {3.14159, 2} and parameter "N", the inner format is
                        // "{0:N2}", giving "3.14".
                        str = string.Format(string.Format("{{0:{0}{1}}}", format, decimalplaces), value);
                    }
                }
            }
            catch (Exception ex)
            {
                str = string.Empty;
                Logger.WriteException(ex);
            }

            return str;
        }

        public object[] ConvertBack(
            object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; binding it two-way throws.
            throw new NotSupportedException();
        }
    }
}
