using System;
using System.Globalization;
using System.Windows.Data;
using NorreRo.FLV.ViewModels.Tests.EccentricityTruck;

namespace NorreRo.FLV.Converters.Eccentricity
{
    /// <summary>
    /// This converter retrieves directional readings (content of the <see cref="EccentricityTruckDirectionalTestViewModel"/>)
    /// from different <see cref="EccentricityTruckDirectionalTestViewModel"/> instance, because this instance doesn't have any children anymore.
    /// </summary>
    internal class DirectionRelatedReadingsConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects the directional test view model first and the direction number as an int second;
        /// any other shape yields null so the bound list is simply empty.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is null || values.Length < 2)
                return null;

            if (values[0] is not EccentricityTruckDirectionalTestViewModel vm)
                return null;

            // A boxed long or string number fails this check, so the binding must supply an int.
            if (values[1] is not int number)
                return null;

            return vm.GetDirectionalAozReadings(number);
        }

        public object[] ConvertBack(object value,
             Type[] targetTypes,
             object parameter,
             CultureInfo culture)
        {
            // The readings are only displayed, so writing back through this binding is not
            // supported.
            throw new NotSupportedException();
        }
    }
}
