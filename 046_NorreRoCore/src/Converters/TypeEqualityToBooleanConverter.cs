/*
 * Returns true only when the bound value's runtime type is exactly the Type given as
 * ConverterParameter; subclasses, null values and non-Type parameters give false. ConvertBack
 * throws, so only one-way bindings are supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.Core.Converters
{
    public sealed class TypeEqualityToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueType = value?.GetType();
            var parameterType = parameter as Type;

            if (valueType == null || parameterType == null)
            {
                return false;
            }

            return valueType == parameterType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
