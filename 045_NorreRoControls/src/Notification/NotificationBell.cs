/*
 * Toggle button that sets itself unchecked whenever its DataContext changes.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace NorreRo.Controls.Notification
{

    public class NotificationBell : ToggleButton
    {
        public NotificationBell()
        {
            this.DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Resetting here means a checked state does not carry over to a new data context.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsChecked = false;
        }
    }
}
