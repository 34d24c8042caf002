/*
 * Attached boolean property that, when true, keeps keyboard focus on an element while its
 * validation reports an error. Turning it on subscribes a handler to the element's
 * PreviewLostKeyboardFocus event. The handler marks the focus change handled whenever
 * Validation.HasError is set, which cancels the move.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Common
{
    public sealed class ValidationBehaviorHelper
    {
        public static readonly DependencyProperty RejectLostFocusOnInvalidProperty =
            DependencyProperty.RegisterAttached("RejectLostFocusOnInvalid",
            typeof(bool), typeof(ValidationBehaviorHelper),
            new PropertyMetadata(false, RejectLostFocusOnInvalidChanged));

        public static bool GetRejectLostFocusOnInvalidProperty(DependencyObject obj)
        {
            return (bool)(obj?.GetValue(RejectLostFocusOnInvalidProperty));
        }

        public static void SetRejectLostFocusOnInvalidProperty(DependencyObject obj, bool value)
        {
            obj.SetValue(RejectLostFocusOnInvalidProperty, value);
        }

        private static void RejectLostFocusOnInvalidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uiElement = d as UIElement;

            if (uiElement == null)
            {
                return;
            }

            // Removing first means repeated toggling never leaves more than one handler attached,
            // and setting false simply detaches it.
            uiElement.PreviewLostKeyboardFocus -= RejectLostFocusOnInvalidHandler;

            if ((bool)e.NewValue)
            {
                uiElement.PreviewLostKeyboardFocus += RejectLostFocusOnInvalidHandler;
            }
        }

        private static void RejectLostFocusOnInvalidHandler(object sender, RoutedEventArgs e)
        {
            var uiElement = sender as UIElement;

            if (uiElement == null)
            {
                return;
            }

            // The error state is read at each focus change, so once the input is corrected, focus
            // can leave again.
            var hasError = (bool)uiElement.GetValue(Validation.HasErrorProperty);

            if (hasError)
            {
                e.Handled = true;
            }
        }
    }
}
