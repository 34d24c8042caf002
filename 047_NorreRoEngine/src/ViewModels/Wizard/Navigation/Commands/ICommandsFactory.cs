/*
 * Creates the cancel, finish, next, previous and suspend navigation commands, or any custom
 * Command subtype, and releases commands when they are no longer needed.
 */
namespace NorreRo.Engine.ViewModels.Wizard.Navigation.Commands
{
    public interface ICommandsFactory
    {
        CancelWorkflowCommand CreateCancelCommand();
        FinishWorkflowCommand CreateFinishCommand();
        NextStepCommand CreateNextStepCommand();
        PrevStepCommand CreatePrevStepCommand();
        SuspendWorkflowCommand CreateSuspendCommand();

        T CreateCustomCommand<T>() where T : Command;

        void Release(object command);
    }
}
