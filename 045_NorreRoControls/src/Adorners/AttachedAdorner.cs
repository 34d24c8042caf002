/*
 * Attaches an adorner of a chosen type to a FrameworkElement once that element has loaded. Setting
 * the attached Adorner property to a Type subscribes a Loaded handler. On load, the handler
 * unsubscribes itself, looks up the element's adorner layer, and creates the type through
 * Activator with the element as the only constructor argument. If the result is an Adorner, it is
 * added to that layer.
 */
using System;
using System.Windows;
using System.Windows.Documents;

namespace NorreRo.Controls.Adorners
{
    public static class AttachedAdorner
    {
        public static readonly DependencyProperty AdornerProperty =
            DependencyProperty.RegisterAttached("Adorner", typeof(Type), typeof(AttachedAdorner),
                new FrameworkPropertyMetadata(default(Type), AdornerChanged));

        public static Type GetAdorner(DependencyObject d)
        {
            return (Type)d?.GetValue(AdornerProperty);
        }

        public static void SetAdorner(DependencyObject d, Type value)
        {
            d?.SetValue(AdornerProperty, value);
        }

        private static void AdornerChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is FrameworkElement control == false)
            {
                return;
            }

            // Subscribing here rather than adding the adorner at once defers the work until the
            // element is in a visual tree, where an adorner layer can be found.
            control.Loaded += LoadedHandler;
        }

        private static void LoadedHandler(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement control == false)
            {
                return;

            }

            // Removing the handler first makes a later Loaded event, for example after
            // reparenting, skip adding the adorner again.
            control.Loaded -= LoadedHandler;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(control);
            // With no adorner layer above the element, nothing is added, and because the handler
            // is already removed there is no retry.
            if (layer == null)
            {
                return;

            }

            // The type needs a public constructor that takes the element. A type that is not an
            // Adorner gives null, so nothing is added.
            Adorner adorner = Activator.CreateInstance(GetAdorner(control), control) as Adorner;
            if (adorner == null)
            {
                return;

            }

            layer.Add(adorner);
        }

    }
}
