/*
 * Base for value converters that can be written inline in XAML. The instance is its own provided
 * value, subclasses supply Convert, and ConvertBack throws unless it is overridden.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace PRIRONOR.WPF.MVVM.Converters
{
    public abstract class ValueConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning this lets a binding use the converter directly, without declaring it as a
            // resource.
            return this;
        }

        public abstract object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
