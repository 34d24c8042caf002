/*
 * Workflow state tied to a device through DeviceId.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Engine.Workflow
{
    public interface IDeviceWorkflowState: IWorkflowState
    {
        DeviceId DeviceId { get; }
    }
}
