/*
 * Attached Enable flag that is inherited through the parent chain: the value comes from the
 * nearest element, itself included, that has it set locally or effectively true.
 */
using System.Windows;

namespace NorreRo.Core.Common
{
    public sealed class ControlOverlay
    {
        /// <summary>
        /// <see cref="EnableProperty"/> enables a control overlay when set to <c>true</c>.
        /// </summary>
        public static readonly DependencyProperty EnableProperty =
                    DependencyProperty.RegisterAttached(
                        name: "Enable",
                        propertyType: typeof(bool),
                        ownerType: typeof(ControlOverlay),
                        defaultMetadata: new UIPropertyMetadata(defaultValue: false));

        public static bool GetEnable(DependencyObject obj)
        {
            // Example: the element has no value, its parent sets false locally and the grandparent
            // true; the result is false, taken from the parent.
            for (DependencyObject current = obj; current != null; current = current.GetParent())
            {
                if (HasEnableSet(current))
                    return (bool)current.GetValue(EnableProperty);
            }
            // With no setting anywhere up the chain the result is false, the registered default.
            return false;
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        /// <summary>
        /// True when a local value exists or the effective value is true, so a true from a style
        /// also counts as set.
        /// </summary>
        public static bool HasEnableSet(DependencyObject obj) =>
            obj.ReadLocalValue(EnableProperty) != DependencyProperty.UnsetValue || (bool)obj.GetValue(EnableProperty);
    }
}
