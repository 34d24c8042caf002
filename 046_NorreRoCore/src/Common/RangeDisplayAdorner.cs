using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// An adorner displaying the allowed range of the adorned element while it has keyboard focus
    /// </summary>
    public class RangeDisplayAdorner<T> : Adorner
    where T : UIElement
    {
        private readonly T _element;

        /// <summary>
        /// Associated Function to provide the minimum value of the display
        /// </summary>
        public Func<T, double?> GetMin { get; set; }
        /// <summary>
        /// Associated Function to provide the maximum value of the display
        /// </summary>
        public Func<T, double?> GetMax { get; set; }
        /// <summary>
        /// Associated Function to provide the format value of the element.
        /// </summary>
        /// <remarks>
        ///     This is to ensure that the displayed string and updated element
        ///     share the same format
        /// </remarks>
        public Func<T, string> GetFormatString { get; set; }

        /// <summary>
        /// First Main Constructor overload of the <see cref="T:NorreRo.Core.Common.RangeDisplayAdorner`1" /> class.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="getMin">Delegate to provide the minimum value of the <typeparamref name="T"/> type</param>
        /// <param name="getMax">Delegate to provide the maximum value of the <typeparamref name="T"/> type</param>
        public RangeDisplayAdorner(T element, Func<T, double?> getMin, Func<T, double?> getMax)
            : base(element)
        {
            GetMin = getMin;
            GetMax = getMax;
            
            _element = element;
            // The overlay is drawn only while focus is inside the element, so each focus change
            // must trigger a fresh OnRender to show or clear it.
            _element.GotFocus += UpDownOnGotFocus;
            _element.LostFocus += UpDownOnLostFocus;
            // The overlay is drawn below the element, over whatever sits underneath it, so it must
            // not take mouse clicks meant for those controls.
            this.IsHitTestVisible = false;
        }

        /// <summary>
        /// Second Main Constructor overload of the <see cref="T:NorreRo.Core.Common.RangeDisplayAdorner`1" /> class.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="getMin">Delegate to provide the minimum value of the <typeparamref name="T"/> type</param>
        /// <param name="getMax">Delegate to provide the maximum value of the <typeparamref name="T"/> type</param>
        /// <param name="getFormatString">Delegate to associate the format of <typeparamref name="T"/> with the displayed string</param>
        public RangeDisplayAdorner(T element, Func<T, double?> getMin, Func<T, double?> getMax, Func<T, string> getFormatString)
            : this(element, getMin, getMax)
        {
            GetFormatString = getFormatString;
        }

        /// <summary>
        /// Associated reload handling method when GotFocus is raised.
        /// </summary>
        /// <param name="sender">The Object sender.</param>
        /// <param name="routedEventArgs">The Routed Event arguments.</param>
        private void UpDownOnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Associated reload handling method when LostFocus is raised.
        /// </summary>
        /// <param name="sender">The Object sender.</param>
        /// <param name="routedEventArgs">The Routed Event arguments.</param>
        private void UpDownOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            InvalidateVisual();
        }
        
        /// <summary>
        /// Performs the rendering of the Adorner Overlay
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // If this check fails, nothing is drawn, which clears the overlay on the redraw that
            // follows LostFocus.
            if (_element != null && _element.IsKeyboardFocusWithin && _element.IsVisible)
            {
                // Both range delegates are called without a null check, so both must be set.
                // GetFormatString is optional.
                var min = GetMin(_element);
                var max = GetMax(_element);
                var format = GetFormatString == null ? null : GetFormatString(_element);

                // double.MinValue and double.MaxValue mean the range is open at that end. An open
                // or missing bound shows no overlay at all.
                if (min.HasValue && max.HasValue && min.Value != double.MinValue && max.Value != double.MaxValue)
                {
                    Render(drawingContext, min.Value, max.Value, format);
                }   
            }
        }

        /// <summary>
        /// Renders the adorner overlay
        /// </summary>
        private void Render(DrawingContext drawingContext, double minVal, double maxVal, string format)
        {
            var sv = AdornedElement.GetParent<ScrollViewer>();
            var drawingRect = new Rect(AdornedElement.RenderSize);

            //Check to ensure that the adorned element is fully visible, if not do not protrude below the bottom of scrollviewer
            if (sv != null)
            {
                // This is the element's own bounds expressed in the ScrollViewer's coordinates, so
                // it can be compared with the viewport.
                var transformedRect = AdornedElement.TransformToAncestor(sv).TransformBounds(new Rect(new Point(0, 0), AdornedElement.RenderSize));
                var intersection = Rect.Intersect(new Rect(new Point(0, 0), sv.RenderSize), transformedRect);

                // Nothing is drawn if the element is scrolled out of view or clipped vertically.
                // GreaterThanOrAlmostEqual allows for floating-point error when the element is
                // exactly fully visible.
                if (intersection == Rect.Empty || !intersection.Height.GreaterThanOrAlmostEqual(AdornedElement.RenderSize.Height))
                {
                    return;
                }
            }
            
            var borderBrush = new SolidColorBrush(Colors.Black) { Opacity = 0.8 };
            var stringBrush = new SolidColorBrush(Colors.Black) { Opacity = 0.9 };
            var fillBrush = new SolidColorBrush(Colors.White) { Opacity = 0.7 };
            var borderPen = new Pen(borderBrush, 1.0);
            // The box starts at the element's bottom-left corner and has the element's size, so it
            // sits directly below the element.
            var boundingRect = new Rect(drawingRect.BottomLeft, drawingRect.Size);

            // Without an explicit format, the value is first printed with at least one integer
            // digit and one decimal place (5 gives "5.0", 0.125 gives "0.125").
            // GetFullFormatString then turns that text into the format used.
            var minString = string.Format("{0:" + (string.IsNullOrWhiteSpace(format) ? minVal.ToString("###############0.0###############").GetFullFormatString() : format) + "}", minVal);
            var maxString = string.Format("{0:" + (string.IsNullOrWhiteSpace(format) ? maxVal.ToString("###############0.0###############").GetFullFormatString() : format) + "}", maxVal);

            var textarea = new FormattedText($"{minString} - {maxString}", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 12, stringBrush);
            // If the spare width is less than the spare height, the spare height is added as side
            // padding when the box is widened. For example, a 100x24 element with 110x16 text
            // gives distToWidth 8 and spare width -10, so the box becomes 118 wide.
            var distToWidth = boundingRect.Height - textarea.Height;
            var offset = (boundingRect.Width - textarea.Width) < distToWidth ? distToWidth : 0.0;

            // The box is only ever widened to fit the text, never made narrower than the element.
            if (textarea.Width > boundingRect.Width)
            {
                boundingRect = new Rect(boundingRect.TopLeft, new Point(boundingRect.TopLeft.X + textarea.Width + offset, boundingRect.BottomLeft.Y));
            }
            
            drawingContext.DrawRectangle(fillBrush, borderPen, boundingRect);

            var point = boundingRect.TopLeft;
            // This centres the text in the box both horizontally and vertically.
            point.Offset(boundingRect.Width / 2 - textarea.Width / 2, boundingRect.Height / 2 - textarea.Height / 2);
            
            drawingContext.DrawText(textarea, point);
        }
    }
}
