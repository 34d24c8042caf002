using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// A text box whose bound text is shown with TextFormat, as FormattingTextBlock does for a
    /// text block: a new format puts the Text binding back with that string format.
    /// </summary>
    public class FormattingTextBox : TextBox
    {
        public static readonly DependencyProperty TextFormatProperty =
            DependencyProperty.Register(nameof(TextFormat), typeof(string), typeof(FormattingTextBox),
                new UIPropertyMetadata(null, OnTextFormatChanged));

        public string TextFormat
        {
            get => (string)GetValue(TextFormatProperty);
            set => SetValue(TextFormatProperty, value);
        }

        private static void OnTextFormatChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is FormattingTextBox instance)
            {
                var binding = BindingOperations.GetBinding(instance, TextProperty);
                if (binding != null && !string.IsNullOrEmpty(instance.TextFormat) && binding.StringFormat != instance.TextFormat)
                {
                    var clone = new Binding
                    {
                        Path = binding.Path,
                        Mode = binding.Mode,
                        Converter = binding.Converter,
                        ConverterParameter = binding.ConverterParameter,
                        UpdateSourceTrigger = binding.UpdateSourceTrigger,
                        ValidatesOnDataErrors = binding.ValidatesOnDataErrors,
                        StringFormat = instance.TextFormat
                    };
                    if (binding.Source != null)
                        clone.Source = binding.Source;
                    if (binding.RelativeSource != null)
                        clone.RelativeSource = binding.RelativeSource;
                    if (binding.ElementName != null)
                        clone.ElementName = binding.ElementName;
                    BindingOperations.SetBinding(instance, TextProperty, clone);
                }
            }
        }
    }
}
