/*
 * Runs a button's command while a modal busy dialog is shown. LoadingExecutionHandler takes the
 * Command and CommandParameter from the sending Button and passes them to ExecuteWithLoading. That
 * method creates a busy dialog view model and queues ShowModalWorkspace on the UI synchronization
 * context. It then awaits the command if it implements IAsyncCommand<> or IAsyncCommand, and
 * otherwise calls Execute after a short delay. Stop is queued at ContextIdle priority to stop the
 * dialog and release its token source. Both services come from the service locator in the
 * constructor.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using NorreRo.CommonUi.Screens.BusyDialog;
using NorreRo.CommonUi.Screens.BusyDialog.ViewModel;
using NorreRo.Engine.Services;
using NorreRo.Core;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.ScreenElements.Loading
{
    public class LoadingControl : System.Windows.Controls.UserControl
    {
        private readonly IVisualizationService _visualizationService;
        private readonly IBusyDialogFactory _busyDialogFactory;

        public LoadingControl()
        {
            _visualizationService = (IVisualizationService)MiracalServiceLocator.Bootstrap.Resolve(typeof(IVisualizationService));
            _busyDialogFactory = (IBusyDialogFactory)MiracalServiceLocator.Bootstrap.Resolve(typeof(IBusyDialogFactory));
        }

        /// <summary>
        /// This is the Executed handler that LoadingControlBehavior attaches. It runs the button's
        /// own Command, not the routed command that raised the event.
        /// </summary>
        internal async void LoadingExecutionHandler(object sender, ExecutedRoutedEventArgs e)
        {
            var (command, commandParameter) = GetCommandData(sender);

            await ExecuteWithLoading(command, commandParameter).ConfigureAwait(true);
        }

        private static (ICommand command, object commandParameter) GetCommandData(object sender)
        {
            // Non-Button senders yield a null command, which ExecuteWithLoading treats as nothing
            // to run.
            if (!(sender is System.Windows.Controls.Button button))
            {
                return (command: null, commandParameter: null);
            }

            return (button.Command, button.CommandParameter);
        }

        private async Task ExecuteWithLoading(ICommand command, object commandParameter)
        {
            if (command == null)
            {
                return;
            }

            var vm = _busyDialogFactory?.Create(PredefinedReason.GeneralWaiting);

            var cts = new CancellationTokenSource();
            // The scheduler captured from the current context makes ShowModalWorkspace run on the
            // UI thread. The token can only prevent the task from starting.
            var loadingDialogTask = Task.Factory.StartNew(
                () => _visualizationService?.ShowModalWorkspace(vm), cts.Token,
                TaskCreationOptions.LongRunning, TaskScheduler.FromCurrentSynchronizationContext());

            try
            {
                var isAsync = await TryExecuteAsyncCommand(command, commandParameter).ConfigureAwait(true);
                if (!isAsync)
                {
                    // For a synchronous command, the delay lets the dispatcher start the queued
                    // dialog task before Execute occupies the UI thread.
                    await Task.Delay(50).ConfigureAwait(true);
                    command.Execute(commandParameter);
                }
            }
            finally
            {
                // Because this is in finally, the dialog is stopped even when the command throws.
                // If Application.Current is null, Stop is never queued.
                Application.Current?.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                    new Action(() =>
                        {
                            Stop(vm, cts);
                        }));
            }

            // Awaiting here means an exception from ShowModalWorkspace surfaces in this method.
            await loadingDialogTask.ConfigureAwait(true);
        }

        /// <summary>
        /// Returns false when the command is neither kind, and the caller then falls back to
        /// Execute. The generic case is checked first. It finds ExecuteAsync by reflection on the
        /// concrete type, passes the parameter, and awaits the result dynamically. The non-generic
        /// case calls ExecuteAsync with no argument, so commandParameter is not used.
        /// </summary>
        internal async Task<bool> TryExecuteAsyncCommand(ICommand command, object commandParameter)
        {
            var asyncCommandType = GetAsyncCommandType(command);
            if (asyncCommandType == null && !(command is IAsyncCommand))
            {
                return false;
            }

            if (asyncCommandType != null)
            {
                var method = asyncCommandType.GetMethod("ExecuteAsync");
                // A generic command type with no public ExecuteAsync is treated as synchronous.
                if (method == null)
                {
                    return false;
                }
                var task = method.Invoke(command, new[] { commandParameter });
                await (dynamic)task;
            }
            else
            {
                var asyncCommand = (IAsyncCommand)command;
                await asyncCommand.ExecuteAsync().ConfigureAwait(true);
            }

            return true;
        }

        /// <summary>
        /// Stops the view model first, then cancels and disposes the token source. It is reached
        /// once per execution through the dispatcher call in ExecuteWithLoading.
        /// </summary>
        internal static void Stop(BusyDialogViewModel vm, CancellationTokenSource cts)
        {
            vm.Stop();
            cts.Cancel();
            cts.Dispose();
        }

        /// <summary>
        /// Returns the command's concrete type, not the interface, when it implements any closed
        /// IAsyncCommand&lt;&gt;. It returns null otherwise.
        /// </summary>
        internal static Type GetAsyncCommandType(ICommand command)
        {
            var commandType = command.GetType();
            var isSubclassOfRawGeneric = commandType.GetInterfaces().Any(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IAsyncCommand<>));
            return !isSubclassOfRawGeneric ? null : commandType;
        }
    }
}
