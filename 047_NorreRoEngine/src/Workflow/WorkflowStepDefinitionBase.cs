using System.Threading.Tasks;
using NorreRo.Engine.Workflow.Impl;

namespace NorreRo.Engine.Workflow
{
    /// <inheritdoc cref="IWorkflowStepDefinition" />
    public abstract class WorkflowStepDefinitionBase : IWorkflowStepDefinition
    {
        /// <inheritdoc cref="IWorkflowStepDefinition.WorkflowName"/> 
        public abstract string WorkflowName { get; }

        /// <inheritdoc cref="StepPosition"/> 
        public abstract StepPosition Position { get; }
        
        /// <inheritdoc cref="IWorkflowStepDefinition.StepOrder"/> 
        public abstract int StepOrder { get; }

        /// <inheritdoc cref="IWorkflowStepDefinition.Attach{TState}"/>
        public IWorkflowStep<TState> Attach<TState>(IWorkflowStep<TState> initStep)
        {
            // The new step runs before initStep; calling Attach repeatedly builds a chain from the
            // last attached step back to the first.
            var currentStep = CreateStep<TState>();
            // Exactly one transition is set, pointing to initStep; override CreateTransition to
            // change its condition.
            currentStep.SetTransitions(new []
            {
                CreateTransition(initStep)
            });
            return currentStep;
        }

        /// <summary>
        /// Creates a new step that executes after the current step before
        /// </summary>
        /// <typeparam name="TState">The workflow state type</typeparam>
        /// <remarks>
        /// This method is designed for creating once in the Attach method call to add the transition to the next step
        /// </remarks>
        protected abstract IWorkflowStep<TState> CreateStep<TState>();

        /// <summary>
        /// Creates the transition for the step
        /// </summary>
        /// <param name="nextStep">A next step that has been created in the <see cref="CreateStep"/> method</param>
        /// <typeparam name="TState">The current workflow state type</typeparam>
        /// <returns>Created transition to the next step</returns>
        /// <remarks>
        /// This method is designed for creating multiple transitions for a single step and can be overridden by the inheritors.
        /// The step instance can be created constantly at the object initialization. Each next step must be never null.
        /// </remarks>
        protected virtual WorkflowStepTransition<TState> CreateTransition<TState>(IWorkflowStep<TState> nextStep)
        {
            // The default transition always allows moving on: its condition returns true for any
            // input.
            return new WorkflowStepTransition<TState>(nextStep, (_, _) => Task.FromResult(true), true);
        }
    }
}
