/*
 * Placeholder that re-measures and re-arranges its parent to the adorned element's rendered size
 * each time that element resizes. It unsubscribes from the size event when it is unloaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Common
{
    public class CustomAdornedElementPlaceholder : AdornedElementPlaceholder
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Unloaded += CustomAdornedElementPlaceholder_Unloaded;
            // Only a FrameworkElement raises SizeChanged, so other adorned elements are not
            // tracked.
            if (AdornedElement is FrameworkElement fEle)
                fEle.SizeChanged += FEle_SizeChanged;
        }

        private void CustomAdornedElementPlaceholder_Unloaded(object sender, RoutedEventArgs e)
        {
            if (AdornedElement is FrameworkElement fEle)
                fEle.SizeChanged -= FEle_SizeChanged;

            // The handler also detaches itself, so it runs once.
            Unloaded -= CustomAdornedElementPlaceholder_Unloaded;
        }

        private void FEle_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (Parent is UIElement fParent)
            {
                // The parent is measured and arranged at the new RenderSize so the adorner follows
                // the element's new size.
                fParent.Measure(AdornedElement.RenderSize);
                fParent.Arrange(new Rect(new Point(0, 0), AdornedElement.RenderSize));
            }
        }
    }
}
