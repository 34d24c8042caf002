/*
 * A command to register one weighing device from a DTO; on success it yields the new device's
 * DeviceId.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Commands
{
    public class CreateWeighingDeviceCommand : IRequest<Result<DeviceId, IValidationState>>
    {
        public WeighingDeviceDto Device { get; set; }
    }
}
