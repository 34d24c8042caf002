/*
 * Code-behind for the weight set grid styles that shows a row's "InfoPopup" at the mouse cursor
 * while the pointer is over the row and closes it when the pointer leaves. Both handlers find the
 * popup with FindChild, a depth-first search of the row's visual tree. If the row has no such
 * popup, the handlers do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.View.AllWeightSets
{
    public partial class GridStyles : ResourceDictionary
    {
        private void DataGridRow_MouseMove(object sender, MouseEventArgs e)
        {
            var row = sender as FrameworkElement;
            if (row == null)
                return;
            var popup = FindChild<Popup>(sender as DependencyObject, "InfoPopup");
            if (popup == null)
                return;
            // The popup is opened before its size is read, so the child's DesiredSize below can
            // reflect a measured layout.
            if (!popup.IsOpen)
                popup.IsOpen = true;
            double containerWidth = row.ActualWidth;
            double popUpWidth = popup.Child.DesiredSize.Width;
            Point popUpPosition = e.GetPosition(sender as IInputElement);
            // The popup flips to the left of the cursor when it would pass the row's right edge;
            // for a 500 wide row, a 200 wide popup and cursor X 400, 600 > 500, so the offset
            // becomes 200.
            bool rightPopUp = popUpPosition.X + popUpWidth > containerWidth;
            popup.HorizontalOffset = rightPopUp ? popUpPosition.X - popUpWidth : popUpPosition.X;
            popup.VerticalOffset = popUpPosition.Y;
        }

        /// <summary>
        /// Returns the first match in depth-first order, or null. A null or empty childName matches
        /// any element of type T.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
            where T: DependencyObject
        {
            if (parent == null)
                return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // Only children of another type are searched recursively, so an element of type T
                // with a different name hides its own descendants from the search.
                if (!(child is T childType))
                {
                    foundChild = FindChild<T>(child, childName);

                    if (foundChild != null)
                        break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;

                    if (frameworkElement?.Name == childName)
                    {
                        foundChild = (T) child;
                        break;
                    }
                }
                else
                {
                    foundChild = (T) child;
                    break;
                }
            }

            return foundChild;
        }

        private void DataGridRow_MouseLeave(object sender, MouseEventArgs e)
        {
            var popup = FindChild<Popup>(sender as DependencyObject, "InfoPopup");
            if (popup == null)
                return;
            // Any local value on IsOpen is cleared before the popup is set closed.
            popup.ClearValue(Popup.IsOpenProperty);
            popup.IsOpen = false;
        }
    }
}
