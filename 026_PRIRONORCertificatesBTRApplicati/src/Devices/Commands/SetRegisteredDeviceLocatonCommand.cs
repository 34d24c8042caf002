/*
 * Extends the shared device location command with the id of the registered device whose location
 * the handler sets.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Commands;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Commands
{
    public record SetRegisteredDeviceLocatonCommand : SetDeviceLocationCommand
    {
        public DeviceId DeviceId { get; init; }
    }
}
