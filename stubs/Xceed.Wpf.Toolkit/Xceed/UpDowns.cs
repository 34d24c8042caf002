// Stand-in for the Extended WPF Toolkit (namespace Xceed.Wpf.Toolkit), not served by any registry:
// the up-down bases and the decimal up-down that the program's controls derive from.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>A control with a text that can be made read-only.</summary>
    public abstract class InputBase : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(InputBase),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((InputBase)d).OnTextChanged((string)e.OldValue, (string)e.NewValue)));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            nameof(IsReadOnly), typeof(bool), typeof(InputBase), new PropertyMetadata(false));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;

        protected virtual void OnTextChanged(string oldValue, string newValue)
        {
        }
    }

    /// <summary>
    /// A value shown as text in the template part PART_TextBox, stepped by the spinner PART_Spinner.
    /// Text typed in sets the value; a new value rewrites the text.
    /// </summary>
    public abstract class UpDownBase<T> : InputBase
    {
        private bool _syncing;

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((UpDownBase<T>)d).OnValueChanged((T)e.OldValue, (T)e.NewValue)));

        public T Value
        {
            get => (T)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected TextBox TextBox { get; private set; }

        protected Spinner Spinner { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (Spinner != null) Spinner.Spin -= OnSpinnerSpin;
            TextBox = GetTemplateChild("PART_TextBox") as TextBox;
            Spinner = GetTemplateChild("PART_Spinner") as Spinner;
            if (Spinner != null) Spinner.Spin += OnSpinnerSpin;
            SyncTextAndValueProperties(false, null);
        }

        private void OnSpinnerSpin(object sender, SpinEventArgs e)
        {
            if (!IsReadOnly)
            {
                OnSpin(e);
            }
        }

        protected virtual void OnSpin(SpinEventArgs e)
        {
            if (e.Direction == SpinDirection.Increase)
                OnIncrement();
            else
                OnDecrement();
        }

        protected abstract void OnIncrement();

        protected abstract void OnDecrement();

        protected abstract T ConvertTextToValue(string text);

        protected abstract string ConvertValueToText();

        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
            SyncTextAndValueProperties(false, null);
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            SyncTextAndValueProperties(true, newValue);
        }

        /// <summary>Sets the value from the text now; false when the text is not a value.</summary>
        public virtual bool CommitInput() => SyncTextAndValueProperties(true, Text);

        /// <summary>
        /// From the text: the value becomes the text converted (false when it does not convert);
        /// otherwise the text becomes the value shown.
        /// </summary>
        protected bool SyncTextAndValueProperties(bool updateValueFromText, string text)
        {
            if (_syncing)
                return true;
            _syncing = true;
            try
            {
                if (updateValueFromText)
                {
                    try
                    {
                        Value = ConvertTextToValue(text);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                Text = ConvertValueToText();
                return true;
            }
            finally
            {
                _syncing = false;
            }
        }
    }
}

namespace Xceed.Wpf.Toolkit
{
    public abstract class NumericUpDown<T> : UpDownBase<T>
    {
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            nameof(FormatString), typeof(string), typeof(NumericUpDown<T>),
            new PropertyMetadata(string.Empty, (d, e) => ((NumericUpDown<T>)d).OnFormatStringChanged((string)e.OldValue, (string)e.NewValue)));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            nameof(Increment), typeof(T), typeof(NumericUpDown<T>), new PropertyMetadata(default(T)));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(T), typeof(NumericUpDown<T>),
            new PropertyMetadata(default(T), (d, e) => ((NumericUpDown<T>)d).OnMinimumChanged((T)e.OldValue, (T)e.NewValue)));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(T), typeof(NumericUpDown<T>),
            new PropertyMetadata(default(T), (d, e) => ((NumericUpDown<T>)d).OnMaximumChanged((T)e.OldValue, (T)e.NewValue)));

        public string FormatString
        {
            get => (string)GetValue(FormatStringProperty);
            set => SetValue(FormatStringProperty, value);
        }

        public T Increment
        {
            get => (T)GetValue(IncrementProperty);
            set => SetValue(IncrementProperty, value);
        }

        public T Minimum
        {
            get => (T)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public T Maximum
        {
            get => (T)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        protected virtual void OnFormatStringChanged(string oldValue, string newValue) => SyncTextAndValueProperties(false, null);

        protected virtual void OnMinimumChanged(T oldValue, T newValue)
        {
        }

        protected virtual void OnMaximumChanged(T oldValue, T newValue)
        {
        }
    }

    /// <summary>
    /// An up-down of a nullable number: empty text is no value, a value is clipped to Minimum and
    /// Maximum when ClipValueToMinMax is set, and text that is no number marks the input invalid.
    /// </summary>
    public abstract class CommonNumericUpDown<T> : NumericUpDown<T?> where T : struct, IFormattable, IComparable<T>
    {
        public static readonly DependencyProperty ClipValueToMinMaxProperty = DependencyProperty.Register(
            nameof(ClipValueToMinMax), typeof(bool), typeof(CommonNumericUpDown<T>), new PropertyMetadata(false));

        public bool ClipValueToMinMax
        {
            get => (bool)GetValue(ClipValueToMinMaxProperty);
            set => SetValue(ClipValueToMinMaxProperty, value);
        }

        public NumberStyles ParsingNumberStyle { get; set; } = NumberStyles.Any;

        /// <summary>True while the text does not convert to a value.</summary>
        internal bool IsInvalid { get; set; }

        protected abstract bool TryParse(string text, NumberStyles style, IFormatProvider provider, out T value);

        protected abstract T IncrementValue(T value, T increment);

        protected abstract T DecrementValue(T value, T increment);

        protected override void OnIncrement()
        {
            Value = IncrementValue(Value ?? default(T), Increment ?? default(T));
        }

        protected override void OnDecrement()
        {
            Value = DecrementValue(Value ?? default(T), Increment ?? default(T));
        }

        protected override T? ConvertTextToValue(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                IsInvalid = false;
                return null;
            }
            var currentValueText = ConvertValueToText();
            if (Equals(currentValueText, text))
            {
                IsInvalid = false;
                return Value;
            }
            var value = ConvertTextToValueCore(currentValueText, text);
            if (ClipValueToMinMax)
            {
                if (Minimum.HasValue && value.CompareTo(Minimum.Value) < 0) value = Minimum.Value;
                if (Maximum.HasValue && value.CompareTo(Maximum.Value) > 0) value = Maximum.Value;
            }
            return value;
        }

        /// <summary>The text as a number; text that is none marks the input invalid and throws.</summary>
        private T ConvertTextToValueCore(string currentValueText, string text)
        {
            if (!TryParse(text, ParsingNumberStyle, CultureInfo, out var value))
            {
                IsInvalid = true;
                throw new FormatException($"'{text}' is not a number.");
            }
            IsInvalid = false;
            return value;
        }

        protected override string ConvertValueToText()
        {
            return Value.HasValue ? Value.Value.ToString(FormatString, CultureInfo) : string.Empty;
        }
    }

    public class DecimalUpDown : CommonNumericUpDown<decimal>
    {
        public DecimalUpDown()
        {
            Increment = 1m;
        }

        protected override bool TryParse(string text, NumberStyles style, IFormatProvider provider, out decimal value) =>
            decimal.TryParse(text, style, provider, out value);

        protected override decimal IncrementValue(decimal value, decimal increment) => value + increment;

        protected override decimal DecrementValue(decimal value, decimal increment) => value - increment;
    }
}
