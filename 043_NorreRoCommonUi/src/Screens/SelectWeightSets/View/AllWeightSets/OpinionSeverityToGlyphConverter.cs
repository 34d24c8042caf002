/*
 * Maps an opinion severity to one of three glyph objects that the converter's user assigns, for
 * display in the weight set grid. Values that are not an OpinionSeverity, and severities other
 * than the three handled, give null. The binding can only run one way because ConvertBack always
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.View.AllWeightSets
{
    public class OpinionSeverityToGlyphConverter: IValueConverter
    {
        public object InfoGlyph { get; set; }
        public object WarningGlyph { get; set; }
        public object ErrorGlyph { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or other-typed value shows no glyph instead of failing the binding.
            if (!(value is OpinionSeverity opinionSeverity))
                return null;

            switch (opinionSeverity)
            {
                case OpinionSeverity.Info:
                    return InfoGlyph;
                case OpinionSeverity.Warning:
                    return WarningGlyph;
                case OpinionSeverity.Error:
                    return ErrorGlyph;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
