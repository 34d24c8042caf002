using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.BTR.Domain.Specification.Tests
{
    /// <summary> A device under test weighs in a known mass unit. </summary>
    public class WeighingDeviceCandidateSpecification : ISpecification<WeighingDeviceCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(WeighingDeviceCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(candidate.UnitOfMeasure == MassUnitOfMeasure.Unknown,
                    ValidationError.Error(nameof(candidate.UnitOfMeasure), $"Device {candidate.DeviceId} has no unit of measure"));
        }
    }
}
