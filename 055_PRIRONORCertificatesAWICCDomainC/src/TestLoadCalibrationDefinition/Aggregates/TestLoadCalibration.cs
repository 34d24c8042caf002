using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Services.PackageCalibration;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates
{
    /// <summary>
    /// The calibration of one article's package test load by the ABBA method: the reference weights (A) and the
    /// package (B) are weighed in the order A, B, B, A, and the reference net and gross weights come from those
    /// four indications. Keyed by the article id.
    /// </summary>
    public sealed class TestLoadCalibration : DomainAggregateRoot<string>
    {
        /// <summary> Value types of the four indications, by position (1 to 4). </summary>
        private static readonly IndicationValueType[] AbbaOrder =
        {
            IndicationValueType.StandardWeights, IndicationValueType.TestLoad,
            IndicationValueType.TestLoad, IndicationValueType.StandardWeights
        };

        /// <summary> The property the screens read the reference weights' load errors from. </summary>
        private const string ReferenceWeightsTestLoadProperty = "ReferenceWeightsTestLoad";

        private List<TestLoadCalibrationIndication> _indications = new();

        private TestLoadCalibration() { }

        private TestLoadCalibration(string articleId, AwiccTestLoad nominalWeight, int conveyorNumber, DeviceDescriptor deviceDescriptor)
        {
            Id = articleId;
            NominalWeight = nominalWeight;
            OriginalNominalWeight = nominalWeight;
            ConveyorNumber = conveyorNumber;
            DeviceDescriptor = deviceDescriptor;
        }

        /// <summary> The reference weights' load; its Minimum and Maximum are the range suggested for the article. </summary>
        public AwiccTestLoad NominalWeight { get; private set; }

        /// <summary> The load first suggested, kept so the change of NominalWeight can be traced and checked. </summary>
        public AwiccTestLoad OriginalNominalWeight { get; private set; }

        public IReadOnlyCollection<TestLoadCalibrationIndication> Indications => _indications;

        public TestLoadCalibrationResults Results { get; private set; }

        public decimal ReferenceNetWeight => Results?.ReferenceNetWeight ?? 0m;

        public decimal ReferenceGrossWeight => Results?.ReferenceGrossWeight ?? 0m;

        public decimal MeasurementUncertainty => Results?.MeasurementUncertainty ?? 0m;

        public bool Completed { get; private set; }

        public DateTimeOffset? CompletedTimestamp { get; private set; }

        public bool TestSentToAWI { get; private set; }

        public bool TestResultsCollected { get; private set; }

        public int ConveyorNumber { get; private set; }

        /// <summary> The ranges the indications are rounded to (the device's or the control instrument's). </summary>
        public DeviceDescriptor DeviceDescriptor { get; private set; }

        /// <summary>
        /// A new calibration: the nominal weight is the suggested load rounded to the package calibration
        /// resolution, the reference weight indications start at it and the package indications at the article's
        /// nominal gross weight, none confirmed.
        /// </summary>
        public static Result<TestLoadCalibration, IValidationState> Create(string articleId, decimal nominalGrossWeight,
            RangedNumeric suggestedTestLoad, int conveyorNumber, IAwiccIndicationService indicationService,
            DeviceDescriptor deviceDescriptor, IAwiccHighResolutionService highResolutionService,
            INAWIIndicationService nawiService, bool useNAWI)
        {
            if (indicationService == null) throw new ArgumentNullException(nameof(indicationService));
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(string.IsNullOrWhiteSpace(articleId),
                    ValidationError.Create(nameof(Id), string.Empty, GeneralErrors.ValueRequiredErrorCode))
                .Map(_ => Round(suggestedTestLoad.RoundedValue, conveyorNumber, highResolutionService, nawiService, useNAWI) is { } resolution
                    ? RangedNumeric.Create(suggestedTestLoad.RoundedValue,
                        suggestedTestLoad.RoundedValue.RoundIncludeLastRepeatabilityDigit(resolution),
                        suggestedTestLoad.Minimum, suggestedTestLoad.Maximum, resolution, resolution)
                    : suggestedTestLoad)
                .Check(nominal => ValidateReferenceWeightsValue(nominal.RoundedValue, suggestedTestLoad, deviceDescriptor.Ranges))
                .Map(nominal => new TestLoadCalibration(articleId, AwiccTestLoad.Create(nominal), conveyorNumber, deviceDescriptor))
                .Check(calibration => calibration.CreateIndications(nominalGrossWeight, conveyorNumber, highResolutionService, nawiService, useNAWI));
        }

        /// <summary> The resolution of a package calibration load: the control instrument's or the conveyor's. </summary>
        private static decimal? Round(decimal value, int conveyorNumber, IAwiccHighResolutionService highResolutionService,
            INAWIIndicationService nawiService, bool useNAWI) =>
            useNAWI
                ? nawiService?.GetResolution(value)
                : highResolutionService?.GetResolution(value, conveyorNumber, AwiccTestType.PackageCalibration);

        private Result<Unit, IValidationState> CreateIndications(decimal nominalGrossWeight, int conveyorNumber,
            IAwiccHighResolutionService highResolutionService, INAWIIndicationService nawiService, bool useNAWI)
        {
            var package = Round(nominalGrossWeight, conveyorNumber, highResolutionService, nawiService, useNAWI) is { } resolution
                ? nominalGrossWeight.RoundIncludeLastRepeatabilityDigit(resolution)
                : nominalGrossWeight;
            return AbbaOrder
                .Select((type, i) => IndicationId.Create(i + 1).Map(id => TestLoadCalibrationIndication.Create(id, type,
                    type == IndicationValueType.StandardWeights ? NominalWeight.Value.RoundedValue : package, i + 1)))
                .Aggregate()
                .Tap(indications => _indications = indications.ToList())
                .AsUnit();
        }

        /// <summary> The reference weights' load must lie within the range suggested for the article. </summary>
        public static Result<Unit, IValidationState> ValidateReferenceWeightsValue(decimal testLoad, RangedNumeric suggestedTestLoad) =>
            ValidationStateBuilder.Pure()
                .AppendErrorIf(testLoad < suggestedTestLoad.Minimum || testLoad > suggestedTestLoad.Maximum,
                    TestLoadCalibrationErrors.NominalValueOutOfRange(ReferenceWeightsTestLoadProperty));

        /// <summary> As above, and the load must not pass the capacity of the largest range. </summary>
        public static Result<Unit, IValidationState> ValidateReferenceWeightsValue(decimal testLoad, RangedNumeric suggestedTestLoad,
            RangeList ranges) =>
            ValidateReferenceWeightsValue(testLoad, suggestedTestLoad)
                .AppendErrorIf(ranges != null && ranges.Any() && testLoad > ranges.GetMaxCapacityRange().Capacity,
                    TestLoadCalibrationErrors.NominalValueOutOfRange(ReferenceWeightsTestLoadProperty));

        /// <summary>
        /// Sets the reference weights' load chosen by the technician, rounded to the given resolution; it must be
        /// positive, within the conveyor's capacity and the suggested range, and (on the certified device) the
        /// package calibration specification must be met. Answers the new nominal value.
        /// </summary>
        public Result<decimal, IValidationState> SetNominalWeight(LoadCandidate candidate, decimal conveyorMaxCapacity,
            int conveyorNumber, IAwiccIndicationService indicationService, decimal? resolution, bool checkSpecification,
            ISpecificationFactory specifications)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var original = OriginalNominalWeight?.Value ?? NominalWeight.Value;
            var value = candidate.TestLoad?.TestLoad.RoundedValue ?? 0m;
            var rounded = RangedNumeric.Create(value, resolution.HasValue ? value.RoundIncludeLastRepeatabilityDigit(resolution.Value) : value,
                original.Minimum, original.Maximum, resolution, resolution);
            var weights = candidate.TestLoad?.UsedWeights ?? Array.Empty<WeightId>();

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(rounded.RoundedValue <= 0m || rounded.RoundedValue > conveyorMaxCapacity,
                    TestLoadCalibrationErrors.NominalValueOutOfRange(ReferenceWeightsTestLoadProperty))
                .Check(_ => ValidateReferenceWeightsValue(rounded.RoundedValue, original))
                .CheckIf(checkSpecification && specifications != null, _ => specifications.CreateSpecification<PackageCalibrationSpecificationCandidate>()
                    .IsSatisfiedBy(new PackageCalibrationSpecificationCandidate
                    {
                        ConveyorNumber = conveyorNumber,
                        SuggestedTestLoad = original,
                        TestLoad = rounded,
                        UsedWeights = weights.ToArray(),
                        UnitOfMeasure = DeviceDescriptor?.UnitOfMeasure?.Name
                    }))
                .Tap(_ => NominalWeight = AwiccTestLoad.Create(rounded, weights.ToArray()))
                .Tap(_ => AddDomainEvent(new TestLoadSetOnPackageCalibrationEvent(NominalWeight)))
                .Map(_ => rounded.RoundedValue);
        }

        /// <summary>
        /// Rounds and sets one indication (audited when the context carries a reason); answers the indication's
        /// warnings: a value outside the range expected for the article.
        /// </summary>
        public Result<ValidationErrorCollection, IValidationState> SetIndicationValue(RoundingValueChangeContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));

            var indication = _indications.FirstOrDefault(x => x.Id.Id == context.Id);
            if (indication == null)
            {
                return ValidationStateBuilder.Zero<ValidationErrorCollection>()
                    .AppendError(ValidationError.Create(nameof(Indications), string.Empty, GeneralErrors.CollectionElementNotFoundErrorCode));
            }

            var rounded = context.IndicationService.GetRoundedValue(context.Value, context.RangeId, DeviceDescriptor.Ranges,
                AwiccTestType.PackageCalibration, indication.Value);
            return (context is AuditedRoundingValueChangeContext audited
                    ? AuditReason.Create(audited.AuditReason).Bind(reason => indication.SetAuditedValue(rounded, reason))
                    : indication.SetValue(rounded))
                .Map(_ => AlertNotWithinExpectedValue(indication));
        }

        private ValidationErrorCollection AlertNotWithinExpectedValue(TestLoadCalibrationIndication indication)
        {
            var expected = NominalWeight.Value;
            var messages = ValidationErrorCollection.Empty;
            return indication.Value.RoundedValue < expected.Minimum || indication.Value.RoundedValue > expected.Maximum
                ? messages.WithError(TestLoadCalibrationErrors.NotWithinExpectedValue(nameof(Indications), indication.Id.Id))
                : messages;
        }

        /// <summary>
        /// Readings read back from the AWI: a file of readings must hold one for each position; audit records also
        /// set the value and are audited with their code as the reason. Once read, the reference weights' (1 and 4)
        /// and the package's (2 and 3) indications give the article's reference mass uncertainty (stored in the
        /// uncertainty) and its reference gross and net weights. Answers each indication's warnings.
        /// </summary>
        public Result<IReadOnlyDictionary<IndicationCandidate, ValidationErrorCollection>, IValidationState> SetLMDCIndications(
            Uncertainty uncertainty, LMDCIndicationCandidate[] lmdcIndications, decimal mpeSum, decimal standardDeviation,
            int indicationCount, int conveyorNumber, decimal nominalTareWeight,
            IPackageCalibrationCalculationService packageCalibration, IDeviceSettingsService deviceSettings)
        {
            if (uncertainty == null) throw new ArgumentNullException(nameof(uncertainty));
            if (packageCalibration == null) throw new ArgumentNullException(nameof(packageCalibration));

            var rows = lmdcIndications ?? Array.Empty<LMDCIndicationCandidate>();
            var filled = rows.Where(r => r.IndicationTS != DateTime.MinValue).ToList();
            var collected = filled.Any(r => !r.IsAuditRecord);
            var readings = filled.Where(r => !r.IsAuditRecord).ToList();
            if (filled.Any(r => _indications.All(i => i.Position != r.Number))
                || collected && (readings.Count != _indications.Count || _indications.Any(i => readings.All(r => r.Number != i.Position))))
                return ValidationStateBuilder.Zero<IReadOnlyDictionary<IndicationCandidate, ValidationErrorCollection>>()
                    .AppendError(GeneralErrors.LMDCFileCorruptedError(nameof(Indications)));

            foreach (var indication in _indications)
                foreach (var row in filled.Where(r => r.Number == indication.Position))
                {
                    indication.SetLMDCIndication(row.Indication);
                    if (row.IsAuditRecord)
                        AuditReason.Create(row.AuditCode).Tap(reason => AddDomainEvent(new TestLoadCalibrationIndicationValueAuditCompleted(Id,
                            IndicationCollectMethod.LMDC, new IndicationValueAuditCompleted(indication.Position, indication.Value, reason, row.IndicationTS))));
                }

            decimal At(int position) => _indications.Single(i => i.Position == position).Value.RoundedValue;
            var nominal = NominalWeight.Value.RoundedValue;
            return ValidationStateBuilder.Pure()
                .BindIf(collected, _ => uncertainty
                    .CalculateReferenceMass(Id, mpeSum, standardDeviation, indicationCount, conveyorNumber,
                        new[] { At(1), At(4), At(2), At(3) }, nominal, deviceSettings)
                    .Map(referenceMass => packageCalibration.GetPackageCalibrationResults(referenceMass, nominalTareWeight, nominal,
                        At(1), At(4), At(2), At(3)))
                    .Tap(results =>
                    {
                        Results = TestLoadCalibrationResults.Create(results.ReferenceNetWeight, results.ReferenceGrossWeight,
                            results.MeasurementUncertainty);
                        TestResultsCollected = true;
                    })
                    .AsUnit())
                .Map(_ => (IReadOnlyDictionary<IndicationCandidate, ValidationErrorCollection>)_indications.ToDictionary(
                    i => new IndicationCandidate { Id = i.Id.Id, Value = i.Value, Position = i.Position, Confirmed = i.Confirmed, Timestamp = i.Timestamp },
                    AlertNotWithinExpectedValue));
        }

        /// <summary> Marks the test as sent to the device (true) or taken back from it (false). </summary>
        public Result<Unit, IValidationState> SendTestToAWI(bool sent)
        {
            TestSentToAWI = sent;
            return ValidationStateBuilder.Pure();
        }

        /// <summary> The results need all four indications confirmed. </summary>
        public Result<Unit, IValidationState> SetCalibrationResults(TestLoadCalibrationResultsCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(_indications.Count == 0 || _indications.Any(x => !x.Confirmed),
                    ValidationError.Create(nameof(Indications), string.Empty, GeneralErrors.ValueRequiredErrorCode))
                .Tap(() =>
                {
                    Results = TestLoadCalibrationResults.Create(candidate.ReferenceNetWeight, candidate.ReferenceGrossWeight,
                        candidate.MeasurementUncertainty);
                    TestResultsCollected = true;
                });
        }

        public void Complete()
        {
            Completed = true;
            CompletedTimestamp = DateTimeOffset.Now;
        }

        /// <summary>
        /// Starts the calibration again with a reason: the confirmed indications are reported in a restart event,
        /// every indication starts over (reference weights at the nominal weight, package at the article's gross
        /// weight) and results, completion and the device flags are cleared.
        /// </summary>
        public Result<Unit, IValidationState> RestartTest(AuditReason reason, IndicationCollectMethod method, decimal nominalGrossWeight,
            IAwiccHighResolutionService highResolutionService, IAwiccIndicationService indicationService,
            INAWIIndicationService nawiService, bool useNAWI, int conveyorNumber)
        {
            if (reason == null) throw new ArgumentNullException(nameof(reason));

            var confirmed = _indications.Where(x => x.Confirmed)
                .Select(x => new ResetIndicationData(x.Position, x.Value.RoundedValue, x.Timestamp, x.Value.RangeId?.Value))
                .ToList();
            return CreateIndications(nominalGrossWeight, conveyorNumber, highResolutionService, nawiService, useNAWI)
                .Tap(() =>
                {
                    ConveyorNumber = conveyorNumber;
                    Results = null;
                    Completed = false;
                    CompletedTimestamp = null;
                    TestSentToAWI = false;
                    TestResultsCollected = false;
                    if (confirmed.Count > 0)
                    {
                        AddDomainEvent(new TestLoadCalibrationIndicationRestartEvent(Id, method, confirmed, reason));
                    }
                });
        }

        /// <summary>
        /// The package was given another id; the calibration is keyed by the new one.
        /// </summary>
        public void UpdateTestLoadId(string testLoadId) => Id = testLoadId;
    }
}
