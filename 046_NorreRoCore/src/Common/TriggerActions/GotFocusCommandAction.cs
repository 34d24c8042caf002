/*
 * Trigger action that executes the bound Command with the bound CommandParameter each time its
 * trigger fires. For a PreviewGotKeyboardFocus event it first checks the event arguments and skips
 * the command if either the old or new focus element is null, or if the source already has
 * keyboard focus within it. Any other parameter always lets the command run.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace NorreRo.Core.Common.TriggerActions
{
    public sealed class GotFocusCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(GotFocusCommandAction), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(GotFocusCommandAction), new PropertyMetadata(null));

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

        protected override void Invoke(object parameter)
        {
            // Returning early leaves the command unexecuted. A null Command is also a silent
            // no-op.
            if (TriggerEventHandled(parameter)) return;

                    Command?.Execute(CommandParameter);
        }

        private static bool TriggerEventHandled(object parameter)
        {
            //Sometimes the TextBox.GotFocus event is fired on mouse down for the TextBox's child.
            //So we need to check if the TextBox has a focus already, ergo the focus is within.
            if (parameter is KeyboardFocusChangedEventArgs args && args.RoutedEvent == Keyboard.PreviewGotKeyboardFocusEvent)
            {                
                // Skips the event when either side of the focus change is missing, or when focus
                // is already inside the source, so a second focus event does not rerun the
                // command.
                if(
                    !(args.OldFocus != null && args.NewFocus != null)
                    || (args.Source is UIElement source && source.IsKeyboardFocusWithin)
                )
                {
                    return true;
                }
            }
            return false;
        }
    }
}
