using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates
{
    /// <summary>
    /// A dynamic repeatability test: one article run again and again over a conveyor of a lane;
    /// the readings' mean, spread and systematic error against the reference weight decide it.
    /// </summary>
    public class DynamicRepeatabilityTest : DomainAggregateRoot<CertificateTestId>
    {
        public DynamicRepeatabilityTestSetup Setup { get; private set; }

        public DynamicRepeatabilityTestExecution Execution { get; private set; }

        public DynamicRepeatabilityTestResult Results { get; private set; }

        public bool TestSentToAWI { get; private set; }

        public bool TestResultsCollected { get; private set; }

        public bool Completed { get; private set; }

        public DateTimeOffset? CompletedTimestamp { get; private set; }

        private DynamicRepeatabilityTest() { }

        private DynamicRepeatabilityTest(CertificateTestId id, DynamicRepeatabilityTestSetup setup,
            DynamicRepeatabilityTestExecution execution, DynamicRepeatabilityTestResult results)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Setup = setup;
            Execution = execution;
            Results = results;
        }

        /// <summary>
        /// Builds the test from its candidate; without a number of weighings the minimum for the
        /// tolerance, device type and article weight is taken, and without readings one reading a
        /// weighing starts at the reference weight.
        /// </summary>
        public static Result<DynamicRepeatabilityTest, IValidationState> Create(DynamicRepeatabilityTestCandidate candidate,
            AutomaticWeighingType automaticWeighingType, AwiccTolerance tolerance, bool toleranceTypeChanged,
            bool otherConveyorTested, IDeviceSettingsService deviceSettingsService,
            IDynamicNumberOfWeighingsService numberOfWeighingsService, IAwiccToleranceService toleranceService,
            IAWIIndicationService indicationService)
        {
            if (candidate?.Setup == null) throw new ArgumentNullException(nameof(candidate));
            if (candidate.TestId == null) throw new ArgumentNullException(nameof(candidate.TestId));
            if (numberOfWeighingsService == null) throw new ArgumentNullException(nameof(numberOfWeighingsService));

            var numberOfWeighings = candidate.Setup.NumberOfRepeatingWeighings
                ?? numberOfWeighingsService.GetRepeatabilityMinimumNumberOfTests(tolerance?.Name ?? candidate.Setup.AwiccStandardTolerance,
                    automaticWeighingType?.Name ?? candidate.Setup.AutomaticWeighingType, candidate.Setup.NominalNetWeight);
            var setup = DynamicRepeatabilityTestSetup.Create(candidate.Setup, numberOfWeighings);

            return DynamicRepeatabilityTestExecution.Create(candidate.Execution, numberOfWeighings, setup.IndicationReferenceValue,
                    candidate.TestId.ConveyorNumber, indicationService)
                .Map(execution => new DynamicRepeatabilityTest(candidate.TestId, setup, execution,
                    DynamicRepeatabilityTestResult.Create(candidate.Result)));
        }

        /// <summary>
        /// Judges every reading against the MPE and the MID MPE, then computes the test's figures
        /// and verdicts from the readings.
        /// </summary>
        public Result<Unit, IValidationState> RecalculateResults(IDynamicRepeatabilityCalculationsService calculations,
            AutomaticWeighingType automaticWeighingType, decimal? configuredBeltSpeed)
        {
            if (calculations == null) throw new ArgumentNullException(nameof(calculations));

            foreach (var indication in Execution.Indications)
                indication.CalculateResults(Setup.MPESystematicError, Setup.MIDMPE, Setup.IndicationReferenceValue, Setup.IsOimlCheckweigher);

            var resolution = Execution.Indications
                .Select(i => i.Value.IncrementDeltaStep ?? 0m)
                .Where(step => step > 0)
                .DefaultIfEmpty(0m)
                .Min();

            Results.Calculate(
                Execution.Indications.Select(i => (i.Value.RoundedValue, i.Error, i.Result, i.MIDResult)).ToList(),
                resolution, Setup.IndicationReferenceValue, Setup.MPESystematicError, Setup.MPEStandardDeviation, Setup.MIDMPE,
                ((decimal?)Execution.MeasuredBeltSpeed, (decimal?)Execution.InfeedMeasuredBeltSpeed, (decimal?)Execution.OutfeedMeasuredBeltSpeed),
                configuredBeltSpeed, calculations, automaticWeighingType);
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Every reading is checked (on a USB source also against the resolution), and the setup's
        /// number of weighings and the readings reach the minimum for the tolerance, device type and
        /// article's gross weight (the minimum a new test is created with).
        /// </summary>
        public static Result<Unit, IValidationState> Validate(DynamicRepeatabilityTestCandidate candidate, bool isUSBSource,
            IDynamicNumberOfWeighingsService numberOfWeighingsService, IAWIIndicationService indicationService)
        {
            if (candidate?.Setup == null || candidate.TestId == null) throw new ArgumentNullException(nameof(candidate));
            if (numberOfWeighingsService == null) throw new ArgumentNullException(nameof(numberOfWeighingsService));

            var setup = candidate.Setup;
            var readings = candidate.Execution?.Indications ?? Array.Empty<DynamicRepeatabilityTestIndicationCandidate>();
            var minimum = numberOfWeighingsService.GetRepeatabilityMinimumNumberOfTests(setup.AwiccStandardTolerance,
                setup.AutomaticWeighingType, setup.NominalGrossWeight);

            var errors = new List<ValidationError>();
            foreach (var reading in readings)
                DynamicRepeatabilityTestIndication.Validate(reading, candidate.TestId.ConveyorNumber, indicationService, isUSBSource)
                    .TapError(state => errors.AddRange(state.ToErrors()));
            var tooFew = DynamicTestsErrors.MinimumNumberOfTests(minimum);
            if (setup.NumberOfRepeatingWeighings < minimum)
                errors.Add(ValidationError.Create(nameof(setup.NumberOfRepeatingWeighings), tooFew.ErrorMessage, tooFew.ErrorCode,
                    setup.NumberOfRepeatingWeighings));
            if (readings.Count < minimum)
                errors.Add(tooFew);

            return errors.Count > 0 ? ValidationStateBuilder.Pure().AppendErrors(errors) : ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// The screen's test (else the stored readings) is validated against the stored setup.
        /// </summary>
        public Result<Unit, IValidationState> CompleteTest(DynamicRepeatabilityTestCandidate candidate,
            AutomaticWeighingType automaticWeighingType, bool testedOnOtherConveyor, bool isUSBSource,
            IDeviceSettingsService deviceSettingsService, IDynamicNumberOfWeighingsService numberOfWeighingsService,
            IAwiccToleranceService toleranceService, IAWIIndicationService indicationService)
        {
            var readings = candidate?.Execution?.Indications
                ?? Execution.Indications.Select(i => new DynamicRepeatabilityTestIndicationCandidate
                {
                    Id = i.Id.Id,
                    Position = i.Position,
                    Value = i.Value.RoundedValue,
                    Confirmed = i.Confirmed
                }).ToList();
            var stored = new DynamicRepeatabilityTestCandidate
            {
                TestId = Id,
                Setup = new DynamicRepeatabilityTestSetupCandidate
                {
                    NumberOfRepeatingWeighings = Setup.NumberOfRepeatingWeighings, AwiccStandardTolerance = Setup.AwiccStandardTolerance,
                    AutomaticWeighingType = automaticWeighingType?.Name ?? Setup.AutomaticWeighingType, NominalGrossWeight = Setup.NominalGrossWeight
                },
                Execution = new DynamicRepeatabilityTestExecutionCandidate { Indications = readings }
            };

            var validation = Validate(stored, isUSBSource, numberOfWeighingsService, indicationService);
            if (validation.IsFailure)
                return validation;

            Completed = true;
            CompletedTimestamp ??= DateTimeOffset.Now;
            AddDomainEvent(new DynamicRepeatabilityCompletedEvent());
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> SetValue(Guid indicationId, decimal value, int conveyorNumber,
            IAWIIndicationService indicationService) =>
            IndicationExists(indicationId)
                .Bind(indication => indication.SetValue(value, conveyorNumber, indicationService));

        /// <summary>
        /// Confirms a reading; changing one already confirmed needs a reason, which is audited.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmValue(Guid indicationId, decimal value, int conveyorNumber,
            IAWIIndicationService indicationService, string reason) =>
            IndicationExists(indicationId)
                .Bind(indication => indication.Confirmed && value != indication.InitialValue.RoundedValue
                    ? AuditConfirmedChange(indication, reason)
                    : indication)
                .Bind(indication => indication.ConfirmValue(value, conveyorNumber, indicationService, Setup.MPESystematicError,
                    Setup.MIDMPE, Setup.IndicationReferenceValue, Setup.IsOimlCheckweigher));

        private Result<DynamicRepeatabilityTestIndication, IValidationState> AuditConfirmedChange(
            DynamicRepeatabilityTestIndication indication, string reason) =>
            reason == null
                ? ValidationStateBuilder.Zero<DynamicRepeatabilityTestIndication>().AppendError(GeneralErrors.ReasonRequired())
                : AuditReason.Create(reason)
                    .Tap(r => AddDomainEvent(new DynamicRepeatabilityIndicationValueAuditCompleted(Id,
                        new IndicationValueAuditCompleted(indication.Position, indication.InitialValue, r, indication.Timestamp))))
                    .Map(_ => indication);

        /// <summary>
        /// Confirms, with the one timestamp, every reading before the given one not yet confirmed.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmPreviousIndications(Guid indicationId) =>
            IndicationExists(indicationId)
                .Tap(indication =>
                {
                    var timestamp = DateTimeOffset.Now;
                    foreach (var previous in Execution.Indications.Where(i => i.Position < indication.Position))
                        previous.ConfirmPreviousValue(timestamp);
                })
                .AsUnit();

        /// <summary>
        /// Starts the readings again for the setup's number of weighings. Once a reading is
        /// confirmed this needs a reason, and the confirmed readings are recorded in a reset event.
        /// </summary>
        public Result<Unit, IValidationState> RecreateIndications(DynamicRepeatabilityTestSetupCandidate setupCandidate,
            int conveyorNumber, AutomaticWeighingType automaticWeighingType, decimal? configuredBeltSpeed,
            IAWIIndicationService indicationService, IDynamicRepeatabilityCalculationsService calculations, string reason)
        {
            if (setupCandidate == null) throw new ArgumentNullException(nameof(setupCandidate));

            var confirmed = Execution.Indications.Where(i => i.Confirmed).ToList();
            var audit = confirmed.Count == 0
                ? ValidationStateBuilder.Pure()
                : reason == null
                    ? ValidationStateBuilder.Zero().AppendError(GeneralErrors.ReasonRequired())
                    : AuditReason.Create(reason)
                        .Tap(r => AddDomainEvent(new DynamicRepeatabilityIndicationsResetEvent(confirmed
                            .Select(i => new ResetIndicationData(i.Position, i.Value.RoundedValue, i.Timestamp, i.Value.RangeId?.Value))
                            .ToList(), Id, r)))
                        .AsUnit();

            var setup = DynamicRepeatabilityTestSetup.Create(setupCandidate,
                setupCandidate.NumberOfRepeatingWeighings ?? Setup.NumberOfRepeatingWeighings);

            return audit
                .Check(_ => Execution.RecreateIndications(setup.NumberOfRepeatingWeighings, setup.IndicationReferenceValue,
                    conveyorNumber, indicationService))
                .Tap(() =>
                {
                    Setup = setup;
                    TestResultsCollected = false;
                })
                .Bind(_ => RecalculateResults(calculations, automaticWeighingType, configuredBeltSpeed));
        }

        public Result<Unit, IValidationState> RevertValue(Guid indicationId, IAWIIndicationService indicationService,
            int conveyorNumber, IDynamicRepeatabilityCalculationsService calculations,
            AutomaticWeighingType automaticWeighingType, decimal? configuredBeltSpeed) =>
            IndicationExists(indicationId)
                .Check(indication => indication.RevertValue(indicationService, conveyorNumber))
                .Bind(_ => RecalculateResults(calculations, automaticWeighingType, configuredBeltSpeed));

        public Result<Unit, IValidationState> SetNextIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetNextRange(Id.ConveyorNumber, indicationService)).AsUnit();

        public Result<Unit, IValidationState> SetPreviousIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetPreviousRange(Id.ConveyorNumber, indicationService)).AsUnit();

        public Result<Unit, IValidationState> SetMeasuredBeltSpeed(decimal? value)
        {
            Execution.SetMeasuredBeltSpeed(value);
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> SetInfeedMeasuredBeltSpeed(decimal? value)
        {
            Execution.SetInfeedMeasuredBeltSpeed(value);
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> SetOutfeedMeasuredBeltSpeed(decimal? value)
        {
            Execution.SetOutfeedMeasuredBeltSpeed(value);
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> SetRecommendedCorrectionFactor(decimal? value, AutomaticWeighingType automaticWeighingType)
        {
            Results.SetRecommendedCorrectionFactor(value);
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// The systematic error and MID limits as the screen sets them; the readings are judged again.
        /// </summary>
        public Result<Unit, IValidationState> SetTolerance(DynamicRepeatabilityTestSetupCandidate candidate,
            IDynamicRepeatabilityCalculationsService calculations, AutomaticWeighingType automaticWeighingType,
            decimal? configuredBeltSpeed)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            Setup.SetTolerances(candidate.MPESystematicError, candidate.MIDMPE);
            return RecalculateResults(calculations, automaticWeighingType, configuredBeltSpeed);
        }

        public Result<Unit, IValidationState> SetStandardDeviationTolerance(decimal? mpeStandardDeviation,
            IDynamicRepeatabilityCalculationsService calculations, AutomaticWeighingType automaticWeighingType,
            decimal? configuredBeltSpeed)
        {
            Setup.SetStandardDeviationTolerance(mpeStandardDeviation);
            return RecalculateResults(calculations, automaticWeighingType, configuredBeltSpeed);
        }

        /// <summary>
        /// Readings read back from the AWI's LMDC file: one for each position; audit records also
        /// set the value and are audited with their code as the reason.
        /// </summary>
        public Result<Unit, IValidationState> SetLMDCIndications(IEnumerable<LMDCIndicationCandidate> lmdcIndications,
            IDynamicRepeatabilityCalculationsService calculations, AutomaticWeighingType automaticWeighingType,
            decimal? configuredBeltSpeed) =>
            SetCollectedIndications(lmdcIndications, GeneralErrors.LMDCFileCorruptedError(nameof(Execution)), calculations,
                automaticWeighingType, configuredBeltSpeed);

        /// <summary>
        /// Readings read from a USB file, taken as the LMDC readings are.
        /// </summary>
        public Result<Unit, IValidationState> SetUSBIndications(IEnumerable<LMDCIndicationCandidate> usbIndications,
            IDynamicRepeatabilityCalculationsService calculations, AutomaticWeighingType automaticWeighingType,
            decimal? configuredBeltSpeed) =>
            SetCollectedIndications(usbIndications, GeneralErrors.USBFileCorruptedError(nameof(Execution)), calculations,
                automaticWeighingType, configuredBeltSpeed);

        private Result<Unit, IValidationState> SetCollectedIndications(IEnumerable<LMDCIndicationCandidate> collected,
            ValidationError corrupted, IDynamicRepeatabilityCalculationsService calculations,
            AutomaticWeighingType automaticWeighingType, decimal? configuredBeltSpeed)
        {
            if (calculations == null) throw new ArgumentNullException(nameof(calculations));
            var rows = (collected ?? Array.Empty<LMDCIndicationCandidate>()).ToList();

            return CheckCollectedIndications(rows, corrupted)
                .Tap(_ =>
                {
                    foreach (var indication in Execution.Indications)
                        foreach (var row in rows.Where(r => r.Number == indication.Position && r.IndicationTS != DateTime.MinValue))
                        {
                            indication.SetLMDCValue(row.Indication);
                            if (row.IsAuditRecord)
                                AuditReason.Create(row.AuditCode).Tap(reason =>
                                    AddDomainEvent(new DynamicRepeatabilityIndicationValueAuditCompleted(Id,
                                        new IndicationValueAuditCompleted(indication.Position, indication.Value, reason, row.IndicationTS))));
                        }
                })
                .Tap(status => TestResultsCollected = status == AwiIndicationsStatus.Collected)
                .Bind(_ => RecalculateResults(calculations, automaticWeighingType, configuredBeltSpeed));
        }

        private Result<AwiIndicationsStatus, IValidationState> CheckCollectedIndications(
            IReadOnlyCollection<LMDCIndicationCandidate> rows, ValidationError corruptedError)
        {
            // Rows without a timestamp are empty; a file of audit records only (or of nothing) is discarded.
            var filled = rows.Where(r => r.IndicationTS != DateTime.MinValue).ToList();
            var status = filled.All(r => r.IsAuditRecord) ? AwiIndicationsStatus.Discarded : AwiIndicationsStatus.Collected;
            var readings = filled.Where(r => !r.IsAuditRecord).ToList();

            var corrupted = filled.Any(r => Execution.Indications.All(i => i.Position != r.Number))
                || status == AwiIndicationsStatus.Collected
                   && (readings.Count != Execution.Indications.Count
                       || Execution.Indications.Any(i => readings.All(r => r.Number != i.Position)));

            return corrupted
                ? ValidationStateBuilder.Zero<AwiIndicationsStatus>().AppendError(corruptedError)
                : status;
        }

        public Result<Unit, IValidationState> SendTestToAWI(bool isSent = true)
        {
            TestSentToAWI = isSent;
            if (isSent)
                TestResultsCollected = false;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// A missing reading gives a not-null error instead of an exception.
        /// </summary>
        public Result<DynamicRepeatabilityTestIndication, IValidationState> IndicationExists(Guid indicationId) =>
            ValidationStateBuilder.Pure()
                .Map(_ => Execution.Indications.FirstOrDefault(i => i.Id.Id == indicationId))
                .AppendErrors(i => i.RequireArgument(nameof(DynamicRepeatabilityTestIndication)).NotNull().Errors);

        /// <summary>
        /// The package was given another id: the test keeps its stage, lane and conveyor under the new id.
        /// </summary>
        public void UpdateTestLoadId(string testLoadId) =>
            Id = CertificateTestId.Create(Id.Stage, testLoadId, Id.LaneNumber, Id.ConveyorNumber).Value;
    }
}
