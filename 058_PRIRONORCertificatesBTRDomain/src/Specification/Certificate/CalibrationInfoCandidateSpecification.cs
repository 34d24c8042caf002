using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.BTR.Domain.Specification.Certificate
{
    /// <summary>
    /// The next test date lies after the test date (by default one year after it); remarks stay within 500 characters.
    /// </summary>
    public class CalibrationInfoCandidateSpecification : ISpecification<CalibrationInfoCandidate>
    {
        public const int RemarksMaxLength = 500;

        public static DateTime GetDefaultNextTestDateFrom(DateTime currentTestDate) => currentTestDate.Date.AddYears(1);

        public static DateTime GetFirstAvailableNextTestDateFrom(DateTime currentTestDate) => currentTestDate.Date.AddDays(1);

        public Result<Unit, IValidationState> IsSatisfiedBy(CalibrationInfoCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrors(candidate.NextTestDate.AutoRequireArgument(nameof(candidate.NextTestDate))
                    .Must(d => !d.HasValue || d.Value.Date >= GetFirstAvailableNextTestDateFrom(candidate.CurrentTestDate),
                        "The next test date must lie after the test date").Errors)
                .AppendErrors(candidate.Remarks.AutoRequireArgument(nameof(candidate.Remarks)).NotLongerThan(RemarksMaxLength).Errors);
        }
    }
}
