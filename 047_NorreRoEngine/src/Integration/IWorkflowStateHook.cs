/*
 * Holds a workflow state that can be set and then read back by type. A resolver hands out these
 * hooks and takes them back for release.
 */
using NorreRo.Engine.Workflow;

namespace NorreRo.Engine.Integration
{
    public interface IWorkflowStateHook
    {
        void SetState(IWorkflowState state);
        TState GetState<TState>() where TState : IWorkflowState;
        bool TryGetState<TState>(out TState state) where TState : IWorkflowState;
    }

    public interface IWorkflowStateHookResolver
    {
        IWorkflowStateHook ResolveHook();
        void ReleaseHook(IWorkflowStateHook hook);
    }
}
