// Stand-in for the Extended WPF Toolkit (namespace Microsoft.Windows.Controls, later
// Xceed.Wpf.Toolkit), not served by any registry: the numeric up-down controls that the program's
// controls derive from. Only the members they use; the value is kept in step with the text.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls.Primitives
{
    /// <summary>
    /// A text box with increment and decrement steps over a value of type T. Text typed in is
    /// converted to the value; a value set is converted back to text.
    /// </summary>
    public abstract class UpDownBase<T> : Control
    {
        private bool _syncing;

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((UpDownBase<T>)d).OnValueChanged((T)e.OldValue, (T)e.NewValue),
                (d, v) => ((UpDownBase<T>)d).CoerceValue((T)v)));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((UpDownBase<T>)d).OnTextChanged((string)e.OldValue, (string)e.NewValue)));

        public T Value
        {
            get => (T)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;

        /// <summary>The editable part of the template ("PART_TextBox"), null until the template is applied.</summary>
        protected TextBox TextBox { get; private set; }

        /// <summary>The spinner part of the template ("PART_Spinner"), null until the template is applied.</summary>
        protected Control Spinner { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            TextBox = GetTemplateChild("PART_TextBox") as TextBox;
            Spinner = GetTemplateChild("PART_Spinner") as Control;
            if (TextBox != null)
                TextBox.Text = Text;
        }

        protected abstract void OnIncrement();

        protected abstract void OnDecrement();

        protected abstract T ConvertTextToValue(string text);

        protected abstract string ConvertValueToText();

        protected virtual T CoerceValue(T value) => value;

        /// <summary>The value that a text typed in gives.</summary>
        protected virtual T ValueFromText(string text) => ConvertTextToValue(text);

        protected virtual void OnValueChanged(T oldValue, T newValue) => SyncText();

        protected virtual void OnTextChanged(string oldValue, string newValue)
        {
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                Value = ValueFromText(newValue);
            }
            finally
            {
                _syncing = false;
            }
        }

        /// <summary>Writes the value back as text, unless the text is what set the value.</summary>
        protected void SyncText()
        {
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                Text = ConvertValueToText();
                if (TextBox != null)
                    TextBox.Text = Text;
            }
            finally
            {
                _syncing = false;
            }
        }
    }
}
