/*
 * Starts the "BASIC-TEST" workflow for one device. It ties that run to the certificate of the BTR
 * workflow that is currently running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.BTR.Workflow;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BTR.Services
{
    public class TestWorkflowRunner : ITestWorkflowRunner
    {
        private readonly IWorkflowRuntime _workflowRuntime;
        private readonly IWorkflowStateHook _workflowStateHook;

        public TestWorkflowRunner(IWorkflowRuntime workflowRuntime, IWorkflowStateHook workflowStateHook)
        {
            _workflowRuntime = workflowRuntime ?? throw new ArgumentNullException(nameof(workflowRuntime));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        public Task<WorkflowResult> ShowBasicTest(DeviceId deviceId, CancellationToken cancellationToken)
        {
            // The certificate id comes from the outer BtrWorkflowState held by the hook, so a
            // certificate workflow state must exist before this is called.
            var certificate = _workflowStateHook.GetState<BtrWorkflowState>();
            // The new state carries the certificate id and device id. While the test runs,
            // DeviceIdProvider can read the device id back from it.
            return _workflowRuntime.RunWorkflow<DeviceTestWorkflowState>(
                new DeviceTestWorkflowState(certificate.CertificateId, deviceId), "BASIC-TEST", cancellationToken);
        }
    }
}
