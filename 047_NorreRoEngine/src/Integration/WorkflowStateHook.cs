using System;
using NorreRo.Engine.Workflow;

namespace NorreRo.Engine.Integration
{
    /// <summary>
    /// Holds the state of the workflow that runs in the current workflow scope; the runtime sets it
    /// before the workflow is resolved.
    /// </summary>
    public class WorkflowStateHook : IWorkflowStateHook
    {
        private IWorkflowState _state;

        public void SetState(IWorkflowState state)
        {
            _state = state;
        }

        public TState GetState<TState>() where TState : IWorkflowState
        {
            if (!TryGetState(out TState state))
                throw new InvalidOperationException($"No workflow state of type {typeof(TState).Name} is set.");
            return state;
        }

        public bool TryGetState<TState>(out TState state) where TState : IWorkflowState
        {
            if (_state is TState typed)
            {
                state = typed;
                return true;
            }

            state = default;
            return false;
        }
    }
}
