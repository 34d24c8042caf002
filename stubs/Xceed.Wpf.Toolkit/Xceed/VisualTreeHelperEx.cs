// Stand-in for the Extended WPF Toolkit's visual tree helper (namespace
// Xceed.Wpf.Toolkit.Core.Utilities), not served by any registry. Only the member the program's
// template selectors call.
using System.Windows;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit.Core.Utilities
{
    public static class VisualTreeHelperEx
    {
        /// <summary>
        /// The nearest visual ancestor of the given type, or null when there is none.
        /// </summary>
        public static T FindAncestorByType<T>(DependencyObject element) where T : DependencyObject
        {
            for (var parent = element == null ? null : VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T found)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
