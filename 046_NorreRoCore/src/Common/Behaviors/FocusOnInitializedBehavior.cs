/*
 * Gives the attached element keyboard focus when it raises Initialized, but only if CanFocus is
 * true. With the default of false, attaching the behavior has no effect.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace NorreRo.Core.Common.Behaviors
{
    public class FocusOnInitializedBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Backed by a dependency property so CanFocus can be set or bound in markup. Its default
        /// is false.
        /// </summary>
        public static readonly DependencyProperty CanFocusProperty =
                DependencyProperty.Register("CanFocus", typeof(bool), typeof(FocusOnInitializedBehavior), new PropertyMetadata(false));

        protected override void OnAttached()
        {
            AssociatedObject.Initialized += AssociatedObject_Initialized;
            base.OnAttached();
        }

        private void AssociatedObject_Initialized(object sender, EventArgs e)
        {
            // The flag is read only when Initialized fires, so a value that arrives later does not
            // move focus through this handler.
            if (CanFocus)
            {
                AssociatedObject.Focus();
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        public bool CanFocus
        {
            get { return (bool)GetValue(CanFocusProperty); }
            set { SetValue(CanFocusProperty, value); }
        }
    }
}
