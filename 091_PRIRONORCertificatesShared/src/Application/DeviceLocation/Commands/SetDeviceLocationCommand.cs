/*
 * MediatR command carrying one DeviceLocationCandidate; its handler returns MediatR's Unit on
 * success, since there is no payload, or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.DeviceLocation.Commands
{
    #region Using Directives

    #endregion

    public record SetDeviceLocationCommand : IRequest<Result<Unit, IValidationState>>
    {
        #region Properties

        /// <summary>
        /// Starts as null with the nullable warning suppressed, so an initializer that omits
        /// Location leaves it null.
        /// </summary>
        public DeviceLocationCandidate Location { get; init; } = null!;

        #endregion
    }
}
