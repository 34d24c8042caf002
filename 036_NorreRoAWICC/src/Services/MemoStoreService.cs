/*
 * Stores and reads a memo string on the AwiccWorkflowState, which is fetched through the workflow
 * state hook on every call, so the memo lives in that shared state and not in this service.
 */
namespace NorreRo.AWICC.Services;

using System;
using PRIRONOR.Certificates.Shared.Repositories;
using Engine.Integration;
using Workflow;

public class MemoStoreService : IMemoStoreService
{
    private readonly IWorkflowStateHook _workflowStateHook;

    public MemoStoreService(IWorkflowStateHook workflowStateHook)
    {
        this._workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
    }

    public void SetMemo(string memo)
    {
        this._workflowStateHook.GetState<AwiccWorkflowState>().Memo = memo;
    }

    public string GetMemo()
    {
        return this._workflowStateHook.GetState<AwiccWorkflowState>().Memo;
    }
}
