/*
 * Adds an attached MaxLength to ComboBox, which lacks one. Setting the property hooks the
 * TextBoxBase.TextChanged routed event raised by the editable ComboBox's inner text box. Each text
 * change then cuts the ComboBox text down to the limit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// A way to provide a maximum length property, which is not available by default for the ComboBox
    /// </summary>
    public class ComboBoxMaxLengthExtension
    {
        /// <summary>
        /// The maximum length allowed for the content of the ComboBox
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.RegisterAttached("MaxLength", typeof(int), typeof(ComboBoxMaxLengthExtension), new PropertyMetadata(0, MaxLengthChanged));

        public static int GetMaxLength(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxLengthProperty);
        }

        public static void SetMaxLength(DependencyObject obj, int value)
        {
            obj.SetValue(MaxLengthProperty, value);
        }

        private static void MaxLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ComboBox cbo)
            {
                // Removing before adding keeps one handler per ComboBox, however often MaxLength
                // changes.
                cbo.RemoveHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(ComboBox_TextChanged));
                cbo.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(ComboBox_TextChanged));
            }
        }

        private static void ComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is ComboBox cbo)
            {
                int maxLength = GetMaxLength(cbo);
                // The handler stays attached after MaxLength returns to 0, so this check is what
                // turns the limit off; 0 and negative values mean no limit.
                if (maxLength > 0)
                {
                    if (cbo.Text?.Length > maxLength)
                    {
                        // Example: with MaxLength 5, "abcdefg" becomes "abcde"; setting Text
                        // raises TextChanged again, but the length now equals the limit, so
                        // nothing more is cut.
                        cbo.Text = cbo.Text.Substring(0, maxLength);
                    }
                }
            }
        }
    }
}
