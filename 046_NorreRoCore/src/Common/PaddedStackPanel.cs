/*
 * A StackPanel that spaces its children by binding each one's Margin to ItemPadding once the panel
 * is initialized. Because the margins are bound rather than copied, a later change to ItemPadding
 * reaches every bound child. The first child is skipped and keeps its own margin. Children added
 * after initialization get no binding.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace NorreRo.Core.Common
{
    public class PaddedStackPanel : StackPanel
    {
        private static readonly DependencyProperty ItemPaddingProperty =
            DependencyProperty.Register("ItemPadding",
                                       typeof(Thickness),
                                       typeof(PaddedStackPanel),
                                       new UIPropertyMetadata(new Thickness(0), OnItemPaddingChanged));

        private static void OnItemPaddingChanged(
            DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            PaddedStackPanel panel = dependencyObject as PaddedStackPanel;
            // The margins already follow ItemPadding through their bindings; UpdateLayout forces
            // an immediate layout pass.
            if (panel != null)
                panel.UpdateLayout();
        }

        public Thickness ItemPadding
        {
            get { return (Thickness)GetValue(ItemPaddingProperty); }
            set { SetValue(ItemPaddingProperty, value); }
        }

        private static readonly DependencyProperty IncludeOuterPaddingProperty =
            DependencyProperty.Register("IncludeOuterPadding",
                                       typeof(bool),
                                       typeof(PaddedStackPanel),
                                       new UIPropertyMetadata(false, OnIncludeOuterPaddingChanged));

        private static void OnIncludeOuterPaddingChanged(
            DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            PaddedStackPanel panel = dependencyObject as PaddedStackPanel;
            if (panel != null)
                panel.UpdateLayout();
        }

        public bool IncludeOuterPadding
        {
            get { return (bool)GetValue(IncludeOuterPaddingProperty); }
            set { SetValue(IncludeOuterPaddingProperty, value); }
        }

        public PaddedStackPanel()
        {
            Initialized += OnInitialized;
            IncludeOuterPadding = false;
        }

        private void BindPadding(DependencyObject obj)
        {
            // Finds Margin as a dependency property on the child so it can be bound to this
            // panel's ItemPadding. The binding replaces any margin the child set locally.
            var property = GetProperty(obj, "Margin");
            Binding binding = new Binding { Source = this, Path = new PropertyPath("ItemPadding") };
            BindingOperations.SetBinding(obj, property, binding);
        }

        private void OnInitialized(object sender, System.EventArgs eventArgs)
        {
            int count = VisualTreeHelper.GetChildrenCount(this);
            // The loop starts at 1. Example with children A, B and C: only B and C take
            // ItemPadding as their margin, and A keeps its own.
            for (int i = 1; i < count; i++)
            {
                var obj = VisualTreeHelper.GetChild(this, i) as UIElement;
                if (obj != null)
                    BindPadding(obj);
            }
        }

        /// <summary>
        /// Returns null when the object has no dependency property with that name.
        /// </summary>
        protected static DependencyProperty GetProperty(DependencyObject dependencyObject, string property)
        {
            return TypeDescriptor.GetProperties(dependencyObject)
                .Cast<PropertyDescriptor>()
                .Select(propertyDescriptor => DependencyPropertyDescriptor.FromProperty(propertyDescriptor))
                .Where(dpd => dpd != null && dpd.Name == property)
                .Select(dpd => dpd.DependencyProperty)
                .FirstOrDefault();
        }
    }
}
