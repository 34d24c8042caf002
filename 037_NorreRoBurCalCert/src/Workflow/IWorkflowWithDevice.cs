/*
 * Extends ICertificateWorkflowState with read-only access to the workflow's DeviceDto.
 */
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;

namespace NorreRo.BurCalCert.Workflow
{
    public interface IWorkflowWithDevice : ICertificateWorkflowState
    {
        DeviceDto Device { get; }
    }
}
