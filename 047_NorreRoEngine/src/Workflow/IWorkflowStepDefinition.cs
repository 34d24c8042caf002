/*
 * Defines a step for a named workflow with a position and an order. Attach takes an initial step
 * and returns a step of the same state type.
 */
namespace NorreRo.Engine.Workflow
{
    public interface IWorkflowStepDefinition
    {
        string WorkflowName { get; }
        StepPosition Position { get; }
        int StepOrder { get; }

        IWorkflowStep<TState> Attach<TState>(IWorkflowStep<TState> initStep);
    }
}
