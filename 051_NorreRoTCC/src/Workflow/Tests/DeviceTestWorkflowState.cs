/*
 * Carries one device test through its workflow. The constructor rejects a null DTO, passes the
 * certificate id to the base state and derives TestId once from the DTO's component id value,
 * stage and run options. Both read-only properties then stay fixed for the lifetime of the state.
 */
using System;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;

namespace NorreRo.TCC.Workflow.Tests
{
    public class DeviceTestWorkflowState : CertificateWorkflowState, ITestWorkflowState<DeviceTestIdDto>
    {
        public DeviceTestWorkflowState(DeviceTestDto dto, string certificateId)
            : base(certificateId)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            TestDto = dto;

            var componentId = TestDto.ComponentId.Value;
            TestId = new DeviceTestIdDto(componentId, TestDto.Stage, TestDto.RunOptions);
        }

        public DeviceTestIdDto TestId { get; }
        public DeviceTestDto TestDto { get; }
    }
}
