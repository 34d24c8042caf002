/*
 * Validates a calibration info candidate using the injected time provider. The next certification
 * date, when present, must be later than today's date, and the remarks must not exceed
 * RemarksMaxLength characters. Errors from both checks are appended into one validation result,
 * not cut off at the first failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using System;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Specifications
{
    public class CalibrationInfoCandidateSpecification : ISpecification<CalibrationInfoCandidate>
    {
        private readonly IMachineTimeProvider _machineTimeProvider;
        public const int RemarksMaxLength = 500;

        public CalibrationInfoCandidateSpecification(IMachineTimeProvider machineTimeProvider)
        {
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(CalibrationInfoCandidate candidate)
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrors(candidate.NextCertificationDate.AutoRequireArgument().Must(d => !d.HasValue || d > _machineTimeProvider.GetTodayDate(), null, "NextTestDateMustBeInFutureMessage").Errors)
                .AppendErrors(candidate.Remarks.AutoRequireArgument().NotLongerThan(RemarksMaxLength, "RemarksLengthValidationMessage").Errors);
        }
    }
}
