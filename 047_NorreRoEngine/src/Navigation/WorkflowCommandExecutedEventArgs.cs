/*
 * Event data for workflow commands: one class reports a command that has run, a generic subclass
 * adds a context value of any type, and a query class lets handlers veto a command before it runs.
 */
using System;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;

namespace NorreRo.Engine.Navigation
{
    public class WorkflowCommandExecutedEventArgs : EventArgs
    {
        public WorkflowCommand ExecutedCommand { get; }

        public WorkflowCommandExecutedEventArgs(WorkflowCommand executedCommand)
        {
            ExecutedCommand = executedCommand;
        }
    }

    public class WorkflowCommandExecutedEventArgs<T> : WorkflowCommandExecutedEventArgs
    {
        public T Context { get; }

        public WorkflowCommandExecutedEventArgs(WorkflowCommand executedCommand, T context) : base(executedCommand)
        {
            Context = context;
        }
    }

    public class QueryCanExecuteWorkflowCommandEventArgs : EventArgs
    {
        public WorkflowCommand Command { get; }

        /// <summary>
        /// This only lowers the flag and no member raises it again, so once any handler blocks,
        /// CanExecute stays false for every later handler reading the same instance.
        /// </summary>
        public void BlockCommandExecution()
        {
            CanExecute = false;
        }

        public QueryCanExecuteWorkflowCommandEventArgs(WorkflowCommand executedCommand)
        {
            Command = executedCommand;
        }

        public bool CanExecute { get; private set; } = true;
    }
}
