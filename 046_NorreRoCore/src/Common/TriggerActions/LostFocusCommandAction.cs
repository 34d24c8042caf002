/*
 * Runs a bound command when its trigger fires, unless the trigger is a lost-focus event and
 * keyboard focus is still inside a group element. Invoke passes the event args to
 * TriggerEventHandled, which asks HasKeyboardFocusWithin about FocusGroupElement, or the event
 * source if that is unset; only when focus has left does Command run with CommandParameter.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace NorreRo.Core.Common.TriggerActions
{
    public sealed class LostFocusCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(LostFocusCommandAction), null);
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(LostFocusCommandAction), null);
        /// <summary>
        /// When left null, the element that raised the event serves as the group.
        /// </summary>
        public static readonly DependencyProperty FocusGroupElementProperty = DependencyProperty.Register(nameof(FocusGroupElement), typeof(UIElement), typeof(LostFocusCommandAction), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public UIElement FocusGroupElement
        {
            get { return (UIElement)GetValue(FocusGroupElementProperty); }
            set { SetValue(FocusGroupElementProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            if (TriggerEventHandled(parameter, FocusGroupElement))
            {
                return;
            }

            // A null Command makes this a no-op, and CanExecute is never consulted before Execute.
            Command?.Execute(CommandParameter);
        }

        static bool TriggerEventHandled(object parameter, UIElement focusGroupElement)
        {
            if (parameter is RoutedEventArgs routedEventArgs)
            {
                // A non-routed parameter or any other routed event falls through to false, so the
                // command always runs.
                if (routedEventArgs.RoutedEvent == FocusManager.LostFocusEvent)
                {
                    if (HasKeyboardFocusWithin(focusGroupElement, routedEventArgs.Source as UIElement))
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        internal static bool HasKeyboardFocusWithin(UIElement focusGroupElement, UIElement sourceElement)
        {
            UIElement element = focusGroupElement ?? sourceElement;
            if (element == null)
            {
                // With neither element available, focus counts as gone and the command runs.
                return false;
            }

            // True while focus sits on the element or any descendant; for example, tabbing between
            // two text boxes inside the group suppresses the command.
            return element.IsKeyboardFocusWithin;
        }
    }
}
