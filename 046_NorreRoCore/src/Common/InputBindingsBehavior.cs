/*
 * Moves an element's input bindings up to its window while the element is loaded, so the gestures
 * work anywhere in that window, and hands them back on unload. Setting the attached property wires
 * the Loaded and Unloaded handlers. Loaded snapshots the element's bindings into a tracking
 * record, adds them to the window and empties the element. Unloaded restores them, drops the
 * record and sweeps out records whose element has been garbage collected. The static dictionary is
 * shared by every element that uses the behaviour.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace NorreRo.Core.Common
{
    public static class InputBindingsBehavior
    {
        /// <summary>
        /// Keyed by the element's GetHashCode, with one record per key; a record lives from the
        /// first Loaded until the matching Unloaded, or until the sweep finds its element
        /// collected.
        /// </summary>
        private static readonly Dictionary<int, InputBindingsTrackingData> _trackingInputBindings = new Dictionary<int, InputBindingsTrackingData>();

        public static readonly DependencyProperty PropagateInputBindingsToWindowProperty = DependencyProperty.RegisterAttached(
            "PropagateInputBindingsToWindow",
            typeof(bool),
            typeof(InputBindingsBehavior),
            new PropertyMetadata(false, OnPropagateInputBindingsToWindowChanged));

        public static bool GetPropagateInputBindingsToWindow(FrameworkElement obj)
        {
            return (bool)obj.GetValue(PropagateInputBindingsToWindowProperty);
        }

        public static void SetPropagateInputBindingsToWindow(FrameworkElement obj, bool value)
        {
            obj.SetValue(PropagateInputBindingsToWindowProperty, value);
        }

        private static void OnPropagateInputBindingsToWindowChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(d is FrameworkElement element))
            {
                return;
            }

            // Handlers are removed before being added, so toggling never stacks them; loading only
            // propagates while the property is true, and unloading still returns any moved bindings.
            element.Loaded -= PropagateElementBindings;
            element.Unloaded -= ClearElementPropagatedBindings;
            if (e.NewValue is bool enabled && enabled)
            {
                element.Loaded += PropagateElementBindings;
            }
            element.Unloaded += ClearElementPropagatedBindings;
        }

        private static void PropagateElementBindings(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            // An element that is not inside a window gets no record and keeps its own bindings.
            var window = Window.GetWindow(element);
            if (window == null)
            {
                return;
            }

            // On a repeated Loaded while the record still exists, the stored list is reused
            // instead of re-reading element.InputBindings, which the previous Loaded emptied.
            if (!_trackingInputBindings.TryGetValue(element.GetHashCode(), out var data))
            {
                data = new InputBindingsTrackingData(
                    new System.WeakReference<FrameworkElement>(element),
                    window,
                    element.InputBindings.Cast<InputBinding>().ToList());
                _trackingInputBindings.Add(element.GetHashCode(), data);
            }

            foreach (var inputBinding in data.InputBindings)
            {
                data.TargetWindow?.InputBindings.Add(inputBinding);
            }

            // Clearing the element keeps each moved gesture registered only once, on the window.
            element.InputBindings.Clear();
        }

        private static void ClearElementPropagatedBindings(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            var elementHash = element.GetHashCode();

            if (!_trackingInputBindings.TryGetValue(elementHash, out var data))
            {
                return;
            }

            // Each binding goes back to the element and is removed from the window recorded at
            // Loaded, not from whatever window holds the element now.
            foreach (var inputBinding in data.InputBindings)
            {
                element.InputBindings.Add(inputBinding);
                data.TargetWindow?.InputBindings.Remove(inputBinding);
            }

            data.InputBindings.Clear();
            _trackingInputBindings.Remove(elementHash);

            // Every Unloaded also runs the sweep, so records of elements collected without an
            // Unloaded are removed at that point.
            CleanupLeftoverBindings(_trackingInputBindings);
        }

        private static void CleanupLeftoverBindings(Dictionary<int, InputBindingsTrackingData> trackingInputBindings)
        {
            // The keys are copied to a list first because entries are removed inside the loop.
            foreach (var key in trackingInputBindings.Keys.ToList())
            {
                if (trackingInputBindings.TryGetValue(key, out var data)
                    && !data.ElementReference.TryGetTarget(out var __))
                {
                    //Reference has been collected
                    foreach (var inputBinding in data.InputBindings)
                    {
                        data.TargetWindow?.InputBindings.Remove(inputBinding);
                    }

                    data.InputBindings.Clear();
                    trackingInputBindings.Remove(key);
                }
            }
        }
    }

    /// <summary>
    /// Holds the element by weak reference so the static dictionary does not keep it alive, along
    /// with the window that received the bindings and the moved bindings themselves.
    /// </summary>
    internal class InputBindingsTrackingData
    {
        public System.WeakReference<FrameworkElement> ElementReference { get; }

        public Window TargetWindow { get; }

        public List<InputBinding> InputBindings { get; }

        public InputBindingsTrackingData(
            System.WeakReference<FrameworkElement> elementReference,
            Window targetWindow,
            List<InputBinding> inputBindings)
        {
            ElementReference = elementReference;
            TargetWindow = targetWindow;
            InputBindings = inputBindings;
        }
    }
}
