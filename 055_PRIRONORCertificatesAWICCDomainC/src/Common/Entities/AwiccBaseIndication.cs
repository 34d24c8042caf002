using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities
{
    /// <summary>
    /// A reading taken during a test: its value rounded to the resolution of its range, the value
    /// kept at the last confirmation, its position in the test and whether the range can be
    /// switched up or down.
    /// </summary>
    public abstract class AwiccBaseIndication : DomainEntity<IndicationId>
    {
        protected AwiccBaseIndication()
        {
        }

        protected AwiccBaseIndication(AwiccBaseIndication indication)
        {
            if (indication is null)
                throw new ArgumentNullException(nameof(indication));

            Id = indication.Id;
            Value = indication.Value;
            InitialValue = indication.InitialValue;
            Position = indication.Position;
            TestType = indication.TestType;
            Confirmed = indication.Confirmed;
            Timestamp = indication.Timestamp;
            CanUseNextRange = indication.CanUseNextRange;
            CanUsePreviousRange = indication.CanUsePreviousRange;
        }

        protected AwiccBaseIndication(RangedNumeric value, IndicationId indicationId, int position, AwiccTestType testType)
        {
            Id = indicationId ?? throw new ArgumentNullException(nameof(indicationId));
            Value = value;
            InitialValue = value;
            Position = position;
            TestType = testType;
        }

        public RangedNumeric Value { get; protected set; }

        public RangedNumeric InitialValue { get; protected set; }

        public int Position { get; private set; }

        public AwiccTestType TestType { get; private set; }

        public bool Confirmed { get; protected set; }

        /// <summary>MinValue while the indication is unconfirmed.</summary>
        public DateTimeOffset Timestamp { get; protected set; } = DateTimeOffset.MinValue;

        public bool CanUseNextRange { get; protected set; }

        public bool CanUsePreviousRange { get; protected set; }

        public static Result<Unit, IValidationState> Validate(TestIndicationCandidate candidate, bool acceptNegativeValue = false) =>
            ValidateValue((candidate ?? throw new ArgumentNullException(nameof(candidate))).Value, candidate.Id, acceptNegativeValue);

        /// <summary>
        /// A reading is below zero only where the test accepts negative values; errors carry the
        /// indication's id.
        /// </summary>
        public static Result<Unit, IValidationState> ValidateValue(decimal value, Guid indicationId, bool acceptNegativeValue) =>
            acceptNegativeValue
                ? ValidationStateBuilder.Pure()
                : ValidationStateBuilder.Pure()
                    .AppendErrors(value.RequireArgument(nameof(Value))
                        .Must(x => x >= decimal.Zero, string.Empty, nameof(IndicationErrors.IndicationMinimumValue))
                        .Errors.WithIdAttribute(indicationId));

        public static Result<Unit, IValidationState> ValidateValue(decimal value, IndicationId indicationId, bool acceptNegativeValue) =>
            ValidateValue(value, indicationId?.Id ?? Guid.Empty, acceptNegativeValue);

        /// <summary>
        /// A hint, not a refusal: a reading above the device's maximum capacity.
        /// </summary>
        public static IEnumerable<ValidationError> AlertMaxDeviceCapacityExceeded(decimal value, Guid indicationId, decimal maxCapacity) =>
            value > maxCapacity
                ? new[] { IndicationErrors.DeviceMaxCapacityExceeded(nameof(Value), indicationId) }
                : Array.Empty<ValidationError>();

        /// <summary>
        /// Rounds the value to the resolution (keeping the last repeatability digit) and steps up
        /// and down by that resolution; a null range lets the value follow the automatic range.
        /// </summary>
        protected static RangedNumeric CreateRangedNumeric(decimal value, int? rangeId, decimal resolution) =>
            new RangedNumeric(
                value,
                value.RoundIncludeLastRepeatabilityDigit(resolution),
                resolution.GetLastSignificantNonZeroFractionalDigitPosition(),
                false,
                rangeId.HasValue ? new WeighingRangeId(rangeId.Value) : null)
            {
                IncrementDeltaStep = resolution,
                DecrementDeltaStep = resolution,
            };
    }
}
