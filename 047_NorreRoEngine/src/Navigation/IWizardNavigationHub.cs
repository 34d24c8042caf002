/*
 * Central point for wizard navigation. Each workflow command has an async action paired with a Can
 * check, and generic Execute and CanExecute forms take a WorkflowCommand with an optional context.
 * NavigationCommandExecuted reports executed commands, and QueryCanExecuteCommand lets handlers
 * take part in can-execute queries.
 */
using NorreRo.Engine.Integration;
using System.Threading.Tasks;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Navigation
{
    public interface IWizardNavigationHub
    {
	    Task MoveNext();
	    bool CanMoveNext();

	    Task MoveBack();
	    bool CanMoveBack();

	    Task CancelWorkflow();
	    bool CanCancel();

	    Task SuspendWorkflow();
	    bool CanSuspend();

	    Task FinishWorkflow();
	    bool CanFinish();

	    Task AbandonWorkflow();
	    bool CanAbandon();

	    Task RestartWorkflow();
	    Task RestartWorkflow<T>(T context);
	    bool CanRestart();

		/// <summary>
		/// CancelTest has the same enum value as Abandon, so both arrive here as one command.
		/// </summary>
		bool CanExecuteNavigationCommand(WorkflowCommand command);
        Task ExecuteNavigationCommand(WorkflowCommand command);
        Task ExecuteNavigationCommand<T>(WorkflowCommand command, T context);

        AsyncWeakEventSource<WorkflowCommandExecutedEventArgs> NavigationCommandExecuted { get; set; }
        event System.EventHandler<QueryCanExecuteWorkflowCommandEventArgs> QueryCanExecuteCommand;

    }
}
