using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace NorreRo.FLV.Converters
{
    /// <summary>
    /// Binding converter allows to multi bind. 
    /// As default bindings would allow to bind only to single source there is frequently a need to
    /// combine conditions instead of binding to sources from View Model.
    /// Example: btn.OnCommandExecutABLE={or="{OnCond1} {OnCond2}"} this would enable button if at least one of conditions is true.
    /// </summary>
    public class MultiBindOrConverter : IMultiValueConverter
    {
        /// <summary>
        /// When Binding is triggered performs logital OR operation on each condition input.
        /// If any input is true result is also true.
        /// If resulting value is used in property like OnExecutABLE this would set button as enabled / disabled.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // UnsetValue lets the binding fall back to its FallbackValue instead of showing false.
            if (values == null) return DependencyProperty.UnsetValue;
            bool result = false;
            // Non-bool inputs, including UnsetValue from unresolved bindings, are ignored rather
            // than failing; an empty or all-non-bool array yields false.
            foreach (var val in values.OfType<bool>())
            {
                result |= val;
            }
            return result;
        }

        /// <summary>
        /// Not ussed
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning a single UnsetValue leaves every source untouched, whatever the number of
            // bindings.
            return new object[] { DependencyProperty.UnsetValue };
        }
    }
}
