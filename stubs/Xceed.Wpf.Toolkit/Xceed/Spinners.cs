// Stand-in for the Extended WPF Toolkit (namespace Xceed.Wpf.Toolkit), not served by any registry:
// the spinner, watermark text box and numeric up-down members the program's controls use.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Xceed.Wpf.Toolkit
{
    public enum SpinDirection
    {
        Increase,
        Decrease
    }

    [Flags]
    public enum ValidSpinDirections
    {
        None = 0,
        Increase = 1,
        Decrease = 2
    }

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinEventArgs(SpinDirection direction)
        {
            Direction = direction;
        }

        public SpinDirection Direction { get; }

        public bool UsingMouseWheel { get; set; }
    }

    /// <summary>A control that asks for a value to go up or down; Spin is raised only in a valid direction.</summary>
    public abstract class Spinner : ContentControl
    {
        public static readonly DependencyProperty ValidSpinDirectionProperty = DependencyProperty.Register(
            nameof(ValidSpinDirection), typeof(ValidSpinDirections), typeof(Spinner),
            new PropertyMetadata(ValidSpinDirections.Increase | ValidSpinDirections.Decrease));

        public ValidSpinDirections ValidSpinDirection
        {
            get => (ValidSpinDirections)GetValue(ValidSpinDirectionProperty);
            set => SetValue(ValidSpinDirectionProperty, value);
        }

        public event EventHandler<SpinEventArgs> Spin;

        protected virtual void OnSpin(SpinEventArgs e)
        {
            var valid = e.Direction == SpinDirection.Increase ? ValidSpinDirections.Increase : ValidSpinDirections.Decrease;
            if ((ValidSpinDirection & valid) == valid)
            {
                Spin?.Invoke(this, e);
            }
        }
    }

    /// <summary>A spinner with an increase and a decrease button (template parts PART_IncreaseButton, PART_DecreaseButton).</summary>
    public class ButtonSpinner : Spinner
    {
        private ButtonBase _increase;
        private ButtonBase _decrease;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_increase != null) _increase.Click -= OnIncreaseClick;
            if (_decrease != null) _decrease.Click -= OnDecreaseClick;
            _increase = GetTemplateChild("PART_IncreaseButton") as ButtonBase;
            _decrease = GetTemplateChild("PART_DecreaseButton") as ButtonBase;
            if (_increase != null) _increase.Click += OnIncreaseClick;
            if (_decrease != null) _decrease.Click += OnDecreaseClick;
        }

        private void OnIncreaseClick(object sender, RoutedEventArgs e) => OnSpin(new SpinEventArgs(SpinDirection.Increase));

        private void OnDecreaseClick(object sender, RoutedEventArgs e) => OnSpin(new SpinEventArgs(SpinDirection.Decrease));
    }

    /// <summary>A text box that shows Watermark while it is empty (in its template).</summary>
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            nameof(Watermark), typeof(object), typeof(WatermarkTextBox));

        public object Watermark
        {
            get => GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }
    }
}
