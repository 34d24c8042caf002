/*
 * Attached nullable Visibility for controls that writes the given value into the control's
 * Visibility when it loads. Null values and non-Control targets are ignored.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Common
{
    public static class VisibilityBehavior
    {
        public static readonly DependencyProperty ForceVisibilityProperty = DependencyProperty.RegisterAttached("ForceVisibility",
            typeof(Visibility?), typeof(VisibilityBehavior), new PropertyMetadata(default(Visibility?), OnForceVisibilityPropertyChanged));

        public static Visibility? GetForceVisibility(Control control)
        {
            return (Visibility?)control.GetValue(ForceVisibilityProperty);
        }

        public static void SetForceVisibility(Control control, Visibility? value)
        {
            control.SetValue(ForceVisibilityProperty, value);
        }

        private static void OnForceVisibilityPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (!(obj is Control control) || !(args.NewValue is Visibility))
            {
                return;
            }

            // The value is applied on Loaded rather than at once. Loaded can be raised again when
            // the control re-enters the visual tree, and the captured value is reapplied each
            // time.
            control.Loaded += (sender, e) =>
            {
                control.Visibility = (Visibility)args.NewValue;
            };
        }
    }
}
