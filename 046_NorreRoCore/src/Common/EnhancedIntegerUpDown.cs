/*
 * IntegerUpDown that neither coerces nor validates values, shows its Minimum and Maximum through a
 * RangeDisplayAdorner, and supports a separate decrement step. On Loaded it adds the adorner and
 * wires focus and mouse handlers: the control captures the mouse while focused, and releases it on
 * focus loss or when a click lands outside its own bounds.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Windows.Controls;

namespace NorreRo.Core.Common
{
    public class EnhancedIntegerUpDown : IntegerUpDown
    {
        public EnhancedIntegerUpDown()
        {
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Returns the value unchanged, so Minimum and Maximum are not enforced here; together with
        /// the empty ValidateValue, out-of-range numbers are kept.
        /// </summary>
        protected override int? CoerceValue(int? value)
        {
            return value;
        }


        public bool DisplayNumberAsEntered { get; set; }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            AdornerLayer aLayer = null;
            var decorator = this.GetParent<AdornerDecorator>();
            if (decorator != null)
            {
                aLayer = decorator.AdornerLayer;
            }

            // Prefers the adorner layer of the nearest AdornerDecorator ancestor and falls back to
            // the layer WPF finds for the control; if neither exists, no adorner is added.
            aLayer = aLayer ?? AdornerLayer.GetAdornerLayer(this);
            if (aLayer != null)
            {
                aLayer.Add(new RangeDisplayAdorner<EnhancedIntegerUpDown>(
                    this,
                    x => x.Minimum,
                    x => x.Maximum));
            }


            GotFocus += OnGotFocus;
            LostFocus += OnLostFocus;
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(this, PreviewMouseDownOutsideCaptured);
        }

        private void PreviewMouseDownOutsideCaptured(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (!IsMouseInBounds())
            {
                ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Compares the mouse position, relative to the control, with a rectangle from 0,0 sized by
        /// the Width and Height properties.
        /// </summary>
        private bool IsMouseInBounds()
        {
            var mousePos = Mouse.GetPosition(this);
            var bounds = new Rect(0, 0, Width, Height);

            return bounds.Contains(mousePos);
        }

        private void OnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            ReleaseMouseCapture();
        }

        private void OnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            CaptureMouse();
        }

        public static readonly DependencyProperty DecrementProperty =
            DependencyProperty.Register("Decrement", typeof(int?), typeof(EnhancedIntegerUpDown),
                new PropertyMetadata(null));
        public int? Decrement
        {
            get => (int?)GetValue(DecrementProperty);
            set => SetValue(DecrementProperty, value);
        }
        protected bool Decremented { get; set; }

        /// <summary>
        /// When both Decrement and Value are set, subtracts Decrement instead of the base step and
        /// sets Decremented; for example, Value 10 and Decrement 3 give 7. Otherwise the base
        /// decrement runs.
        /// </summary>
        protected override void OnDecrement()
        {
            if (Decrement != null && Value != null)
            {
                Decremented = true;
                Value = Value - Decrement;
                return;
            }

            base.OnDecrement();
        }

        protected override void ValidateValue(int? value)
        {}
    }
}
