/*
 * Attached ICommand properties that let bindings react to a WPF window closing. Closed runs its
 * command after the window has closed. ClosingCommand runs during Closing when its CanExecute
 * returns true; otherwise CancelClosingCommand runs and the close is cancelled. Setting Closed or
 * ClosingCommand to a command subscribes the window's event and setting it to null unsubscribes,
 * while the commands themselves are read from the window when the event fires.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace NorreRo.Core.Common
{
    public class WindowClosingCommandBehavior
    {
        public static readonly DependencyProperty ClosedProperty = DependencyProperty.RegisterAttached("Closed",
            typeof(ICommand), typeof(WindowClosingCommandBehavior), new UIPropertyMetadata(ClosedChanged));

        public static readonly DependencyProperty ClosingCommandProperty = DependencyProperty.RegisterAttached("ClosingCommand",
            typeof(ICommand), typeof(WindowClosingCommandBehavior), new UIPropertyMetadata(ClosingCommandChanged));

        public static ICommand GetClosed(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClosedProperty);
        }

        public static void SetClosed(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClosedProperty, value);
        }

        private static void ClosedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Only Window targets get a subscription; on any other object the value is stored but
            // never acted on.
            if (target is Window window)
            {
                if (e.NewValue != null)
                {
                    window.Closed += WindowClosed;
                }
                else
                {
                    window.Closed -= WindowClosed;
                }
            }
        }

        public static ICommand GetClosingCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClosingCommandProperty);
        }

        public static void SetClosingCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClosingCommandProperty, value);
        }

        private static void ClosingCommandChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (target is Window window)
            {
                if (e.NewValue != null)
                {
                    // Removing before adding keeps a single Closing subscription when the command
                    // is replaced.
                    window.Closing -= WindowClosing;
                    window.Closing += WindowClosing;
                    // A DataContext change keeps Closing subscribed once while a closing command is
                    // still set.
                    window.DataContextChanged += (sender, args) =>
                    {
                        window.Closing -= WindowClosing;
                        if (GetClosingCommand(window) != null)
                        {
                            window.Closing += WindowClosing;
                        }
                    };
                }
                else
                {
                    window.Closing -= WindowClosing;
                }
            }
        }

        /// <summary>
        /// Has no change callback; it is only read from WindowClosing when a close is refused.
        /// </summary>
        public static readonly DependencyProperty CancelClosingCommandProperty = DependencyProperty.RegisterAttached("CancelClosingCommand",
            typeof(ICommand), typeof(WindowClosingCommandBehavior));

        public static ICommand GetCancelClosingCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CancelClosingCommandProperty);
        }

        public static void SetCancelClosingCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CancelClosingCommandProperty, value);
        }

        private static void WindowClosed(object sender, System.EventArgs e)
        {
            // The command is looked up at close time, so whatever value is bound then runs, with a
            // null parameter.
            var command = GetClosed(sender as Window);
            command?.Execute(null);
        }

        private static void WindowClosing(object sender, CancelEventArgs e)
        {
            // Without a closing command the window closes normally.
            var command = GetClosingCommand(sender as Window);
            if (command != null)
            {
                if (command.CanExecute(null))
                {
                    command.Execute(null);
                }
                else
                {
                    // The cancel command is optional; the close is cancelled whether or not one is
                    // set.
                    var cancelCommand = GetCancelClosingCommand(sender as Window);
                    cancelCommand?.Execute(null);
                    e.Cancel = true;
                }
            }
        }
    }
}
