using System;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// Simple value converter to flip a bool
    /// </summary>
    public class ReverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                // Null becomes false rather than being passed through like other non-bool values.
                return false;
            }

            if (value is bool v)
            {
                return !v;
            }

            // Values that are not bool are returned unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool v)
            {
                return !v;
            }

            return value;
        }
    }

    /// <summary>
    /// A class to handle toggling the option of having a three state toggle button function in reverse
    /// </summary>
    public class ReverseCycleToggleButton : ToggleButton
    {
        protected override void OnToggle()
        {
            // The cycle runs opposite to the base ToggleButton. In three-state mode it goes false,
            // then null, then true, then false. Otherwise it goes false, then true.
            if (IsChecked == false)
            {
                IsChecked = IsThreeState ? (bool?)null : true;
            }
            else
            {
                // Null (HasValue false) becomes true, and true becomes false.
                IsChecked = !IsChecked.HasValue;
            }
        }
    }
}
