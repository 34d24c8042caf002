/*
 * Reads and writes the certificate memo on the current BurCalCertWorkflowState, so the memo lives
 * in workflow state and not in this service.
 */
using System;
using PRIRONOR.Certificates.Shared.Repositories;
using NorreRo.Engine.Integration;
using NorreRo.BurCalCert.Workflow;

namespace NorreRo.BurCalCert.Services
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
           // The state is fetched from the hook on every call and never cached, so each read or
           // write reaches the state the hook currently returns.
           _workflowStateHook.GetState<BurCalCertWorkflowState>().Memo = memo;
        }

        public string GetMemo()
        {
            return _workflowStateHook.GetState<BurCalCertWorkflowState>().Memo;
        }
    }
}
