/*
 * Keeps the memo on the TCC workflow state instead of in this service. SetMemo writes the value
 * onto the TccWorkflowState returned by the workflow state hook, and GetMemo reads it back from
 * there, so the service itself holds no memo.
 */
using System;
using NorreRo.Engine.Integration;
using NorreRo.TCC.Workflow;
using PRIRONOR.Certificates.Shared.Repositories;

namespace NorreRo.TCC.Services
{
    public class MemoStoreService : IMemoStoreService
    {
        private readonly IWorkflowStateHook _workflowStateHook;

        public MemoStoreService(IWorkflowStateHook workflowStateHook)
        {
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        public void SetMemo(string memo)
        {
            var state = _workflowStateHook.GetState<TccWorkflowState>();
            state.Memo = memo;
        }

        public string GetMemo()
        {
            var state = _workflowStateHook.GetState<TccWorkflowState>();
            return state.Memo;
        }
    }
}
