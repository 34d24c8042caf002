/*
 * Turns an AwiccBeltDirection into its translated suffix for WPF bindings, and works in one
 * direction only.
 */
using PRIRONOR.Certificates.AWICC.Application.SharedTypes;
using System;
using System.Globalization;
using System.Windows.Data;

namespace NorreRo.AWICC.Master.View
{
    [ValueConversion(typeof(AwiccBeltDirection), typeof(string))]
    public class BeltDirectionConverter : IValueConverter
    {
        /// <summary>
        /// Must be set before an Inbound or Outbound value is converted, because Convert reads from
        /// it without a null check.
        /// </summary>
        public MasterTranslations Translation { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is AwiccBeltDirection direction)
            {
                switch (direction)
                {
                    case AwiccBeltDirection.Inbound:
                        return Translation.Inbound;
                    case AwiccBeltDirection.Outbound:
                        return Translation.Outbound;
                }

                // Any other direction value gives null, so the bound text is empty.
                return null;
            }

            // Null or any value that is not a direction throws instead of being passed through.
            throw new NotSupportedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
