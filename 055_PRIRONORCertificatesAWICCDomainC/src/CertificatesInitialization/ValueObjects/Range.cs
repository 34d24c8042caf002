using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// One weighing range of a conveyor: its maximum capacity, scale interval d, verification
    /// interval e and, when the display resolves finer per range, its high-resolution value.
    /// </summary>
    public class Range : ValueObject
    {
        private static readonly int[] AllowedLastDigits = { 1, 2, 5 };

        private Range()
        {
        }

        private Range(WeighingRangeId id, decimal capacity, decimal d, decimal? e, decimal? highResolutionValue)
        {
            Id = id;
            Capacity = capacity;
            D = d;
            E = e;
            HighResolutionValue = highResolutionValue;
        }

        public WeighingRangeId Id { get; private set; }

        public decimal Capacity { get; private set; }

        public decimal D { get; private set; }

        public decimal? E { get; private set; }

        public decimal? HighResolutionValue { get; private set; }

        /// <summary>
        /// A range whose high resolution is not entered yet is taken (the technician fills the ranges one by one).
        /// </summary>
        public static Result<Range, IValidationState> Create(WeighingRangeId id, RangeCandidate candidate, bool useHighResolutionByRange) =>
            Validate(candidate, useHighResolutionByRange && candidate.HighResolutionValue.HasValue)
                .Map(() => new Range(id, candidate.Capacity.Value, candidate.D.Value, candidate.E,
                    useHighResolutionByRange ? candidate.HighResolutionValue : null));

        /// <summary>
        /// d is required and positive and not above the capacity; e, when given, is positive and
        /// not finer than d; with a high resolution per range that value is required, positive and
        /// finer than d.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(RangeCandidate candidate, bool useHighResolutionByRange)
        {
            var result = ValidationStateBuilder.Pure()
                .AppendErrorIf(candidate.Capacity is null, GeneralErrors.PropertyRequired(candidate.Capacity, nameof(candidate.Capacity)))
                .AppendErrorIf(candidate.D is null, Error(nameof(candidate.D), DeviceErrors.DNotEmptyErrorCode, null))
                .AppendErrorIf(candidate.D <= 0, Error(nameof(candidate.D), DeviceErrors.DGreaterThan0ErrorCode, candidate.D))
                .AppendErrorIf(candidate.D > candidate.Capacity, Error(nameof(candidate.D), DeviceErrors.DGreaterThanCapacityErrorCode, candidate.D))
                .AppendErrorIf(candidate.E <= 0, Error(nameof(candidate.E), DeviceErrors.EGreaterThan0ErrorCode, candidate.E))
                .AppendErrorIf(candidate.D > candidate.E, Error(nameof(candidate.D), DeviceErrors.DGreaterThanEErrorCode, candidate.D));

            if (!useHighResolutionByRange)
                return result;

            var highResolution = candidate.HighResolutionValue;
            return result
                .AppendErrorIf(highResolution is null, DeviceErrors.RangeHighResolutionNotNullError(nameof(candidate.HighResolutionValue)))
                .AppendErrorIf(highResolution <= 0, DeviceErrors.RangeHighResolutionGreaterThanZeroError(nameof(candidate.HighResolutionValue), highResolution.GetValueOrDefault()))
                .AppendErrorIf(highResolution > 0 && highResolution >= candidate.D,
                    GeneralErrors.RangeHighResolutionFinerThanDError(nameof(candidate.HighResolutionValue), highResolution.GetValueOrDefault()));
        }

        /// <summary>
        /// A resolution such as 0.02 has one non-zero digit; 0.25 has two and is refused.
        /// </summary>
        public static Result<Unit, IValidationState> ValidateNumberOfNonZeroDigits(string propertyName, decimal? value) =>
            ValidationStateBuilder.Pure()
                .AppendErrorIf(value.HasValue && NonZeroDigits(value.Value) > 1,
                    DeviceErrors.RangeResolutionTooManyNonZeroDigitsError(propertyName, value.GetValueOrDefault()));

        /// <summary>
        /// The resolution steps d and e end in 1, 2 or 5 (1, 2, 5 times a power of ten).
        /// </summary>
        public static Result<Unit, IValidationState> ValidateRangeMinimumResolution(RangeCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrorIf(candidate.D > 0 && !AllowedLastDigits.Contains(LastNonZeroDigit(candidate.D.Value)),
                    DeviceErrors.RangeResolutionLastSignificantError(nameof(candidate.D), candidate.D.GetValueOrDefault()))
                .AppendErrorIf(candidate.E > 0 && !AllowedLastDigits.Contains(LastNonZeroDigit(candidate.E.Value)),
                    DeviceErrors.RangeResolutionLastSignificantError(nameof(candidate.E), candidate.E.GetValueOrDefault()));

        private static ValidationError Error(string propertyName, string code, object value) =>
            ValidationError.Create(propertyName, null, code, value, ErrorSeverity.Critical);

        private static string Digits(decimal value) =>
            (value / 1.000000000000000000000000000000000m).ToString(System.Globalization.CultureInfo.InvariantCulture)
                .Replace("-", string.Empty).Replace(".", string.Empty);

        private static int NonZeroDigits(decimal value) => Digits(value).Count(c => c != '0');

        private static int LastNonZeroDigit(decimal value) => Digits(value).TrimEnd('0').LastOrDefault() - '0';

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Id;
            yield return Capacity;
            yield return D;
            yield return E;
            yield return HighResolutionValue;
        }
    }
}
