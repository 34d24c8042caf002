/*
 * An editable text box whose Text is two-way bound to its own untyped Value. When Value holds a
 * double, TextFormat is set from GetFullFormatString; otherwise it is cleared.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.Common
{
    public class AutoFormattingTextBox : FormattingTextBox
    {
        public AutoFormattingTextBox()
        {
            // UpdateSourceTrigger.PropertyChanged pushes each edit of Text back into Value at
            // once, rather than when focus is lost.
            var binding = new Binding { Path = new PropertyPath("Value"), RelativeSource = new RelativeSource(RelativeSourceMode.Self), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            BindingOperations.SetBinding(this, TextBox.TextProperty, binding);
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(AutoFormattingTextBox), new FrameworkPropertyMetadata(null, OnValueChanged) {BindsTwoWayByDefault = true});

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AutoFormattingTextBox self)
            {
                if (e.NewValue != null)
                {
                    // Both checks match a boxed double, so the unboxing cast below holds. A null,
                    // a string or any other type falls through and clears TextFormat.
                    if (e.NewValue is double? || e.NewValue is double)
                    {
                        var value = (double)e.NewValue;
                        self.TextFormat = value.GetFullFormatString();
                        return;
                    }
                }

                self.TextFormat = null;
            }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
