/*
 * Stores and reads a memo string on the EpWorkflowState obtained from the workflow state hook. The
 * service keeps no copy of its own, so each get or set goes through whatever state object the hook
 * returns at that moment.
 */
using System;
using NorreRo.EP.Workflow;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.Shared.Repositories;

namespace NorreRo.EP.Services
{
    public class MemoStoreService: IMemoStoreService
    {
        private readonly IWorkflowStateHook _workflowStateHook;

        public MemoStoreService(
            IWorkflowStateHook workflowStateHook
            )
        {
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        public void SetMemo(string memo)
        {
            _workflowStateHook.GetState<EpWorkflowState>().Memo = memo;
        }

        public string GetMemo()
        {
            return _workflowStateHook.GetState<EpWorkflowState>().Memo;
        }
    }
}
