/*
 * Defers a plain Tab move out of the attached element. A Tab press with no modifiers sets a flag,
 * and the element's next LostFocus consumes that flag. It then posts a callback at ApplicationIdle
 * priority, which refocuses the element that lost focus and moves focus to the next element. The
 * flag is the only link between the two handlers, so a KeyDown must come before the LostFocus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace NorreRo.FLV.Behaviors
{
    public class DelayedNextFocusNavigationBehavior
        : Behavior<DependencyObject>
    {
        private bool _delayedTabNavigated;
        private bool _tabNavigationHandled;

        protected override void OnAttached()
        {
            base.OnAttached();
            var element = this.AssociatedObject as UIElement;
            element.KeyDown += this.Element_KeyDown;
            element.LostFocus += this.DelayNextFocusHandling;
        }

        private void Element_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                if (this._tabNavigationHandled)
                {
                    this._tabNavigationHandled = false;
                }
                else
                {
                    this._delayedTabNavigated = true;
                }
            }
        }

        private void DelayNextFocusHandling(object sender, RoutedEventArgs e)
        {
            if (this._delayedTabNavigated)
            {
                // Marking the routed event handled stops it reaching handlers further up. Clearing
                // the flag first limits each Tab press to one deferred move.
                e.Handled = true;
                this._delayedTabNavigated = false;

                Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                {
                    var ne = new TraversalRequest(FocusNavigationDirection.Next);
                    var elementWithFocus = e.OriginalSource as UIElement;

                    // Focus goes back on the original source before MoveFocus, because MoveFocus
                    // traverses from that element.
                    elementWithFocus.Focus();
                    elementWithFocus.MoveFocus(ne);
                }
                ), DispatcherPriority.ApplicationIdle);
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (this.AssociatedObject is not FrameworkElement fe)
                return;

            fe.LostFocus -= this.DelayNextFocusHandling;
            fe.KeyDown -= this.Element_KeyDown;
        }
    }
}
