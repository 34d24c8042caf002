using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators;
using NorreRo.Common.Domain.Titrators.Extensions;

using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;

using System;
using System.Collections.Generic;
using MediatR;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects
{
    /// <summary>
    /// Holds the calibration date, the next certification date and the reference and series burette
    /// info for one certificate.
    /// </summary>
    public sealed class DevicesCalibrationInfo : ValueObject
    {
        /// <summary>
        /// Private so that instances come only from Create, which fills every required property.
        /// </summary>
        private DevicesCalibrationInfo()
        {
        }

        /// <summary>
        /// Factory method. Creates instance of <see cref="DevicesCalibrationInfo"/> type.
        /// </summary>
        /// <param name="candidate">
        /// Candidate instance containing source data for creating new instance.
        /// </param>
        /// <param name="machineTimeProvider">
        /// Service providing access to machine time.
        /// </param>
        internal static Result<DevicesCalibrationInfo, IValidationState> Create(
            CalibrationInfoCandidate candidate,
            IMachineTimeProvider     machineTimeProvider
        ) =>
            Validate(candidate)
                .Bind(_ => BuretteCalibrationInfo.Create(candidate.ReferenceBurette)
                    .Combine(BuretteCalibrationInfo.Create(candidate.SeriesBurette), ValidationStateBuilder.Flatten))
                .Bind((refBur, seriesBur) => CalculateNextCertificationDate(machineTimeProvider)
                    .Map(nextCertDate => new DevicesCalibrationInfo
                    {
                    CalibrationDate = machineTimeProvider.GetCurrentDateTime().Date,
                    NextCertificationDate = nextCertDate,
                    ReferenceBurette = refBur,
                    SeriesBurette = seriesBur
                    }));

        /// <summary>
        /// Gets recent calibration date for the related devices.
        /// </summary>
        public required DateTimeOffset CalibrationDate { get; init; }

        /// <summary>
        /// Gets date of the next device/certificates certification/calibration date.
        /// </summary>
        public required DateTimeOffset NextCertificationDate { get; init; }

        /// <summary>
        /// Gets info about burette device used for testing process.
        /// </summary>
        public required BuretteCalibrationInfo SeriesBurette { get; init; }

        /// <summary>
        /// Gets info about burette device used for calibration process.
        /// </summary>
        public required BuretteCalibrationInfo ReferenceBurette { get; init; }

        /// <summary>
        /// Reports a missing series burette and a missing reference burette together, so one call
        /// lists both errors.
        /// </summary>
        private static Result<Unit, IValidationState> Validate(CalibrationInfoCandidate candidate)
        {
            // A null candidate is a programming error and throws rather than producing a
            // validation error.
            candidate.ThrowIfNull(nameof(candidate));
            return ValidationStateBuilder.Pure()
                .AppendErrors(
                candidate.SeriesBurette.AutoRequireArgument().NotNull().Errors)
                .AppendErrors(
                candidate.ReferenceBurette.AutoRequireArgument().NotNull().Errors);
        }

        /// <summary>
        /// Moves today's date one year ahead, then to the last day of that month; for 2023-02-15
        /// this gives 2024-02-29, and for 2024-02-29 it gives 2025-02-28.
        /// </summary>
        private static Result<DateTimeOffset, IValidationState> CalculateNextCertificationDate(
            IMachineTimeProvider machineTimeProvider)
        {
            // AddYears clamps 29 February to 28 February in non-leap years, and the month never
            // changes, so only the year and month are taken.
            DateTime nextYear = machineTimeProvider.GetTodayDate().AddYears(1);
            // The DateTime has Unspecified kind, so this DateTimeOffset takes the machine's local
            // offset for that date.
            return new DateTimeOffset(
                new DateTime(nextYear.Year, nextYear.Month, DateTime.DaysInMonth(nextYear.Year, nextYear.Month)));
        }

        /// <summary>
        /// Equality covers both dates and both burettes, so two calibrations on the same day with
        /// the same devices are equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return CalibrationDate;
            yield return NextCertificationDate;
            yield return SeriesBurette;
            yield return ReferenceBurette;
        }
    }
}
