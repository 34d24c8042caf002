/*
 * Checks a device candidate against the update rules in CertificateDevice.ValidateUpdate. The
 * candidate is lifted into a successful validation result, bound to that check, then reduced to
 * Unit, so only pass or the collected errors reach the caller.
 */
using System;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Specification
{
    public class UpdateDeviceSpecification : ISpecification<DeviceCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(DeviceCandidate candidate)
            => ValidationStateBuilder.AsUnit(
                ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                    .Bind(a => CertificateDevice.ValidateUpdate(a)));
    }
}
