/*
 * Validates a device location candidate, collecting errors from the building, floor and room rules
 * into one validation state.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.EP.Domain.DeviceLocation.Specification;
/// <inheritdoc/>
public class DeviceLocationSpecification : ISpecification<DeviceLocationCandidate>
{
    /// <inheritdoc/>
    public Result<Unit, IValidationState> IsSatisfiedBy(DeviceLocationCandidate candidate)
    {
        // A null candidate throws rather than producing a validation error.
        if (candidate is null)
        {
            throw new ArgumentNullException(nameof(candidate));
        }

        // The limits of 20, 10 and 10 characters match DeviceLocationModel's constructor; notes
        // are not checked here.
        return ValidationStateBuilder.Pure()
            .AppendErrors(candidate.Building.AutoRequireArgument().NotLongerThan(20, "BuildingTooLong").Errors)
            .AppendErrors(candidate.Floor.AutoRequireArgument().NotLongerThan(10, "FloorTooLong").Errors)
            .AppendErrors(candidate.Room.AutoRequireArgument().NotLongerThan(10, "RoomTooLong").Errors);
    }
}
