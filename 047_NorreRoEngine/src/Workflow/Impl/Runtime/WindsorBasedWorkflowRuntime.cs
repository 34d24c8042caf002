/*
 * Starts, resumes or runs as a dialog a named workflow. Each entry point follows the same
 * sequence: reject an empty name, open a new container scope, push the state into the state hook,
 * resolve the workflow with the step definitions belonging to that name, and subscribe to
 * RunCompleted. On completion the handler releases the workflow to the container. The scope is
 * opened before resolution, so scoped components created while resolving land in the new scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.Shared;

namespace NorreRo.Engine.Workflow.Impl.Runtime
{
    public class WindsorBasedWorkflowRuntime : IWorkflowRuntime
    {
        private readonly IWorkflowResolver _workflowResolver;
        private readonly IWorkflowScopeFactory _workflowScopeFactory;
        private readonly IWorkflowStateHookResolver _workflowStateHookResolver;
        private readonly IEnumerable<IWorkflowStepDefinition> _stepDefinitions;

        public WindsorBasedWorkflowRuntime(
            IWorkflowResolver workflowResolver, IWorkflowScopeFactory workflowScopeFactory,
            IWorkflowStateHookResolver workflowStateHookResolver, IEnumerable<IWorkflowStepDefinition> stepDefinitions)
        {
            _workflowResolver = workflowResolver ?? throw new ArgumentNullException(nameof(workflowResolver));
            _workflowScopeFactory = workflowScopeFactory ?? throw new ArgumentNullException(nameof(workflowScopeFactory));
            _workflowStateHookResolver = workflowStateHookResolver ?? throw new ArgumentNullException(nameof(workflowStateHookResolver));
            _stepDefinitions = stepDefinitions ?? throw new ArgumentNullException(nameof(stepDefinitions));
        }

        public Task<WorkflowResult> ResumeWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            // The scope handle is passed to the workflow rather than disposed here.
            var scope = _workflowScopeFactory.CreateContainerScope();

            SetState(state);

            // Matching on WorkflowName ignores case, so definitions named "Intake" are included
            // for name "intake"; when none match, an empty list is passed.
            var workflow = _workflowResolver.Resolve<TState>(name, scope,
                _stepDefinitions.Where(d => string.Equals(d.WorkflowName, name, StringComparison.OrdinalIgnoreCase))
                    .ToList());

            // Subscribing before Resume means a RunCompleted raised during Resume itself is still
            // handled.
            workflow.RunCompleted += Workflow_RunCompleted;

            return workflow.Resume(state, cancellationToken);
        }

        /// <summary>
        /// Detaches the handler and releases the workflow that raised the event, so the runtime
        /// keeps no reference to it after completion.
        /// </summary>
        private void Workflow_RunCompleted(object sender, GenericEventArgs<WorkflowResult> e)
        {
            var workflow = sender as IWorkflowBase;
            workflow.RunCompleted -= Workflow_RunCompleted;
            _workflowResolver.Release(workflow);
        }

        public Task<WorkflowResult> RunDialog<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            var scope = _workflowScopeFactory.CreateContainerScope();

            SetState(state);

            var workflow = _workflowResolver.Resolve<TState>(name, scope,
                _stepDefinitions.Where(d => string.Equals(d.WorkflowName, name, StringComparison.OrdinalIgnoreCase))
                    .ToList());

            workflow.RunCompleted += Workflow_RunCompleted;
            return workflow.RunDialog(state, cancellationToken);
        }

        public Task<WorkflowResult> RunWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            var scope = _workflowScopeFactory.CreateContainerScope();

            SetState(state);

            var workflow = _workflowResolver.Resolve<TState>(name, scope,
                _stepDefinitions.Where(d => string.Equals(d.WorkflowName, name, StringComparison.OrdinalIgnoreCase))
                    .ToList());
            
            workflow.RunCompleted += Workflow_RunCompleted;
            return workflow.Run(state, cancellationToken);
        }

        /// <summary>
        /// The state hook is resolved on every call, and the state is set before the workflow is
        /// resolved.
        /// </summary>
        private void SetState(CertificateWorkflowState state)
        {
            _workflowStateHookResolver.ResolveHook().SetState(state);
        }
    }
}
