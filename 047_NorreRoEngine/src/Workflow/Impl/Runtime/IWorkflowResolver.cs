/*
 * Declares how to get a workflow by name from its step definitions, with an optional scope, and
 * how to hand it back.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

namespace NorreRo.Engine.Workflow.Impl.Runtime
{
    public interface IWorkflowResolver
    {
        [NotNull]
        IWorkflow<TContext> Resolve<TContext>( [NotNull] string name,
                                               [CanBeNull] IDisposable workflowScope,
                                               [NotNull] IEnumerable<IWorkflowStepDefinition> stepDefinitions)
            where TContext : CertificateWorkflowState;

        /// <summary>
        /// Any IWorkflow returned by Resolve fits here, whatever its state type.
        /// </summary>
        void Release([NotNull] IWorkflowBase workflow);
    }
}
