/*
 * Draws a box just below the focused element, or just above it when the element is in error,
 * showing its allowed range as "min - max". Key-up, got-focus and lost-focus events all just
 * invalidate the visual. OnRender shows the box only while keyboard focus is inside a visible
 * element and both bounds are real limits. Render then skips the box if the element is partly
 * scrolled out of an enclosing ScrollViewer, picks brushes, formats both values and draws the box
 * with the text centred in it. Dispose detaches the handlers and clears the callbacks and the
 * element, after which OnRender returns early.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.Shared;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace NorreRo.Controls
{
  /// <summary>
  /// The min, max, error and format callbacks are read again on every render, so the box follows
  /// live values without being rebuilt.
  /// </summary>
  public class DecimalRangeAdorner<T> : Adorner, IDisposable where T : UIElement
  {
    public Func<bool> HasError { get; set; }
    public Func<decimal?> GetMin { get; set; }
    public Func<decimal?> GetMax { get; set; }
    public Func<String> GetFormatString { get; set; }
    private T _adornedElement;

    public DecimalRangeAdorner(T adornedElement, Func<decimal?> getMin, Func<decimal?> getMax, Func<bool> hasError)
      : base(adornedElement)
    {
      GetMin = getMin;
      GetMax = getMax;
      HasError = hasError;

      _adornedElement = adornedElement;
      _adornedElement.KeyUp += UpDownOnKeyUp;
      _adornedElement.GotFocus += UpDownOnGotFocus;
      _adornedElement.LostFocus += UpDownOnLostFocus;

      // Clicks pass through the box to whatever lies beneath it.
      IsHitTestVisible = false;
    }

    public DecimalRangeAdorner(T adornedElement, Func<decimal?> getMin, Func<decimal?> getMax, Func<bool> hasError, Func<String> getFormatString)
      : this(adornedElement, getMin, getMax, hasError)
    {
      GetFormatString = getFormatString;
    }

    void UpDownOnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
    {
      InvalidateVisual();
    }

    void UpDownOnGotFocus(object sender, RoutedEventArgs routedEventArgs)
    {
      InvalidateVisual();
    }

    void UpDownOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
    {
      InvalidateVisual();
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      if (drawingContext == null)
      {
        throw new ArgumentNullException("drawingContext");
      }

      // Losing focus invalidates the visual, and this early return then draws nothing, which is
      // how the box disappears.
      if (_adornedElement == null  || !_adornedElement.IsKeyboardFocusWithin || !_adornedElement.IsVisible)
        return;

      var minVal = GetMin();
      var maxVal = GetMax();
      var format = GetFormatString != null ? GetFormatString() : null;

      // Decimal.MinValue or Decimal.MaxValue counts as no limit, so a one-sided or open range
      // shows no box.
      if ( minVal.HasValue && maxVal.HasValue && minVal != Decimal.MinValue && maxVal != Decimal.MaxValue)
      {
        Render(drawingContext, minVal.Value, maxVal.Value, format);        
      }
    }

    private void Render(DrawingContext drawingContext, decimal minVal, decimal maxVal, String format)
    {
      // Any exception, such as a missing resource, leaves the box undrawn for this pass instead of
      // reaching the caller.
      try
      {
        var scrollViewer = _adornedElement.FindParent<ScrollViewer>();
        var renderSize = _adornedElement.RenderSize;
        var renderRect = new Rect(renderSize);

        if (scrollViewer != null)
        {
          var animalBounds =
            _adornedElement.TransformToAncestor(scrollViewer)
              .TransformBounds(new Rect(new Point(0, 0), renderSize));
          var parentBounds = new Rect(new Point(0, 0), scrollViewer.RenderSize);

          var intersectBounds = Rect.Intersect(parentBounds, animalBounds);
          // If the part inside the scroll viewer is shorter than the element, the element is
          // partly scrolled out of view and no box is drawn.
          if (intersectBounds == Rect.Empty || !intersectBounds.Height.GreaterThanOrAlmostEqual(_adornedElement.RenderSize.Height))
          {
            return;
          }
        }

        // A supplied HasError callback takes precedence over WPF validation state.
        var hasError = HasError != null ? HasError() : Validation.GetHasError(_adornedElement);
        // A Control's own brush is cloned, so setting Opacity below does not change the control
        // itself. Resource brushes are used only when the element is not a Control or has no
        // brush.
        var lineBrush = ((_adornedElement as Control)?.BorderBrush?.Clone() as Brush) ?? (FindResource(hasError ? "ErrorControlBorderBrush" : "ControlBlueBrush") as Brush);
        lineBrush.Opacity = this.Opacity;
        var textBrush = (((_adornedElement as Control)?.Foreground?.Clone() as Brush) ??
                        (FindResource(hasError ? "ErrorControlBorderBrush" : "StandardControlTextBrush") as Brush));
        textBrush.Opacity = this.Opacity;

        var fillBrush = new SolidColorBrush(Colors.White)
        {
          Opacity = this.Opacity
        };

        var pen = new Pen(lineBrush , 1);
        // With height 20, the error box's top is 20 - 20 - 20 - 2 = -22, so it spans -22 to -2
        // above the element. The normal box starts at 22, just below it. Both boxes are 2 units
        // wider on each side.
        var borderRect =  hasError? new Rect( renderRect.BottomLeft.X - 2, renderRect.BottomLeft.Y - _adornedElement.RenderSize.Height - renderRect.Size.Height - 2,
                          renderRect.Size.Width + 4 , renderRect.Size.Height):
                       new Rect( renderRect.BottomLeft.X - 2, renderRect.BottomLeft.Y + 2,
                        renderRect.Size.Width + 4, renderRect.Size.Height);

        // A format from the callback is used for both bounds. Without one, each bound gets its own
        // format from CreateFullFormatString.
        String formatString = "{0:" + (String.IsNullOrWhiteSpace(format) ? minVal.CreateFullFormatString(0) : format) + "}";
        var minString = String.Format(System.Globalization.CultureInfo.CurrentCulture, formatString, minVal);

        formatString = "{0:" + (String.IsNullOrWhiteSpace(format) ? maxVal.CreateFullFormatString(0) : format) + "}";
        var maxString = String.Format(System.Globalization.CultureInfo.CurrentCulture, formatString, maxVal);

        var font = (_adornedElement as Control)?.FontFamily?.GetTypefaces().FirstOrDefault() ?? new Typeface("Arial Unicode MS");
	      
        var fontSize = (_adornedElement as Control)?.FontSize ?? 12;
        var ft = new FormattedText(minString + " - " + maxString, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, font, fontSize,
                                   textBrush);
	      
        // Example: a 24-high box with 16-high text gives 8. If the box is 104 wide and the text
        // 100 wide, the 4 units of slack are under 8, so the offset is 8.
        var minValue = borderRect.Height - ft.Height;
	      var offsetForTribleDigits = borderRect.Width - ft.Width >= minValue ? 0 : minValue;
        // The box only grows, becoming text width plus offset wide, when the text does not fit.
        if (ft.Width > borderRect.Width)
        {
          borderRect = new Rect(borderRect.TopLeft, new Point(borderRect.TopLeft.X + ft.Width + offsetForTribleDigits, borderRect.BottomLeft.Y));
        }

        drawingContext.DrawRectangle(fillBrush, pen, borderRect);
        var point = borderRect.TopLeft;
        // Centres the text inside the possibly widened box.
        point.Offset(borderRect.Width/2 - ft.Width/2, borderRect.Height/2 - ft.Height/2);
        drawingContext.DrawText(ft, point);
      }
      catch (Exception)
      {
      }
    }

    #region IDisposable Members

    /// <summary>
    /// All cleanup touches managed objects, so the finalizer's call with false does nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        _adornedElement.KeyUp -= UpDownOnKeyUp;
        _adornedElement.GotFocus -= UpDownOnGotFocus;
        _adornedElement.LostFocus -= UpDownOnLostFocus;
        HasError = null;
        GetMin = null;
        GetMax = null;
        GetFormatString = null;
        _adornedElement = null;
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~DecimalRangeAdorner()
    {
      Dispose(false);
    }

    #endregion
  }
}
