using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// The load a test is run with: its value (with the suggested minimum and maximum and the
    /// step of the resolution) and the weights that make it up.
    /// </summary>
    public class AwiccTestLoad : ValueObject
    {
        protected AwiccTestLoad()
        {
        }

        protected AwiccTestLoad(RangedNumeric value, IReadOnlyCollection<WeightId> usedWeightIds)
            : this(value, usedWeightIds, null)
        {
        }

        protected AwiccTestLoad(RangedNumeric value, IReadOnlyCollection<WeightId> usedWeightIds, AwiccTestType testType)
        {
            Value = value;
            WeightIds = usedWeightIds ?? Array.Empty<WeightId>();
            TestType = testType;
        }

        public RangedNumeric Value { get; protected set; }

        public IReadOnlyCollection<WeightId> WeightIds { get; protected set; } = Array.Empty<WeightId>();

        public AwiccTestType TestType { get; private set; }

        public static AwiccTestLoad Create(RangedNumeric value) => new(value, Array.Empty<WeightId>());

        public static AwiccTestLoad Create(RangedNumeric value, IReadOnlyCollection<WeightId> usedWeightIds) =>
            new(value, usedWeightIds);

        public static Result<AwiccTestLoad, IValidationState> Create(
            AwiccTestLoadCandidate candidate,
            decimal resolution,
            decimal maxCapacity,
            bool validateSuggestedRange,
            ISpecificationFactory specifications) =>
            Validate(candidate, specifications, resolution, maxCapacity, validateSuggestedRange)
                .Map(() => new AwiccTestLoad(candidate.TestLoad.TestLoad, candidate.TestLoad.UsedWeights));

        /// <summary>
        /// The load must be given, and the weights chosen for it must satisfy the test load
        /// specification.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(AwiccTestLoadCandidate candidate, ISpecificationFactory specifications)
        {
            if (candidate is null)
                throw new ArgumentNullException(nameof(candidate));
            if (candidate.TestLoad is null)
                return ValidationStateBuilder.Zero()
                    .AppendError(GeneralErrors.PropertyRequired(candidate.TestLoad, nameof(candidate.TestLoad)));

            return specifications.IsSatisfiedBy<LoadCandidate>(candidate);
        }

        /// <summary>
        /// Not above the conveyor's maximum capacity, and above zero or (where it is checked) within
        /// the suggested range, as a static error-of-indication series' zero point is; optionally a
        /// whole number of resolution steps.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(
            AwiccTestLoadCandidate candidate,
            ISpecificationFactory specifications,
            decimal resolution,
            decimal maxCapacity,
            bool validateSuggestedRange,
            bool validatePrecision = false)
        {
            var baseResult = Validate(candidate, specifications);
            if (candidate.TestLoad is null)
                return baseResult;

            var value = candidate.TestLoad.TestLoad;
            var valueErrors = value.RoundedValue
                .RequireArgument("TestLoad", false)
                .LessThanOrEqualTo(maxCapacity, TestLoadErrors.TestLoadMaximumValueErrorCode)
                .Errors;

            return ValidationStateBuilder.Pure()
                .AppendErrorsIf(!validateSuggestedRange, value.RoundedValue
                    .RequireArgument("TestLoad", false)
                    .GreaterThan(decimal.Zero, TestLoadErrors.TestLoadMinimumValueErrorCode)
                    .Errors)
                .AppendErrors(valueErrors)
                .AppendErrorsIf(validateSuggestedRange, value.RoundedValue
                    .RequireArgument("TestLoad", false)
                    .LessThanOrEqualTo(value.Maximum.GetValueOrDefault(), TestLoadErrors.TestLoadOutOfSuggestedRangeErrorCode)
                    .GreaterOrEqualTo(value.Minimum.GetValueOrDefault(), TestLoadErrors.TestLoadOutOfSuggestedRangeErrorCode)
                    .Errors)
                .AppendErrorIf(validatePrecision && resolution > 0 && value.RoundedValue % resolution != 0,
                    TestLoadErrors.TestLoadPrecisionFailure(value.RoundedValue, "TestLoad"))
                .Combine(baseResult, ValidationStateBuilder.Fst);
        }

        /// <summary>
        /// Takes a new load (above zero, not above the maximum capacity, optionally within the
        /// suggested range and a whole number of resolution steps), keeping the suggested range.
        /// </summary>
        public Result<Unit, IValidationState> SetValue(decimal value, decimal? resolution,
            IReadOnlyCollection<WeightId> usedWeights, int conveyorNumber, decimal maxCapacity,
            bool validateSuggestedRange, ISpecificationFactory specifications, bool validatePrecision = false)
        {
            var newValue = RangedNumeric.Create(value, Value.Minimum, Value.Maximum, resolution, resolution);
            var candidate = new AwiccTestLoadCandidate
            {
                TestLoad = new PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto
                {
                    TestLoad = newValue,
                    UsedWeights = (usedWeights ?? Array.Empty<WeightId>()).ToArray()
                }
            };
            return Validate(candidate, specifications, resolution ?? decimal.Zero, maxCapacity, validateSuggestedRange, validatePrecision)
                .Tap(() =>
                {
                    Value = newValue;
                    WeightIds = candidate.TestLoad.UsedWeights;
                });
        }

        /// <summary>
        /// Rounds a load to the nearest whole step of the resolution; a zero resolution leaves the
        /// value as it is.
        /// </summary>
        public static decimal RoundValue(decimal value, decimal resolution) =>
            resolution == decimal.Zero ? value : value.RoundToNearest(resolution);

        /// <summary>
        /// Drops insignificant trailing zeros of the value, keeping its limits and steps.
        /// </summary>
        public void RemoveTrailingZeroes()
        {
            var rounded = Value.RoundedValue.FractionalTruncateInsignificantDigits();
            Value = new RangedNumeric(Value.OriginalValue, rounded, rounded.GetLastSignificantFractionalDigitPosition(), Value.IsEmpty, Value.RangeId)
            {
                Minimum = Value.Minimum,
                Maximum = Value.Maximum,
                IncrementDeltaStep = Value.IncrementDeltaStep,
                DecrementDeltaStep = Value.DecrementDeltaStep,
            };
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
            foreach (var id in WeightIds)
                yield return id;
        }
    }
}
