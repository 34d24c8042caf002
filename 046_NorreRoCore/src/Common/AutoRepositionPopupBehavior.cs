/*
 * Keeps a Popup aligned with its placement target. The base behavior listens to the target's
 * LayoutUpdated and the main window's LocationChanged. While the popup is open, it queues a nudge
 * of HorizontalOffset so the popup recomputes its position. The derived behavior first checks
 * whether the adorned element under the target can be clicked. If not, it closes the popup and
 * remembers doing so, and later layout passes leave it closed until the element is clickable
 * again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace NorreRo.Core.Common
{
    public class AutoRepositionPopupBehavior : Behavior<Popup>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            // Handlers are attached only when PlacementTarget is already set at attach time.
            if (AssociatedObject.PlacementTarget != null)
            {
                AssociatedObject.PlacementTarget.LayoutUpdated += LayoutUpdatedHandler;
                Application.Current.MainWindow.LocationChanged += LayoutUpdatedHandler;
            }
        }

        private void LayoutUpdatedHandler(object sender, EventArgs e)
        {
            OnLayoutUpdated();
        }

        protected virtual void OnLayoutUpdated()
        {
            if (AssociatedObject.IsOpen)
            {
                ResetPopup();
            }
        }

        private void ResetPopup()
        {
            // The nudge is queued at Loaded priority so it runs after the pending layout pass.
            // With no current application, nothing is queued.
            Application.Current?.Dispatcher?.BeginInvoke(new Action(
                () =>
                {
                    var minContentOffset = 0.1;
                    // Adding and then removing 0.1 leaves the offset unchanged but makes the popup
                    // recompute its placement.
                    AssociatedObject.HorizontalOffset += minContentOffset;
                    AssociatedObject.HorizontalOffset -= minContentOffset;
                }), DispatcherPriority.Loaded);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (AssociatedObject.PlacementTarget != null)
            {
                AssociatedObject.PlacementTarget.LayoutUpdated -= LayoutUpdatedHandler;
                Application.Current.MainWindow.LocationChanged -= LayoutUpdatedHandler;
            }
        }
    }

    /// <summary>
    /// Behavior which allows to completely close the popup, when the display target is no longer clickable.
    /// </summary>
    public sealed class AutoRepositionInBoundariesPopupBehavior : AutoRepositionPopupBehavior
    {
        private bool _forceClosedUnclickable;
        private readonly Lazy<UIElement> _adornedElement;

        public AutoRepositionInBoundariesPopupBehavior()
        {
            // Lazy looks up the adorned element once and caches the result, null included. It
            // takes a PlacementTarget that either is or contains an AdornedElementPlaceholder.
            _adornedElement = new Lazy<UIElement>(() =>
            {
                var adorned = AssociatedObject.PlacementTarget as AdornedElementPlaceholder ??
                              AssociatedObject.PlacementTarget.FindChildren<AdornedElementPlaceholder>()?.FirstOrDefault();

                return adorned?.AdornedElement;
            });
        }

        protected override void OnLayoutUpdated()
        {
            bool IsClickable()
            {
                if (AssociatedObject?.PlacementTarget == null)
                    return false;

                var wnd = Window.GetWindow(AssociatedObject.PlacementTarget);
                if (wnd == null)
                    wnd = Application.Current?.MainWindow;

                // Without an adorned element there is nothing to test, so the popup is left as it is.
                if (_adornedElement.Value == null)
                    return true;

                return wnd.IsElementClickable(_adornedElement.Value, _adornedElement.Value.GetType()).Item2;
            }

            // otherwise property "IsOpen" has been changed from the outside
            if (_forceClosedUnclickable && !IsClickable())
                return;

            // Reached when the popup was not force-closed, or when its element is clickable again.
            _forceClosedUnclickable = false;

            // SetCurrentValue doesn't automatically updates binding source, force update with this statement
            AssociatedObject.GetBindingExpression(Popup.IsOpenProperty)?.UpdateTarget();

            // UpdateTarget above restores IsOpen from its binding, so a bound true reopens the
            // popup before this check may close it again.
            if (AssociatedObject.IsOpen && !IsClickable())
            {
                AssociatedObject.SetCurrentValue(Popup.IsOpenProperty, false);
                _forceClosedUnclickable = true;
            }
            else
            {
                base.OnLayoutUpdated();
            }
        }
    }
}
