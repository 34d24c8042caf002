/*
 * Shows a templated Control to the right of the adorned element, vertically centered on it.
 * Optionally, it also widens the element's right margin to make room and makes a GridView column
 * re-measure. The template, the margin switch, and the column or column name are all read as
 * attached properties of the adorned element. The constructor builds the display control once
 * through InitTemplate. MeasureOverride sizes the display control, and ArrangeOverride positions
 * it. When the margin switch is on, ArrangeOverride also schedules a one-shot LayoutUpdated
 * handler that grows the margin by the display's width and then resizes the column.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using NorreRo.Engine.Extensions;

namespace NorreRo.Controls.Adorners
{
    public class RequiredFocusControlAdorner : Adorner
    {
        /// <summary>
        /// There is no change callback, so the template is read only when the adorner is
        /// constructed.
        /// </summary>
        public static readonly DependencyProperty TemplateProperty = 
            DependencyProperty.RegisterAttached("Template", typeof (ControlTemplate), typeof (RequiredFocusControlAdorner));

        public static readonly DependencyProperty ApplyVisualMarginProperty =
            DependencyProperty.RegisterAttached("ApplyVisualMargin", typeof(bool), typeof(RequiredFocusControlAdorner), new PropertyMetadata(false));

        /// <summary>
        /// This is registered as ResizingGridViewColumn, which the accessor names follow, even
        /// though the field is named ...ContainerProperty.
        /// </summary>
        public static readonly DependencyProperty ResizingGridViewContainerProperty =
            DependencyProperty.RegisterAttached("ResizingGridViewColumn", typeof(GridViewColumn), typeof(RequiredFocusControlAdorner));

        /// <summary>
        /// The same attached property is set on a GridView's columns. The element's value is
        /// matched against them case-insensitively to find the column to resize.
        /// </summary>
        public static readonly DependencyProperty ResizingGridViewContainerNameProperty =
            DependencyProperty.RegisterAttached("ResizingGridViewColumnName", typeof(string), typeof(RequiredFocusControlAdorner));

        public static ControlTemplate GetTemplate(DependencyObject d)
        {
            return (ControlTemplate) d.GetValue(TemplateProperty);
        }

        public static void SetTemplate(DependencyObject d, ControlTemplate value)
        {
            d?.SetValue(TemplateProperty, value);
        }

        public static bool GetApplyVisualMargin(DependencyObject d)
        {
            return (bool)d.GetValue(ApplyVisualMarginProperty);
        }

        public static void SetApplyVisualMargin(DependencyObject d, bool value)
        {
            d?.SetValue(ApplyVisualMarginProperty, value);
        }

        public static GridViewColumn GetResizingGridViewColumn(DependencyObject d)
        {
            return (GridViewColumn)d?.GetValue(ResizingGridViewContainerProperty);
        }

        public static void SetResizingGridViewColumn(DependencyObject d, GridViewColumn value)
        {
            d?.SetValue(ResizingGridViewContainerProperty, value);
        }

        public static string GetResizingGridViewColumnName(DependencyObject d)
        {
            return (string)d?.GetValue(ResizingGridViewContainerNameProperty);
        }

        public static void SetResizingGridViewColumnName(DependencyObject d, string value)
        {
            d?.SetValue(ResizingGridViewContainerNameProperty, value);
        }

        /// <summary>
        /// This is the gap, in device-independent units, between the element's right edge and the
        /// display control. It is also added to the right margin.
        /// </summary>
        protected const double DefaultOffsetX = 4;

        /// <summary>
        /// Captured when the display control is created and used as the fixed base for
        /// AddVisualMargin and ResetMargin. It stays null when the element is not a
        /// FrameworkElement or no template was set.
        /// </summary>
        private Thickness? _initialMargin;

        private Control _displayControl;

        public RequiredFocusControlAdorner(UIElement adornedElement) : base(adornedElement)
        {
            InitTemplate();
            IsHitTestVisible = true;
        }

        /// <summary>
        /// Covers three cases: with no display control yet, it creates one only if a template
        /// exists; with a control but no template, it removes the control and restores the margin;
        /// otherwise it swaps in the new template.
        /// </summary>
        private void InitTemplate()
        {
            ControlTemplate template = GetTemplate(AdornedElement);

            if (_displayControl == null)
            {
                if (template == null)
                {
                    return;
                }

                // Because AddVisualMargin always adds to this captured value, running it again
                // gives the same margin instead of letting it grow on every layout pass.
                _initialMargin = (AdornedElement as FrameworkElement)?.Margin;

                _displayControl = new Control { Template = template, IsTabStop = false};

                AddVisualChild(_displayControl);

                return;
            }

            if (template == null)
            {
                RemoveVisualChild(_displayControl);

                if (GetApplyVisualMargin(AdornedElement))
                {
                    ResetMargin();
                }

                _displayControl = null;

                return;
            }

            _displayControl.Template = template;
        }

        protected override int VisualChildrenCount => 1;

        /// <summary>
        /// The index is ignored, and the single display control is returned.
        /// </summary>
        protected override Visual GetVisualChild(int index) => _displayControl;

        protected override Size MeasureOverride(Size constraint)
        {
            _displayControl?.Measure(constraint);

            // Without a display control, the adorner asks for Size.Empty.
            return _displayControl?.DesiredSize ?? Size.Empty;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (_displayControl == null)
            {
                return finalSize;
            }

            // The rectangle is in the element's own coordinates, with its origin at 0,0.
            Rect adornedElementRect = new Rect(AdornedElement.RenderSize);

            Point desiredLocation = new Point(adornedElementRect.TopRight.X, adornedElementRect.TopRight.Y);
            // Example: for a 200×30 element and a 16-unit-tall display, the location is (200+4,
            // 15−8) = (204, 7), which centers the display on the element's height.
            desiredLocation.Offset(DefaultOffsetX, (adornedElementRect.Bottom / 2) - (_displayControl.DesiredSize.Height / 2));

            // This runs on every arrange pass. ApplyVisualMargin only queues the work for after
            // the current layout finishes.
            if (GetApplyVisualMargin(AdornedElement))
            {
                ApplyVisualMargin();
            }

            _displayControl.Arrange(new Rect(desiredLocation, finalSize));

            return new Size(_displayControl.ActualWidth, _displayControl.ActualHeight);
        }

        private void ApplyVisualMargin()
        {
            if (AdornedElement is FrameworkElement == false)
            {
                return;
            }

            // Removing before adding keeps at most one pending subscription, even though arrange
            // runs many times.
            _displayControl.LayoutUpdated -= ApplyVisualMarginHandler;
            _displayControl.LayoutUpdated += ApplyVisualMarginHandler;
        }

        private void ApplyVisualMarginHandler(object sender, EventArgs e)
        {
            // The handler unsubscribes before it changes the margin, so the layout that the change
            // triggers does not run it again from the same subscription.
            _displayControl.LayoutUpdated -= ApplyVisualMarginHandler;
            AddVisualMargin();
            ResizeElementContainer();
        }

        private void AddVisualMargin()
        {
            if (_initialMargin == null || AdornedElement is FrameworkElement == false)
            {
                return;
            }

            // Example: with an initial margin of (2,2,2,2) and a display 16 wide, the new right
            // margin is 2 + 4 + 16 = 22, and the other sides stay 2.
            Thickness margin = new Thickness(0, 0, DefaultOffsetX + _displayControl.DesiredSize.Width, 0);
            FrameworkElement adornedElement = (FrameworkElement)AdornedElement;
            adornedElement.Margin = new Thickness(_initialMargin.Value.Left + margin.Left, _initialMargin.Value.Top + margin.Top, _initialMargin.Value.Right + margin.Right, _initialMargin.Value.Bottom + margin.Bottom);
        }

        private void ResizeElementContainer()
        {
            // A column set directly takes priority. The name lookup is used only when no column is
            // set.
            GridViewColumn gridViewColumn = GetResizingGridViewColumn(AdornedElement);

            if (gridViewColumn == null)
            {
                string columnContainerName = GetResizingGridViewColumnName(AdornedElement);

                if (string.IsNullOrWhiteSpace(columnContainerName) == false)
                {
                    // The code prefers the GridView view of a ListView ancestor and falls back to
                    // a GridView ancestor; both are found through TryFindParent.
                    GridView gridView = (AdornedElement.TryFindParent<ListView>()?.View as GridView) ??
                                        AdornedElement.TryFindParent<GridView>();

                    if (gridView != null)
                    {
                        // SingleOrDefault gives null when no column matches and throws
                        // InvalidOperationException when two or more columns share the name,
                        // ignoring case.
                        gridViewColumn = gridView.Columns.SingleOrDefault(c => string.Equals(GetResizingGridViewColumnName(c), columnContainerName, StringComparison.OrdinalIgnoreCase));
                    }
                }
            }

            // A null column, from no setting, no name match, or no GridView, makes the next call
            // do nothing.
            ResizeGridViewColumnContainer(gridViewColumn);
        }

        private void ResetMargin()
        {
            if(_initialMargin == null || AdornedElement is FrameworkElement == false)
            {
                return;
            }

            FrameworkElement adornedElement = (FrameworkElement) AdornedElement;
            adornedElement.Margin = _initialMargin.Value;
        }

        /// <summary>
        /// Setting Width to NaN makes the column auto-size. If Width is already NaN, it is first
        /// pinned to ActualWidth, so the NaN assignment becomes a real value change and the column
        /// measures again.
        /// </summary>
        private static void ResizeGridViewColumnContainer(object obj)
        {
            GridViewColumn gridViewColumn = obj as GridViewColumn;
            if (gridViewColumn == null)
            {
                return;
            }

            if (double.IsNaN(gridViewColumn.Width))
            {
                gridViewColumn.Width = gridViewColumn.ActualWidth;
            }

            gridViewColumn.Width = double.NaN;
        }
    }
}
