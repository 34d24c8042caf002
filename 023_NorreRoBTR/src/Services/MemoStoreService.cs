/*
 * Reads and writes the certificate memo directly on the BtrWorkflowState behind the workflow state
 * hook.
 */
using System;
using NorreRo.BTR.Workflow;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.Shared.Repositories;

namespace NorreRo.BTR.Services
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
            // No copy is kept in this service. Every read and write goes to the state the hook
            // returns at that moment.
            _workflowStateHook.GetState<BtrWorkflowState>().Memo = memo;
        }

        public string GetMemo()
        {
            return _workflowStateHook.GetState<BtrWorkflowState>().Memo;
        }
    }
}
