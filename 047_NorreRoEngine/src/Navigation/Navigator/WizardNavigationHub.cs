/*
 * Central point for wizard navigation: every Can* query and every workflow command goes through
 * CanExecuteNavigationCommand and ExecuteNavigationCommand, which turn the command into events.
 * Listeners on QueryCanExecuteCommand decide whether a command is allowed, and listeners on the
 * async NavigationCommandExecuted source carry it out, so the hub itself holds no navigation
 * state. A command is raised only after the query passes, and the query is asked again on each
 * execution rather than cached.
 */
namespace NorreRo.Engine.Navigation.Navigator {
    using System;
    using System.Threading.Tasks;
    using global::PRIRONOR.WPF.MVVM;
    using global::NorreRo.Engine.Integration;

    public class WizardNavigationHub
        : IWizardNavigationHub
    {
        private readonly AsyncWeakEventSource<WorkflowCommandExecutedEventArgs> _commandExecutedEventSource = new AsyncWeakEventSource<WorkflowCommandExecutedEventArgs>();
        /// <summary>
        /// Exposes the event source itself so subscribers register on it directly; the setter
        /// discards the value and leaves this source in place.
        /// </summary>
        public AsyncWeakEventSource<WorkflowCommandExecutedEventArgs> NavigationCommandExecuted {
            get { return _commandExecutedEventSource; }
            set {}
        }

        private readonly WeakEventSource<QueryCanExecuteWorkflowCommandEventArgs> _queryCanExecuteEventSource = new WeakEventSource<QueryCanExecuteWorkflowCommandEventArgs>();
        public event EventHandler<QueryCanExecuteWorkflowCommandEventArgs> QueryCanExecuteCommand {
            add { _queryCanExecuteEventSource.Subscribe(value); }
            remove { _queryCanExecuteEventSource.Unsubscribe(value); }
        }

        public bool CanCancel()
        {
            return CanExecuteNavigationCommand(WorkflowCommand.Cancel);
        }

        public bool CanFinish()
        {
            return CanExecuteNavigationCommand(WorkflowCommand.Finish);
        }

        public bool CanMoveBack()
        {
            return CanExecuteNavigationCommand(WorkflowCommand.Previous);
        }

        public bool CanMoveNext()
        {
            return CanExecuteNavigationCommand(WorkflowCommand.Next);
        }

        public bool CanSuspend()
        {
            return CanExecuteNavigationCommand(WorkflowCommand.Suspend);
        }

        public bool CanAbandon()
        {
            return CanExecuteNavigationCommand(WorkflowCommand.Abandon);
        }

        public bool CanRestart()
        {
            return CanExecuteNavigationCommand(WorkflowCommand.Restart);
        }

        public Task CancelWorkflow()
        {
            return ExecuteNavigationCommand(WorkflowCommand.Cancel);
        }

        public Task FinishWorkflow()
        {
            return ExecuteNavigationCommand(WorkflowCommand.Finish);
        }

        public Task MoveBack()
        {
            return ExecuteNavigationCommand(WorkflowCommand.Previous);
        }

        public Task MoveNext()
        {
            return ExecuteNavigationCommand(WorkflowCommand.Next);
        }

        public Task SuspendWorkflow()
        {
            return ExecuteNavigationCommand(WorkflowCommand.Suspend);
        }

        public Task AbandonWorkflow()
        {
            return ExecuteNavigationCommand(WorkflowCommand.Abandon);
        }

        public Task RestartWorkflow()
        {
            return ExecuteNavigationCommand(WorkflowCommand.Restart);
        }

        public Task RestartWorkflow<T>(T context)
        {
            return ExecuteNavigationCommand(WorkflowCommand.Restart, context);
        }

        public bool CanExecuteNavigationCommand(WorkflowCommand command)
        {
            // A new args object is created for each query; the result is whatever CanExecute holds
            // after all handlers have run.
            var args = new QueryCanExecuteWorkflowCommandEventArgs(command);
            _queryCanExecuteEventSource.Raise(this, args);
            return args.CanExecute;
        }

        public Task ExecuteNavigationCommand(WorkflowCommand command)
        {
            // A disallowed command yields an already completed task, so an awaiting caller cannot
            // tell it apart from one that ran.
            if (!CanExecuteNavigationCommand(command))
                return Task.CompletedTask;

            // The task from RaiseAsync is returned, so callers awaiting a command are awaiting the
            // raise of the executed event.
            return _commandExecutedEventSource.RaiseAsync(this, new WorkflowCommandExecutedEventArgs(command));
        }

        public Task ExecuteNavigationCommand<T>(WorkflowCommand command, T context)
        {
            if (!CanExecuteNavigationCommand(command))
                return Task.CompletedTask;

            // Same as the plain overload, with the context carried in
            // WorkflowCommandExecutedEventArgs<T>; RestartWorkflow<T> passes its context through
            // here.
            return _commandExecutedEventSource.RaiseAsync(this, new WorkflowCommandExecutedEventArgs<T>(command, context));
        }

    }
}
