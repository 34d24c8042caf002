/*
 * Resolves named workflows from a Windsor container and releases them back to it, passing the
 * scope handle and step definitions as resolve-time arguments.
 */
using System;
using System.Collections.Generic;
using Castle.Windsor;

namespace NorreRo.Engine.Workflow.Impl.Runtime
{
    public class CastleWindsorBasedWorkflowResolver : IWorkflowResolver
    {
        private readonly IWindsorContainer _windsorContainer;

        public CastleWindsorBasedWorkflowResolver(IWindsorContainer windsorContainer)
        {
            _windsorContainer = windsorContainer ?? throw new ArgumentNullException(nameof(windsorContainer));
        }

        /// <summary>
        /// Releasing lets the container decommission the workflow and its tracked dependencies.
        /// </summary>
        public void Release(IWorkflowBase workflow)
        {
            _windsorContainer.Release(workflow);
        }

        public IWorkflow<TContext> Resolve<TContext>(string name, IDisposable workflowScope,
            IEnumerable<IWorkflowStepDefinition> stepDefinitions)
            where TContext : CertificateWorkflowState
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            // Windsor matches these keys to constructor parameter names of the resolved workflow,
            // so they must stay in step with that constructor.
            var parameters = new Dictionary<string, object>
            {
                {"workflowScope", workflowScope},
                {"stepDefinitions", stepDefinitions},
            };

            return _windsorContainer.Resolve<IWorkflow<TContext>>(name, parameters);
        }
    }
}
