/*
 * Exposes the device-count rule as an ISpecification by passing the candidate straight to
 * DevicesInformationAggregate.Validate; the aggregate's result is returned unchanged, so this
 * class adds no rules of its own.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Specifications;

public sealed class RequiredDevicesCountSpecification : ISpecification<RequiredDevicesCountCandidate>
{
    public Result<Unit, IValidationState> IsSatisfiedBy(RequiredDevicesCountCandidate candidate) =>
        DevicesInformationAggregate.Validate(candidate);
}
