using System.Windows;
using System.Windows.Input;

namespace PRIRONOR.WPF.MVVM.Controls
{
    /// <summary>
    /// Placed inside a panel, it makes that panel a focus group whose focus is kept by hand: the panel
    /// becomes a focus scope that remembers the element last focused in it, and when the panel itself
    /// gets keyboard focus, the focus goes back to that element (or to the first focusable one).
    /// The element itself takes no room and no focus.
    /// </summary>
    public class ManualFocusGroup : FrameworkElement
    {
        private UIElement _group;

        public ManualFocusGroup()
        {
            Visibility = Visibility.Collapsed;
            Focusable = false;
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            if (_group != null) _group.GotKeyboardFocus -= OnGroupGotKeyboardFocus;
            _group = VisualParent as UIElement;
            if (_group == null) return;
            FocusManager.SetIsFocusScope(_group, true);
            _group.GotKeyboardFocus += OnGroupGotKeyboardFocus;
        }

        private void OnGroupGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!ReferenceEquals(e.NewFocus, _group)) return;
            if (FocusManager.GetFocusedElement(_group) is IInputElement last && !ReferenceEquals(last, _group))
                Keyboard.Focus(last);
            else
                _group.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }
    }
}
