/*
 * Edge from one workflow step to a target step, guarded by an async condition on the workflow
 * state and optionally flagged as the default.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.Workflow.Impl
{
    public class WorkflowStepTransition<TState>
    {
        private readonly Func<TState, CancellationToken, Task<bool>> _condition;

        public IWorkflowStep<TState> TargetStep { get; }

        public bool Default { get; }

        internal WorkflowStepTransition(IWorkflowStep<TState> targetStep,
            Func<TState, CancellationToken, Task<bool>> condition, bool isDefault)
        {
            TargetStep = targetStep ?? throw new ArgumentNullException(nameof(targetStep));
            _condition = condition ?? throw new ArgumentNullException(nameof(condition));
            Default = isDefault;
        }

        public async Task<bool> CanTransit(TState workflowState, CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context, so callers on a UI thread
            // continue there.
            return await _condition(workflowState, cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Copies the condition and Default flag onto a new target; a null target throws, as in the
        /// constructor.
        /// </summary>
        public WorkflowStepTransition<TState> CloneWithTarget(IWorkflowStep<TState> targetStep)
        {
            return new(targetStep, _condition, Default);
        }
    }
}
