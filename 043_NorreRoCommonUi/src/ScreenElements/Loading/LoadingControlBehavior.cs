/*
 * Declares an attached bool property that routes a Button's command through its enclosing
 * LoadingControl. When the property becomes true, the button gets a CommandBinding whose Executed
 * handler is that control's LoadingExecutionHandler. Handling of the change is deferred to Loaded
 * dispatcher priority, and only then is the LoadingControl ancestor looked up.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using PRIRONOR.WPF.MVVM;
using NorreRo.Core.Common;

namespace NorreRo.CommonUi.ScreenElements.Loading
{
    public static class LoadingControlBehavior
    {
        /// <summary>
        /// The owner type is LoadingControl, and the default is false.
        /// </summary>
        public static readonly DependencyProperty ShowLoadingOnCommandProperty =
           DependencyProperty.RegisterAttached(
               "ShowLoadingOnCommand",
               typeof(bool),
               typeof(LoadingControl),
               new FrameworkPropertyMetadata(false, ShowLoadingOnCommandChanged));

        public static bool GetShowLoadingOnCommand(DependencyObject d)
        {
            // A null object reads as false.
            return (bool?)d?.GetValue(ShowLoadingOnCommandProperty) ??
                   default;
        }

        public static void SetShowLoadingOnCommand(DependencyObject d, bool value)
        {
            d?.SetValue(ShowLoadingOnCommandProperty, value);
        }

        private static void ShowLoadingOnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Uses the dispatcher of the thread raising the change.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded,
                new Action(() =>
                    {
                        HandleShowLoadingOnCommandChange(d, e);
                    }));
        }

        private static void HandleShowLoadingOnCommandChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A change to false adds nothing and removes no binding made earlier.
            if (!(bool)e.NewValue)
            {
                return;
            }

            var loadingArea = GetLoadingArea(d);
            // Without a LoadingControl ancestor, no binding is created.
            if (loadingArea == null)
            {
                return;
            }

            // Create a routed command that will handle the click event of the button
            var control = d as System.Windows.Controls.Button;

            // Each change to true builds a new RoutedCommand and CommandBinding, so repeated
            // changes add further bindings.
            var routedCommand = new RoutedCommand();
            routedCommand.InputGestures.Add(new MouseGesture(MouseAction.LeftClick)); // Set the input to left click so the command is executed before the command on the element
            var clickCommand = new CommandBinding(routedCommand);
            clickCommand.Executed += loadingArea.LoadingExecutionHandler;

            // Targets that are not Buttons get no binding, even when an ancestor was found.
            if (control != null)
            {
                control.CommandBindings.Add(clickCommand);
            }
        }

        private static LoadingControl GetLoadingArea(DependencyObject d)
        {
            if (d == null)
            {
                return null;
            }

            return d.GetParent<LoadingControl>();
        }
    }
}
