/*
 * A WrapPanel that gives every child the same margin by binding each child's Margin to ItemPadding
 * when the panel is initialized. Because the margins are bound rather than copied, a later change
 * to ItemPadding reaches all of those children. Children added after initialization are not bound.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace NorreRo.Core.Common
{
    public class PaddedWrapPanel : WrapPanel
    {
        private static readonly DependencyProperty ItemPaddingProperty =
            DependencyProperty.Register("ItemPadding",
                                       typeof(Thickness),
                                       typeof(PaddedWrapPanel),
                                       new UIPropertyMetadata(new Thickness(0), OnItemPaddingChanged));

        private static void OnItemPaddingChanged(
            DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            PaddedWrapPanel panel = dependencyObject as PaddedWrapPanel;
            // The bound margins already carry the new value; UpdateLayout forces an immediate
            // layout pass.
            if (panel != null)
                panel.UpdateLayout();
        }

        public Thickness ItemPadding
        {
            get { return (Thickness)GetValue(ItemPaddingProperty); }
            set { SetValue(ItemPaddingProperty, value); }
        }

        public PaddedWrapPanel()
        {
            Initialized += OnInitialized;
        }

        private void BindPadding(DependencyObject obj)
        {
            // Finds Margin as a dependency property by name so it can be bound to ItemPadding; the
            // binding replaces any margin the child set locally.
            var property = GetProperty(obj, "Margin");
            Binding binding = new Binding { Source = this, Path = new PropertyPath("ItemPadding") };
            BindingOperations.SetBinding(obj, property, binding);
        }

        private void OnInitialized(object sender, System.EventArgs eventArgs)
        {
            int count = VisualTreeHelper.GetChildrenCount(this);
            // The loop starts at 0, so the first child is padded too. Example: an ItemPadding of 4
            // puts 4 units on each side of every child, so neighbours end up 8 apart.
            for (int i = 0; i < count; i++)
            {
                var obj = VisualTreeHelper.GetChild(this, i) as UIElement;
                if (obj != null)
                    BindPadding(obj);
            }
        }

        protected static DependencyProperty GetProperty(DependencyObject dependencyObject, string property)
        {
            // Returns null when the object has no dependency property with that name.
            return TypeDescriptor.GetProperties(dependencyObject)
                .Cast<PropertyDescriptor>()
                .Select(propertyDescriptor => DependencyPropertyDescriptor.FromProperty(propertyDescriptor))
                .Where(dpd => dpd != null && dpd.Name == property)
                .Select(dpd => dpd.DependencyProperty)
                .FirstOrDefault();
        }
    }
}
