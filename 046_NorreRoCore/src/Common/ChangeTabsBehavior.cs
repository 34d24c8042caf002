using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// Attached behavior for TabControls. An element with Next set moves its nearest TabControl
    /// forward on Tab, and one with Previous set moves it back on Shift+Tab. Both wrap around at
    /// the ends.
    /// </summary>
    public static class ChangeTabsBehavior
    {
        #region DependencyProperty NextProperty

        /// <summary>
        /// Get the value of the <see cref="NextProperty"/> attached DependencyProperty
        /// </summary>
        public static bool GetNext(DependencyObject obj)
        {
            return (bool) obj.GetValue(NextProperty);
        }

        /// <summary>
        /// Set the value of the <see cref="NextProperty"/> attached DependencyProperty
        /// </summary>
        public static void SetNext(DependencyObject obj, bool value)
        {
            obj.SetValue(NextProperty, value);
        }

        /// <summary>
        /// <see cref="NextProperty"/> attached DependencyProperty changed handler
        /// </summary>
        /// <param name="sender">Dependency object that fired the event</param>
        /// <param name="e">Arguments for the event</param>
        private static void OnNextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var ele = (FrameworkElement)sender;

            // The changed handler runs only when the value really changes, so each switch to true
            // adds exactly one subscription and each switch to false removes it.
            if ((bool)e.NewValue)
                ele.PreviewKeyDown += NextOnPreviewKeyDown;

            else
                ele.PreviewKeyDown -= NextOnPreviewKeyDown;
        }


        /// <summary>
        /// PreviewKeyDown event handler
        /// </summary>
        /// <param name="sender">Dependency object that fired the event</param>
        /// <param name="keyEventArgs">Arguments for the event</param>
        private static void NextOnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key != Key.Tab)
                return;

            // Shift+Tab is left alone here; it belongs to the Previous behavior or to normal
            // backward navigation.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                return;

            var ele = (FrameworkElement)sender;
            if (!(bool)ele.GetValue(NextProperty))
                return;

            TabControl parentTabControl = ele.GetParent<TabControl>();
            // Going forward from the last tab wraps to the first. With 3 tabs, index 2 becomes 0.
            if (parentTabControl.SelectedIndex == parentTabControl.Items.Count - 1)
                parentTabControl.SelectedIndex = 0;
            else
                parentTabControl.SelectedIndex++;

            // Marking the key handled stops the usual Tab focus move, so only the tab switch
            // happens.
            keyEventArgs.Handled = true;
        }

        /// <summary>
        /// Identifies the Next attached DependencyProperty
        /// </summary>
        public static readonly DependencyProperty NextProperty =
            DependencyProperty.RegisterAttached(
                "Next",
                typeof(bool),
                typeof(ChangeTabsBehavior),
                new PropertyMetadata(false, OnNextChanged));
        #endregion

        #region DependencyProperty PreviousProperty

        /// <summary>
        /// Get the value of the <see cref="PreviousProperty"/> attached DependencyProperty
        /// </summary>
        public static bool GetPrevious(DependencyObject obj)
        {
            return (bool) obj.GetValue(PreviousProperty);
        }

        /// <summary>
        /// Set the value of the <see cref="PreviousProperty"/> attached DependencyProperty
        /// </summary>
        public static void SetPrevious(DependencyObject obj, bool value)
        {
            obj.SetValue(PreviousProperty, value);
        }

        /// <summary>
        /// <see cref="PreviousProperty"/> attached DependencyProperty changed handler
        /// </summary>
        /// <param name="sender">Dependency object that fired the event</param>
        /// <param name="e">Arguments for the event</param>
        private static void OnPreviousChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var ele = (FrameworkElement)sender;

            if ((bool)e.NewValue)
                ele.PreviewKeyDown += PreviousOnPreviewKeyDown;

            else
                ele.PreviewKeyDown -= PreviousOnPreviewKeyDown;
        }
        /// <summary>
        /// Handles PreviewKeyDown for Previous and reacts only to Shift+Tab.
        /// </summary>
        private static void PreviousOnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key != Key.Tab)
                return;

            // Plain Tab is left to the Next behavior.
            if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                return;

            var ele = (FrameworkElement)sender;
            if (!(bool)ele.GetValue(PreviousProperty))
                return;

            TabControl parentTabControl = ele.GetParent<TabControl>();
            // Going back from the first tab wraps to the last. With 3 tabs, index 0 becomes 2.
            if (parentTabControl.SelectedIndex == 0)
                parentTabControl.SelectedIndex = parentTabControl.Items.Count - 1;
            else
                parentTabControl.SelectedIndex--;

            keyEventArgs.Handled = true;
        }
        #endregion

        /// <summary>
        /// Identifies the Previous attached DependencyProperty
        /// </summary>
        public static readonly DependencyProperty PreviousProperty =
            DependencyProperty.RegisterAttached(
                "Previous",
                typeof(bool),
                typeof(ChangeTabsBehavior),
                new PropertyMetadata(false, OnPreviousChanged));
    }
}
