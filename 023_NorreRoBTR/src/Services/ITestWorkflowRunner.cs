/*
 * Contract for running the basic test workflow on one device, cancellable through the token.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BTR.Services
{
    public interface ITestWorkflowRunner
    {
        Task<WorkflowResult> ShowBasicTest(DeviceId deviceId, CancellationToken cancellationToken);
    }
}
