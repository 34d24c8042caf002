/*
 * Specification for device location candidates that adds no field rules of its own and only
 * rejects a null candidate by throwing ArgumentNullException.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Specifications
{
    public class DeviceLocationSpecification : ISpecification<DeviceLocationCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(DeviceLocationCandidate candidate)
        {
            return ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Ignore();
        }
    }
}
