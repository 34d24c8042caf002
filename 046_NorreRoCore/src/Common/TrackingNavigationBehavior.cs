using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace NorreRo.Core.Common
{
    /// <summary>
    /// A mechanism for tracking movement through a user's view of a given TestPointIndex.
    /// </summary>
    public sealed class TrackingNavigationBehavior
    {
        /// <summary>
        /// Static fields hold one focus position shared by every tracked element in the
        /// application.
        /// </summary>
        internal static TestPointIndex _current = null;
        internal static TestPointIndex _previous = null;
        internal static List<TestPointIndex> _requiredNavigation = new List<TestPointIndex>();

        /// <summary>
        /// The TestPointIndex tracked for the element the property is attached to
        /// </summary>
        public static readonly DependencyProperty TrackingIndexProperty =
            DependencyProperty.RegisterAttached("TrackingIndex", typeof(TestPointIndex), typeof(TrackingNavigationBehavior),
                new PropertyMetadata(null, OnTrackingIndexChanged));

        /// <summary>
        /// Required index that must be viewed by the user.  This will toggle the field that is required for navigation.
        /// On first navigation to the field, the field will no longer be required.
        /// </summary>
        public static readonly DependencyProperty RequiredTrackingIndexProperty =
            DependencyProperty.RegisterAttached("RequiredTrackingIndex", typeof(TestPointIndex), typeof(TrackingNavigationBehavior),
                new PropertyMetadata(null, OnRequiredTrackingIndexChanged));

        /// <summary>
        /// Toggles to true if the user has navigated through readings down the list.
        /// Using a screen with 10 TPs on it as an example:
        /// If the user navigates up from on the field associated with TestPointIndex 9 to the field for TestPointIndex 0, this value will be false.
        /// If the user remains at the field associated with TestPointIndex 9,this value will be false.
        /// </summary>
        public static bool NavigatedForward
        {
            get
            {
                // True on the first tracked focus after a reset, or when the focused index exceeds
                // the one just left; false while nothing tracked holds focus.
                return (_current != null && _previous == null) || (_current != null && _previous != null && _current > _previous);
            }
        }

        /// <summary>
        /// Indicates if the user has tabbed down to advance navigation
        /// </summary>
        public static bool TabbedForward { get; private set; }

        private static void OnRequiredTrackingIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs the plain-index handling first, so any matching entry it removes is gone before
            // the new required index is added.
            OnTrackingIndexChanged(d, e);

            if (e.NewValue is TestPointIndex requiredValue)
            {
                _requiredNavigation.Add(requiredValue);
            }
        }

        private static void OnTrackingIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any index change on any element discards the shared focus history.
            ResetTracking();

            // Detaching before attaching keeps repeated index changes on one element from stacking
            // handlers.
            DisableTracking(d);

            var value = e.NewValue;

            if (value is TestPointIndex tpValue)
            {
                _requiredNavigation.RemoveAll(x => x == tpValue);

                EnableTracking(d);
            }
        }

        public static TestPointIndex GetTrackingIndex(DependencyObject obj) => (TestPointIndex)obj.GetValue(TrackingIndexProperty);

        public static void SetTrackingIndex(DependencyObject obj, int? value) => obj.SetValue(TrackingIndexProperty, value.HasValue ? new TestPointIndex(value.Value) : null);

        public static TestPointIndex GetRequiredTrackingIndex(DependencyObject obj) => (TestPointIndex)obj.GetValue(RequiredTrackingIndexProperty);

        public static void SetRequiredTrackingIndex(DependencyObject obj, int? value) => obj.SetValue(RequiredTrackingIndexProperty, value.HasValue ? new TestPointIndex(value.Value) : null);

        public static bool NavigatedForwardRelativeTo(int? index, bool includingRequired = false) => NavigatedForward && ForwardRelativeTo(index, includingRequired);

        /// <summary>
        /// True only when the caller marks this as last, the field just left was the last test
        /// point, and that exit was a forward Tab.
        /// </summary>
        public static bool TabbedForwardRelativeTo(bool last) => last && _previous != null && _previous.IsLastTestPoint && TabbedForward;

        private static bool ForwardRelativeTo(int? index, bool includingRequired = false)
        {
            // A null index makes the check pass unconditionally.
            TestPointIndex primaryIndex = index.HasValue ? new TestPointIndex(index.Value) : null;

            // With includingRequired, an index still listed as required blocks the forward result.
            return (!index.HasValue || _current > primaryIndex) && (!index.HasValue || !includingRequired || !_requiredNavigation.Contains(primaryIndex));
        }

        public static void ResetTracking()
        {
            _current = null;
            _previous = null;
        }

        private static void EnableTracking(Object d)
        {
            if (!(d is FrameworkElement element))
            {
                return;
            }

            element.PreviewGotKeyboardFocus += SetNavigatedTo;
            element.PreviewLostKeyboardFocus += SetNavigatedFrom;

            // Remove-then-add keeps a single Unloaded handler however often tracking is enabled.
            element.Unloaded -= DisposeTracking;
            element.Unloaded += DisposeTracking;
        }

        private static void DisableTracking(Object d)
        {
            if (!(d is UIElement element))
            {
                return;
            }

            element.PreviewGotKeyboardFocus -= SetNavigatedTo;
            element.PreviewLostKeyboardFocus -= SetNavigatedFrom;
        }

        private static void DisposeTracking(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            DisableTracking(element);

            // After unload the element stays untracked, even if reloaded, until its index is set
            // again.
            element.Unloaded -= DisposeTracking;
        }

        private static void SetNavigatedFrom(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!(sender is UIElement element))
            {
                return;
            }

            var tpValue = GetTrackingIndex(element);

            // Elements carrying only a required index do not update the previous position.
            if (tpValue != null)
            {
                _previous = tpValue;
                // Cleared so NavigatedForward stays false until another tracked element takes
                // focus.
                _current = null;
            }

            // Read at focus loss: Shift+Tab or a mouse click yields false.
            TabbedForward = Keyboard.PrimaryDevice.IsKeyDown(Key.Tab) && !Keyboard.PrimaryDevice.Modifiers.HasFlag(ModifierKeys.Shift);
        }

        private static void SetNavigatedTo(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!(sender is UIElement element))
            {
                return;
            }

            // Falls back to the required index; null if the element has neither.
            _current = GetTrackingIndex(element) ?? GetRequiredTrackingIndex(element);

            // Remove the required index current so that if user navigates back up and tabs down again you continue at your last position.
            var requiredIndex = GetRequiredTrackingIndex(element);

            if (requiredIndex != null)
            {
                var value = requiredIndex;

                _requiredNavigation.RemoveAll(x => x == value);
            }
        }
    }
}
