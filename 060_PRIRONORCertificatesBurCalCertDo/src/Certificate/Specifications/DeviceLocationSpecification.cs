/*
 * Limits the text lengths of a device location: at most 20 characters for the building and at most
 * 10 each for the floor and room. Any over-length errors are collected into one result.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Specifications;

public class DeviceLocationSpecification : ISpecification<DeviceLocationCandidate>
{
    /// <inheritdoc />
    public Result<Unit, IValidationState> IsSatisfiedBy(DeviceLocationCandidate candidate) =>
        ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
            .AppendErrors(candidate.Building.AutoRequireArgument().NotLongerThan(20).Errors)
            .AppendErrors(candidate.Floor.AutoRequireArgument().NotLongerThan(10).Errors)
            .AppendErrors(candidate.Room.AutoRequireArgument().NotLongerThan(10).Errors)
            .AsUnit();
}
