// Stand-in for the Extended WPF Toolkit (namespace Microsoft.Windows.Controls), not served by any
// registry: numeric up-downs with a format string, a step and bounds. Only the members the
// program's controls use.
using System;
using System.Globalization;
using System.Windows;
using Microsoft.Windows.Controls.Primitives;

namespace Microsoft.Windows.Controls
{
    public abstract class NumericUpDown<T> : UpDownBase<T>
    {
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            "FormatString", typeof(string), typeof(NumericUpDown<T>),
            new PropertyMetadata(string.Empty, (d, e) => ((NumericUpDown<T>)d).OnFormatStringChanged((string)e.OldValue, (string)e.NewValue)));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(T), typeof(NumericUpDown<T>), new PropertyMetadata(default(T)));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(T), typeof(NumericUpDown<T>), new PropertyMetadata(default(T)));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(T), typeof(NumericUpDown<T>), new PropertyMetadata(default(T)));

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

        /// <summary>The text shows the value in the new format.</summary>
        protected virtual void OnFormatStringChanged(string oldValue, string newValue) => SyncText();

        protected override void OnValueChanged(T oldValue, T newValue)
        {
            ValueUpdated();
        }

        /// <summary>Called after every change of the value; keeps the text in step.</summary>
        protected virtual void ValueUpdated() => SyncText();

        /// <summary>Called with every value converted from text, before it is set; may throw to refuse it.</summary>
        protected virtual void ValidateValue(T value)
        {
        }

        /// <summary>Turns the value converted from text into the value that is set.</summary>
        protected virtual T GetUpdatedValue(T value) => value;

        protected override T ValueFromText(string text)
        {
            var value = ConvertTextToValue(text);
            ValidateValue(value);
            return GetUpdatedValue(value);
        }

        protected abstract string ConvertValueToText(T value);

        protected override string ConvertValueToText() => ConvertValueToText(Value);
    }

    /// <summary>A double? up-down; values outside Minimum..Maximum (when set) are clipped.</summary>
    public class DoubleUpDown : NumericUpDown<double?>
    {
        public DoubleUpDown()
        {
            Increment = 1d;
        }

        protected override double? CoerceValue(double? value)
        {
            if (value == null)
                return null;
            if (Minimum.HasValue && value < Minimum)
                return Minimum;
            if (Maximum.HasValue && value > Maximum)
                return Maximum;
            return value;
        }

        protected override void OnIncrement()
        {
            if (Value.HasValue)
                Value += Increment;
        }

        protected override void OnDecrement()
        {
            if (Value.HasValue)
                Value -= Increment;
        }

        protected override double? ConvertTextToValue(string text) =>
            double.TryParse(text, NumberStyles.Any, CultureInfo, out var result) ? result : (double?)null;

        protected override string ConvertValueToText(double? value) =>
            value?.ToString(FormatString, CultureInfo) ?? string.Empty;
    }

    /// <summary>An int? up-down; values outside Minimum..Maximum (when set) are clipped.</summary>
    public class IntegerUpDown : NumericUpDown<int?>
    {
        public IntegerUpDown()
        {
            Increment = 1;
        }

        protected override int? CoerceValue(int? value)
        {
            if (value == null)
                return null;
            if (Minimum.HasValue && value < Minimum)
                return Minimum;
            if (Maximum.HasValue && value > Maximum)
                return Maximum;
            return value;
        }

        protected override void OnIncrement()
        {
            if (Value.HasValue)
                Value += Increment;
        }

        protected override void OnDecrement()
        {
            if (Value.HasValue)
                Value -= Increment;
        }

        protected override int? ConvertTextToValue(string text) =>
            int.TryParse(text, NumberStyles.Integer, CultureInfo, out var result) ? result : (int?)null;

        protected override string ConvertValueToText(int? value) =>
            value?.ToString(FormatString, CultureInfo) ?? string.Empty;
    }
}
