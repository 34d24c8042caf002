/*
 * Finds the nearest ancestor of a requested type by climbing parent links from a WPF element. The
 * starting element itself is never returned, and null comes back once the top of the tree is
 * reached.
 */
using System.Windows;
using System.Windows.Media;

namespace NorreRo.Engine.Extensions
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// Follows visual-tree parents only, in a loop rather than by recursion.
        /// </summary>
        public static T FindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            while (true)
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);
                if (parentObject == null) return null;
                if (parentObject is T parent) return parent;
                child = parentObject;
            }
        }

        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = child.GetParentObject();
            if (parentObject == null) return null;
            return parentObject is T parent 
                ? parent 
                : TryFindParent<T>(parentObject);
        }

        /// <summary>
        /// VisualTreeHelper.GetParent accepts only Visual or Visual3D objects. Content elements
        /// therefore try their content parent first and then their logical Parent.
        /// </summary>
        public static DependencyObject GetParentObject(this DependencyObject child)
        {
	        if (child == null) return null;
	        if (child is ContentElement contentElement)
	        {
		        DependencyObject parent = ContentOperations.GetParent(contentElement);
		        if (parent != null) return parent;
		        return contentElement is FrameworkContentElement fce ? fce.Parent : null;
	        }
	        return VisualTreeHelper.GetParent(child);
        }
    }
}
