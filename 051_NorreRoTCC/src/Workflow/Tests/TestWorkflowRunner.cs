/*
 * Starts a device test as its own workflow run. ShowTest reads the certificate id from the TCC
 * workflow state held by the hook, puts it together with the test DTO into a new
 * DeviceTestWorkflowState and runs the "DEVICE-TEST" workflow with that state.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;

namespace NorreRo.TCC.Workflow.Tests
{
    public interface ITestWorkflowRunner
    {
        Task<WorkflowResult> ShowTest(DeviceTestDto dto, CancellationToken cancellationToken);
    }

    public class TestWorkflowRunner : ITestWorkflowRunner
    {
        private readonly IWorkflowRuntime _workflowRuntime;
        private readonly IWorkflowStateHook _workflowStateHook;

        public TestWorkflowRunner(
            IWorkflowRuntime workflowRuntime,
            IWorkflowStateHook workflowStateHook)
        {
            _workflowRuntime = workflowRuntime.ThrowIfNull(nameof(workflowRuntime));
            _workflowStateHook = workflowStateHook.ThrowIfNull(nameof(workflowStateHook));
        }

        public Task<WorkflowResult> ShowTest(DeviceTestDto dto, CancellationToken cancellationToken)
        {
            // The new state takes the certificate id of the surrounding TCC workflow, so the
            // device test belongs to the same certificate as the workflow that started it.
            var tccState = _workflowStateHook.GetState<TccWorkflowState>();
            var certificateId = tccState.CertificateId;
            var workflowState = new DeviceTestWorkflowState(dto, certificateId);
            // The runtime's task is returned unawaited, so its WorkflowResult and any cancellation
            // reach the caller directly.
            return _workflowRuntime.RunWorkflow(workflowState, "DEVICE-TEST", cancellationToken);
        }
    }
}
