/*
 * A text block that shows a nullable double. Its Text is bound to its own Value, and each change
 * of Value recomputes TextFormat through GetFullFormatString, so the display format follows the
 * number being shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.Common
{
    public class AutoFormattingTextBlock : FormattingTextBlock
    {
        public AutoFormattingTextBlock()
        {
            var binding = new Binding();
            binding.Path = new PropertyPath("Value");
            binding.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
            binding.Mode = BindingMode.TwoWay;
            // The binding's source is the element itself, so setting Value alone is enough to
            // update Text without any outside source.
            BindingOperations.SetBinding(this, TextBlock.TextProperty, binding);
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(double?),
                typeof(AutoFormattingTextBlock),
                new PropertyMetadata(null, OnValueChanged));

        private static void OnValueChanged(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            if (sender is AutoFormattingTextBlock self)
            {
                var doubleVal = (double?)e.NewValue;
                // A null Value gives a null TextFormat through the null-conditional call.
                self.TextFormat = doubleVal?.GetFullFormatString();
            }
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
