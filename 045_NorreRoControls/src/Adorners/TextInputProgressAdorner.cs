/*
 * Shows a progress element under a TextBox that has a MaxLength. The element is either a templated
 * Control or a default TextBlock that reads "length / MaxLength". Attached properties on the
 * TextBox set the template, the horizontal alignment, a format string and an integer value. The
 * adorner formats that value into its own read-only Progress property. Change callbacks find the
 * existing adorner of this exact type in the element's adorner layer: template or alignment
 * changes rebuild its child and invalidate rendering, while format or value changes recompute
 * Progress. The (UIElement) constructor matches the single argument that AttachedAdorner passes
 * through Activator.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace NorreRo.Controls.Adorners
{
    public sealed class TextInputProgressAdorner : Adorner
    {
        public static readonly DependencyProperty TemplateProperty =
            DependencyProperty.RegisterAttached("Template", typeof(ControlTemplate), typeof(TextInputProgressAdorner), new PropertyMetadata(TemplateChangedHandler));

        /// <summary>
        /// Defaults to Left. ArrangeOverride treats every value other than Center and Right as
        /// left.
        /// </summary>
        public static readonly DependencyProperty HorizontalAlignmentProperty =
            DependencyProperty.RegisterAttached("HorizontalAlignment", typeof(HorizontalAlignment), typeof(TextInputProgressAdorner), new PropertyMetadata(HorizontalAlignment.Left, HorizontalAdornerAlignmentChangedHandler));

        /// <summary>
        /// A composite format string whose {0} receives ProgressValue. While it is null, Progress
        /// is never set.
        /// </summary>
        public static readonly DependencyProperty ProgressFormatProperty =
            DependencyProperty.RegisterAttached("ProgressFormat", typeof(string), typeof(TextInputProgressAdorner), new PropertyMetadata(ProgressFormatChangedHandler));

        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.RegisterAttached("ProgressValue", typeof(int), typeof(TextInputProgressAdorner), new PropertyMetadata(ProgressValueChangedHandler));

        /// <summary>
        /// The key stays private, so only the adorner can write Progress. Others read it through
        /// ProgressProperty.
        /// </summary>
        private static readonly DependencyPropertyKey ProgressPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("Progress", typeof(string), typeof(TextInputProgressAdorner), new PropertyMetadata());

        public static readonly DependencyProperty ProgressProperty = ProgressPropertyKey.DependencyProperty;

        public static ControlTemplate GetTemplate(DependencyObject d)
        {
            return d?.GetValue(TemplateProperty) as ControlTemplate;
        }

        public static void SetTemplate(DependencyObject d, ControlTemplate value)
        {
            d?.SetValue(TemplateProperty, value);
        }

        public static HorizontalAlignment GetHorizontalAlignment(DependencyObject d)
        {
            return (HorizontalAlignment)d?.GetValue(HorizontalAlignmentProperty);
        }

        public static void SetHorizontalAlignment(DependencyObject d, HorizontalAlignment value)
        {
            d?.SetValue(HorizontalAlignmentProperty, value);
        }

        public static string GetProgressFormat(DependencyObject d)
        {
            return d?.GetValue(ProgressFormatProperty)?.ToString();
        }

        public static void SetProgressFormat(DependencyObject d, string value)
        {
            d?.SetValue(ProgressFormatProperty, value);
        }

        public static int GetProgressValue(DependencyObject d)
        {
            return (int) d?.GetValue(ProgressValueProperty);
        }

        public static void SetProgressValue(DependencyObject d, int value)
        {
            d?.SetValue(ProgressValueProperty, value);
        }

        /// <summary>
        /// Progress is stored on the adorner instance, not on the TextBox that carries the format
        /// and value.
        /// </summary>
        public string Progress { get { return GetValue(ProgressProperty)?.ToString(); } private set { SetValue(ProgressPropertyKey, value); } }

        private FrameworkElement _progressMessageElement;

        private const double DefaultOffsetY = 4;

        public TextInputProgressAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // For a non-TextBox element, no child is created and Progress is never computed, so
            // the adorner shows nothing.
            if (AdornedElement is TextBox == false)
            {
                return;
            }

            InitTemplate();

            SetProgress();
        }

        private void InitTemplate()
        {
            TextBox textBox = AdornedElement as TextBox;
            // A MaxLength of 0 means the TextBox has no length limit, so no progress element is
            // built or replaced.
            if (textBox == null || textBox.MaxLength == 0)
            {
                return;
            }

            // Drops the previous child, if any, before building a new one, so the adorner holds at
            // most one visual child.
            RemoveVisualChild(_progressMessageElement);

            ControlTemplate template = GetTemplate(AdornedElement);

            if (template != null)
            {
                _progressMessageElement = new Control { Template = template, IsTabStop = false };
            }
            else
            {
                _progressMessageElement = CreateDefaultProgressMessageTextBlock();
            }

            AddVisualChild(_progressMessageElement);
        }

        /// <summary>
        /// Reports 0 or 1, matching whether InitTemplate built an element.
        /// </summary>
        protected override int VisualChildrenCount => _progressMessageElement == null ? 0 : 1;

        protected override Visual GetVisualChild(int index) => _progressMessageElement;

        protected override Size MeasureOverride(Size constraint)
        {
            _progressMessageElement?.Measure(constraint);

            return _progressMessageElement?.DesiredSize ?? Size.Empty;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (_progressMessageElement == null)
            {
                return finalSize;
            }

            // The first arrange at the origin gives the element an ActualWidth, which the
            // alignment maths below depends on.
            _progressMessageElement.Arrange(new Rect(finalSize));

            Rect adornedElementRect = new Rect(AdornedElement.RenderSize);

            double x;

            // Example: for a 200-wide TextBox and an 50-wide message, Center gives x = 200 − 100 −
            // 25 = 75, Right gives x = 150, and Left gives x = 0.
            switch (GetHorizontalAlignment(AdornedElement))
            {
                case HorizontalAlignment.Center:
                    x = adornedElementRect.BottomRight.X - (adornedElementRect.Width / 2) - (_progressMessageElement.ActualWidth / 2);
                    break;
                case HorizontalAlignment.Right:
                    x = adornedElementRect.BottomRight.X - _progressMessageElement.ActualWidth;
                    break;
                default:
                    x = adornedElementRect.BottomLeft.X;
                    break;
            }

            // Places the message 4 units below the TextBox's bottom edge.
            Point desiredLocation = new Point(x, adornedElementRect.Bottom + DefaultOffsetY);

            _progressMessageElement.Arrange(new Rect(desiredLocation, finalSize));

            return new Size(_progressMessageElement.ActualWidth, _progressMessageElement.ActualHeight);
        }

        private static void TemplateChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement control = d as FrameworkElement;
            if (control == null)
            {
                return;
            }

            RefreshControlAdorner(control);
        }

        private static void HorizontalAdornerAlignmentChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement control = d as FrameworkElement;
            if (control == null)
            {
                return;
            }

            RefreshControlAdorner(control);
        }

        private static void ProgressFormatChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement control = d as FrameworkElement;
            if (control == null)
            {
                return;
            }

            RefreshProgress(control);
        }

        private static void ProgressValueChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement control = d as FrameworkElement;
            if (control == null)
            {
                return;
            }

            RefreshProgress(control);
        }

        /// <summary>
        /// Builds text such as "12 / 100". The count binds one-way to Text.Length, so it follows
        /// typing without further refresh calls.
        /// </summary>
        private TextBlock CreateDefaultProgressMessageTextBlock()
        {
            Run valueRun = new Run();
            Binding valueBinding = new Binding { Source = AdornedElement, Path = new PropertyPath("Text.Length"), Mode = BindingMode.OneWay };
            valueRun.SetBinding(Run.TextProperty, valueBinding);

            Run seperatorRun = new Run(" / ");

            Run maxLengthRun = new Run();
            Binding maxLengthBinding = new Binding { Source = AdornedElement, Path = new PropertyPath("MaxLength")};
            maxLengthRun.SetBinding(Run.TextProperty, maxLengthBinding);

            return new TextBlock
            {
                Inlines =
                {
                    valueRun,
                    seperatorRun,
                    maxLengthRun
                }
            };
        }

        /// <summary>
        /// Reads the attached values straight from the TextBox. With no format set, Progress keeps
        /// its earlier value.
        /// </summary>
        private void SetProgress()
        {
            string progressFormat = (string) AdornedElement.GetValue(ProgressFormatProperty);
            if (progressFormat == null)
            {
                return;
            }

            int valueLength = (int) AdornedElement.GetValue(ProgressValueProperty);


            // Example: format "{0} left" with value 12 gives "12 left" under the current culture.
            // A malformed format makes string.Format throw FormatException.
            Progress = string.Format(CultureInfo.CurrentCulture, progressFormat, valueLength);
        }

        private static void RefreshProgress(FrameworkElement control)
        {
            // When these properties are set before the adorner exists, this lookup finds nothing
            // and the change is skipped. The constructor then picks up the current values.
            TextInputProgressAdorner controlAdorner = GetControlAdorner(control);
            if (controlAdorner == null)
            {
                return;
            }

            controlAdorner.SetProgress();
        }

        private static void RefreshControlAdorner(FrameworkElement control)
        {
            TextInputProgressAdorner controlAdorner = GetControlAdorner(control);
            controlAdorner?.InitTemplate();

            if (controlAdorner == null)
            {
                return;
            }

            controlAdorner.InvalidateVisual();
        }

        private static TextInputProgressAdorner GetControlAdorner(FrameworkElement control)
        {
            // Only an exact type match counts, and only the first such adorner in the layer is
            // refreshed.
            return AdornerLayer.GetAdornerLayer(control)?.GetAdorners(control)?.FirstOrDefault(x => x.GetType() == typeof(TextInputProgressAdorner)) as TextInputProgressAdorner;
        }
    }
}
