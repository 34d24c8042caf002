/*
 * Validates a candidate weighing setup (instrument type, mass unit and ranges) and turns it into
 * value objects, then keeps it as a configuration that can be updated in place. Create and Update
 * share the same path: ValidateSelf checks the range count and each range, and CreateVOs builds
 * the typed values. Validate also checks the raw type and unit strings and joins every result.
 * Update sets HasChanged by comparing against a baseline held in the _orginal fields. That
 * baseline is set by the constructor and moved forward only by SetOrginalValues.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects
{
    public class NAWIControlInstrumentSetupWeighingConfiguration : ValueObject
    {
        /// <summary>
        /// Attribute name that RequireArgument attaches to range-count errors.
        /// </summary>
        private const string RangeCount = nameof(RangeCount);

        /// <summary>
        /// Baseline snapshot used by IsChanged; Update never writes these, so HasChanged is
        /// measured against the constructor values or the last SetOrginalValues call.
        /// </summary>
        private InstrumentType _orginalInstrumentType;
        private MassUnitOfMeasure _orginalUnitOfMeasure;
        private IReadOnlyCollection<Range> _orginalRanges;

        public InstrumentType InstrumentType { get; private set; }
        public MassUnitOfMeasure UnitOfMeasure { get; private set; }
        public IReadOnlyCollection<Range> Ranges { get; private set; }
        /// <summary>
        /// Stays false after construction and is written only by Update.
        /// </summary>
        public bool HasChanged { get; private set; }

        private NAWIControlInstrumentSetupWeighingConfiguration()
        { }

        private NAWIControlInstrumentSetupWeighingConfiguration(InstrumentType instrumentType, MassUnitOfMeasure unitOfMeasure, IEnumerable<Range> ranges)
        {
            // ToList materialises the input once, so Ranges and the baseline point at the same
            // list.
            Ranges = _orginalRanges = ranges.ToList();
            InstrumentType = _orginalInstrumentType = instrumentType;
            UnitOfMeasure = _orginalUnitOfMeasure = unitOfMeasure;
        }

        /// <summary>
        /// A null candidate throws instead of becoming a validation error. deviceSettings is not
        /// null-checked here but is dereferenced in ValidateRanges. Bad type or unit strings are
        /// reported through CreateVOs and ValidateRanges, not by the string checks that Validate
        /// runs.
        /// </summary>
        public static Result<NAWIControlInstrumentSetupWeighingConfiguration, IValidationState> Create(
            NAWIControlInstrumentSetupWeighingConfigurationCandidate candidate,
            bool useHighResolutionByRange,
            decimal maxArticleWeight,
            DeviceSettingsReadModel deviceSettings)
            => ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Check(candidate => ValidateSelf(
                    candidate,
                    useHighResolutionByRange,
                    maxArticleWeight,
                    deviceSettings))
                .Bind(candidate => CreateVOs(candidate, useHighResolutionByRange, maxArticleWeight, deviceSettings))
                .Map(res => new NAWIControlInstrumentSetupWeighingConfiguration(res.InstrumentType, res.UnitOfMeasure, res.Ranges));

        /// <summary>
        /// Each check is combined with Ignore, so the results are joined while the candidate is
        /// carried along; AsUnit then drops the value and leaves only the outcome.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(
            NAWIControlInstrumentSetupWeighingConfigurationCandidate candidate,
            bool highResolutionByRange,
            decimal maxArticleWeight,
            DeviceSettingsReadModel deviceSettings)
        {
            if (deviceSettings == null) throw new ArgumentNullException(nameof(deviceSettings));

            return ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Combine(ValidateInstrumentType(candidate.InstrumentType), ValidationStateBuilder.Ignore)
                .Combine(ValidateUnitOfMeasure(candidate.UnitOfMeasure), ValidationStateBuilder.Ignore)
                .Combine(ValidateSelf(candidate, highResolutionByRange, maxArticleWeight, deviceSettings), ValidationStateBuilder.Ignore)
                .AsUnit();
        }

        /// <summary>
        /// The unit is passed on as the raw candidate string, because ValidateRanges parses it
        /// itself.
        /// </summary>
        private static Result<Unit, IValidationState> ValidateSelf(
            NAWIControlInstrumentSetupWeighingConfigurationCandidate candidate,
            bool highResolutionByRange,
            decimal maxArticleWeight,
            DeviceSettingsReadModel deviceSettings)
            => ValidateRangeCount(candidate.InstrumentType, candidate.RangeCount)
            .Combine(ValidateRanges(candidate.Ranges, highResolutionByRange, maxArticleWeight, deviceSettings, candidate.UnitOfMeasure), ValidationStateBuilder.Ignore);

        private static Result<Unit, IValidationState> ValidateRanges(
            IEnumerable<RangeCandidate> ranges,
            bool highResolutionByRange,
            decimal maxArticleGrossWeight,
            DeviceSettingsReadModel deviceSettings,
            string naWIUom)
        {
            // Empty success that the capacity check is combined onto.
            var result = ValidationStateBuilder.Pure();

            // The device unit is parsed first, then the candidate unit. If either fails, Bind
            // short-circuits and no capacity or per-range checks run.
            return MassUnitOfMeasure
                    .Create(deviceSettings.MassUnitOfMeasure)
                .Bind(mainUom => MassUnitOfMeasure.Create(naWIUom)
                    .Check(uom =>
                    {
                        var baseResult = result.Combine(ValidateNAWIRangeCapacityForArticleWeight(ranges, maxArticleGrossWeight, mainUom, uom), ValidationStateBuilder.Ignore);
                        // Each range gets its own checks: base validation, digit checks on D and
                        // E, and minimum resolution. It is tagged with its Number so its errors
                        // point at that range.
                        Func<RangeCandidate, Result<Unit, IValidationState>> validateRange = r => Range.Validate(r, highResolutionByRange)
                                                .Combine(Range.ValidateNumberOfNonZeroDigits("D", r.D), ValidationStateBuilder.Ignore)
                                                .Combine(Range.ValidateNumberOfNonZeroDigits("E", r.E), ValidationStateBuilder.Ignore)
                                                .Combine(Range.ValidateRangeMinimumResolution(r), ValidationStateBuilder.Ignore)
                                                .WithRangeAttribute(r
                                                    .Number);
                        // Aggregate merges the results of all ranges, so one bad range doesn't
                        // hide errors in the others.
                        return baseResult
                            .Combine(ranges.Select(validateRange)
                                    .Aggregate()
                                    .AsUnit()
                                , ValidationStateBuilder.Ignore);
                    })
                )
                .AsUnit();
        }

        private static Result<Unit, IValidationState> ValidateNAWIRangeCapacityForArticleWeight(
    IEnumerable<RangeCandidate> candidates,
    decimal articleWeight,
    MassUnitOfMeasure mainUnitOfMeasure,
    MassUnitOfMeasure nawiUom)
        {
            // Only the range with the largest capacity is checked. If there are no ranges, or that
            // range has no capacity, the check passes.
            var range = candidates.OrderBy(d => d.Capacity).LastOrDefault();
            if (range?.Capacity == null)
                return ValidationStateBuilder.Pure();

            // The article weight is converted from the device unit into the NAWI unit before
            // comparing. The test is >=, so a converted weight of 15 against a capacity of 15
            // passes, while 20 fails with ArticleMustBeLesserThanCapacityError.
            return mainUnitOfMeasure.ConvertTo(nawiUom, articleWeight)
                    .AppendErrors(convertedArticleWeight => range.Capacity
                            .RequireArgument(nameof(range.Capacity))
                            .Must(c => c.Value >= convertedArticleWeight, null, "ArticleMustBeLesserThanCapacityError")
                            .Errors)
                    .AsUnit()
                    .WithRangeAttribute(range.Number);
        }

        /// <summary>
        /// A null string gives a NotNull error, and InstrumentType.Validate still runs and adds its
        /// own result.
        /// </summary>
        private static Result<Unit, IValidationState> ValidateInstrumentType(string instrumentType)
            => ValidationStateBuilder.Pure()
                    .AppendErrors(instrumentType.RequireArgument(nameof(InstrumentType))
                        .NotNull()
                        .Errors)
                    .AsUnit()
                .Combine(InstrumentType.Validate(instrumentType), ValidationStateBuilder.Ignore);

        private static Result<Unit, IValidationState> ValidateUnitOfMeasure(string unitOfMeasure)
            => ValidationStateBuilder.Pure()
                    .AppendErrors(unitOfMeasure.RequireArgument(nameof(UnitOfMeasure))
                        .NotNull()
                        .Errors)
                    .AsUnit()
                    .Combine(MassUnitOfMeasure.Validate(unitOfMeasure), ValidationStateBuilder.Ignore);

        /// <summary>
        /// SingleRange skips the count check entirely. Any other type needs a non-null count from 2
        /// to 4: a count of 1 or 5 fails, and 2 or 4 passes.
        /// </summary>
        private static Result<Unit, IValidationState> ValidateRangeCount(string instrumentType, int? rangeCount)
            => instrumentType == InstrumentType.SingleRange.Name ? ValidationStateBuilder.Pure() : ValidationStateBuilder.Pure()
            .AppendErrors(rangeCount
                            .RequireArgument(RangeCount, false)
                            .NotNull()
                            .GreaterThan(1)
                            .LessThanOrEqualTo(4)
                            .Errors);

        /// <summary>
        /// UnitOfMeasure and HasChanged are left out, so two configurations that differ only in
        /// unit compare as equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return InstrumentType;
            yield return Ranges;
        }

        /// <summary>
        /// A null candidate is not guarded here. On any failure the properties and HasChanged keep
        /// their old values. HasChanged is computed before the properties are overwritten and
        /// compares against the baseline, not the previous Update, so two updates in a row that
        /// return to the baseline values clear the flag.
        /// </summary>
        internal Result<Unit, IValidationState> Update(
            NAWIControlInstrumentSetupWeighingConfigurationCandidate candidate,
            bool useHighResolutionByRange,
            decimal maxArticleWeight,
            DeviceSettingsReadModel deviceSettings)
            => ValidationStateBuilder.Pure(candidate)
                .Check(c => ValidateSelf(c, useHighResolutionByRange, maxArticleWeight, deviceSettings))
                .Bind(c => CreateVOs(c, useHighResolutionByRange, maxArticleWeight, deviceSettings))
                .Tap(items => HasChanged = IsChanged(items.InstrumentType, items.UnitOfMeasure, items.Ranges))
                .Tap(items =>
                {
                    InstrumentType = items.InstrumentType;
                    UnitOfMeasure = items.UnitOfMeasure;
                    Ranges = items.Ranges.ToReadOnlyCollection();
                })
                .AsUnit();

        /// <summary>
        /// Ranges get WeighingRangeId 1, 2, 3… by their position in candidate.Ranges, so reordering
        /// candidates renumbers them. The combiners build up the returned tuple of type, unit and
        /// ranges.
        /// </summary>
        private static Result<(InstrumentType InstrumentType, MassUnitOfMeasure UnitOfMeasure, IEnumerable<Range> Ranges), IValidationState> CreateVOs(
            NAWIControlInstrumentSetupWeighingConfigurationCandidate candidate,
            bool useHighResolutionByRange,
            decimal maxArticleWeight,
            DeviceSettingsReadModel deviceSettings)
            => ValidationStateBuilder.Pure()
            .Combine(InstrumentType.Create(candidate.InstrumentType), ValidationStateBuilder.Snd)
            .Combine(MassUnitOfMeasure.Create(candidate.UnitOfMeasure), ValidationStateBuilder.Flatten)
            .Combine(candidate.Ranges.Select((r, idx) => WeighingRangeId.Create(idx + 1)
                .Bind(id => Range.Create(id, r, useHighResolutionByRange))).Aggregate(), ValidationStateBuilder.Flatten);

        /// <summary>
        /// Any type or unit difference counts as a change. Ranges are compared in order with
        /// RangeConfigurationComparer, so a different count or a reordering also counts as a
        /// change.
        /// </summary>
        private bool IsChanged(InstrumentType instrumentType, MassUnitOfMeasure massUnitOfMeasure, IEnumerable<Range> ranges)
            => !(instrumentType.Equals(_orginalInstrumentType) && massUnitOfMeasure.Equals(_orginalUnitOfMeasure))
                || !ranges.SequenceEqual(_orginalRanges, new RangeConfigurationComparer());

        /// <summary>
        /// Moves the baseline to the current values so later Updates compare against them;
        /// HasChanged itself is not reset here.
        /// </summary>
        internal void SetOrginalValues()
        {
            _orginalRanges = Ranges;
            _orginalInstrumentType = InstrumentType;
            _orginalUnitOfMeasure = UnitOfMeasure;
        }
    }
}
