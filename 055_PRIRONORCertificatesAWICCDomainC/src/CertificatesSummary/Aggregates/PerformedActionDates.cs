using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates
{
    /// <summary>
    /// When each service of the certificate was last performed, and when the device is due next:
    /// the dates are gathered from the tests; the next calibration is set by the technician, as a
    /// date or as notes.
    /// </summary>
    public sealed class PerformedActionDates : AggregateRoot<string>
    {
        private PerformedActionDates()
        {
        }

        public DateTimeOffset? LatestAsFoundStaticCalibrationDate { get; private set; }
        public DateTimeOffset? LatestPackageCalibrationDate { get; private set; }
        public DateTimeOffset? LatestAsFoundDynamicCalibrationDate { get; private set; }
        public DateTimeOffset? LatestAsLeftStaticCalibrationDate { get; private set; }
        public DateTimeOffset? LatestAsLeftDynamicCalibrationDate { get; private set; }
        public DateTimeOffset? PreventativeMaintenanceDate { get; private set; }
        public DateTimeOffset? PerformanceVerificationDate { get; private set; }
        public DateTimeOffset? NextCalibrationDate { get; private set; }
        public string NextCalibrationDateNotes { get; private set; }

        /// <summary>The dates as gathered; the next calibration is not required yet.</summary>
        public static Result<PerformedActionDates, IValidationState> Create(PerformedActionsDatesCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure(new PerformedActionDates
            {
                LatestAsFoundStaticCalibrationDate = candidate.LatestAsFoundStaticCalibrationDate,
                LatestPackageCalibrationDate = candidate.LatestPackageCalibrationDate,
                LatestAsFoundDynamicCalibrationDate = candidate.LatestAsFoundDynamicCalibrationDate,
                LatestAsLeftStaticCalibrationDate = candidate.LatestAsLeftStaticCalibrationDate,
                LatestAsLeftDynamicCalibrationDate = candidate.LatestAsLeftDynamicCalibrationDate,
                PreventativeMaintenanceDate = candidate.PreventativeMaintenanceDate,
                PerformanceVerificationDate = candidate.PerformanceVerificationDate,
                NextCalibrationDate = candidate.NextCalibrationDate,
                NextCalibrationDateNotes = candidate.NextCalibrationDateNotes
            });
        }

        /// <summary>A next calibration date or notes on it is required.</summary>
        public static Result<Unit, IValidationState> Validate(PerformedActionsDatesCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(candidate.NextCalibrationDate is null && string.IsNullOrWhiteSpace(candidate.NextCalibrationDateNotes),
                    PerformedActionDatesErrors.CalibrationDateOrNextCalibrationNotesRequired(nameof(candidate.NextCalibrationDate)));
        }

        public Result<Unit, IValidationState> UpdateNextCalibrationDate(PerformedActionsDatesCandidate candidate) =>
            Validate(candidate)
                .Tap(() =>
                {
                    NextCalibrationDate = candidate.NextCalibrationDate;
                    NextCalibrationDateNotes = candidate.NextCalibrationDateNotes;
                });
    }
}
