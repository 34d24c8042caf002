/*
 * Shows a weight set class as text and parses it back, using the shared
 * WeightSetClassEnumConverter. A null class is shown as "All". When a conversion fails in either
 * direction, the input is returned unchanged, so an unparsable string stays a string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.View
{
    public class WsClassConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "All";

            if (value is WeightSetClass wsClass)
            {
                if (WeightSetClassEnumConverter.Instance.TryConvertToString(wsClass, out string result))
                    return result;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string s)
            {
                // A string such as "All" becomes a class only if the enum converter accepts it.
                // Otherwise the string is returned unchanged.
                if (WeightSetClassEnumConverter.Instance.TryConvertToEnum(s, out WeightSetClass result))
                    return result;
            }

            return value;
        }
    }
}
