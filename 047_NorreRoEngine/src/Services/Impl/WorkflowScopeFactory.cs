/*
 * Each CreateContainerScope call pushes a new lifetime scope onto StackedScopeAccessor's shared
 * stack and returns a handle whose Dispose releases it by id; because a release only acts when
 * that id is on top, only handles disposed in reverse order of creation actually release their
 * scopes.
 */
using System;
using NorreRo.Engine.WindsorStackLifecycle;

namespace NorreRo.Engine.Services.Impl
{
    public class WorkflowScopeFactory : IWorkflowScopeFactory
    {
        private sealed class WorkflowScope : IDisposable
        {
            private readonly Guid _scopeId;

            public WorkflowScope(Guid scopeId)
            {
                _scopeId = scopeId;
            }

            public void Dispose()
            {
                StackedScopeAccessor.ReleaseScope(_scopeId);
            }
        }


        public IDisposable CreateContainerScope()
        {
            var scopeId = StackedScopeAccessor.StartScope();
            return new WorkflowScope(scopeId);
        }
    }
}
