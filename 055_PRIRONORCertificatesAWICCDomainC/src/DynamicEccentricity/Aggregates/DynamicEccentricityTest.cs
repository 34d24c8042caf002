using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates
{
    /// <summary>
    /// A dynamic eccentricity test: the article run along the left and then the right side of a
    /// conveyor; each side's readings are judged against the reference weight and the centred
    /// (repeatability) mean.
    /// </summary>
    public class DynamicEccentricityTest : DomainAggregateRoot<CertificateTestId>
    {
        public DynamicEccentricityTestSetup Setup { get; private set; }

        public DynamicEccentricityTestExecution Execution { get; private set; }

        public DynamicEccentricityTestResults Results { get; private set; }

        public bool IsOimlClosest3WeighingTest { get; private set; }

        public bool LeftTestSentToAWI { get; private set; }

        public bool RightTestSentToAWI { get; private set; }

        public bool LeftTestResultsCollected { get; private set; }

        public bool RightTestResultsCollected { get; private set; }

        public bool Completed { get; private set; }

        public DateTimeOffset? CompletedTimestamp { get; private set; }

        private DynamicEccentricityTest() { }

        /// <summary>
        /// Builds the test from its setup: both sides start with one reading a weighing at the
        /// reference weight, and the figures are calculated from them.
        /// </summary>
        public static Result<DynamicEccentricityTest, IValidationState> Create(DynamicEccentricityTestCandidate candidate,
            bool isOimlClosest3WeighingTest, decimal repeatabilityMean, IDeviceSettingsService deviceSettingsService,
            IDynamicEccentricityToleranceService toleranceService, IAWIIndicationService indicationService,
            IDynamicEccentricityResultsService resultsService, AwiccTolerance tolerance, bool toleranceTypeChanged)
        {
            if (candidate?.Setup == null) throw new ArgumentNullException(nameof(candidate));
            if (candidate.TestId == null) throw new ArgumentNullException(nameof(candidate.TestId));
            if (resultsService == null) throw new ArgumentNullException(nameof(resultsService));

            var numberOfWeighings = candidate.Setup.NumberOfRepeatingWeighings ?? 0;
            candidate.Setup.NumberOfRepeatingWeighings = numberOfWeighings;
            return DynamicEccentricityTestExecution.Create(candidate.Setup, candidate.TestId.ConveyorNumber, indicationService)
                .Map(execution => new DynamicEccentricityTest
                {
                    Id = candidate.TestId,
                    Setup = DynamicEccentricityTestSetup.Create(candidate.Setup, numberOfWeighings),
                    Execution = execution,
                    Results = DynamicEccentricityTestResults.Create(candidate.Results, repeatabilityMean),
                    IsOimlClosest3WeighingTest = isOimlClosest3WeighingTest
                })
                .Tap(test => test.Results.Calculate(test.Execution.LeftIndications, test.Execution.RightIndications, test.Setup, resultsService));
        }

        /// <summary>
        /// Every reading of both sides is checked against the reference weight (on a USB source also
        /// against the resolution), and each side holds at least the minimum number of weighings.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(DynamicEccentricityTestCandidate candidate,
            bool isOimlClosest3WeighingTest, bool isUSBSource, IDeviceSettingsService deviceSettingsService,
            IDynamicEccentricityNumberOfWeighingsService numberOfWeighingsService,
            IDynamicEccentricityToleranceService toleranceService, IAWIIndicationService indicationService)
        {
            if (candidate?.Setup == null || candidate.Execution == null) throw new ArgumentNullException(nameof(candidate));
            if (numberOfWeighingsService == null) throw new ArgumentNullException(nameof(numberOfWeighingsService));

            var setup = candidate.Setup;
            var referenceWeight = setup.AutomaticWeighingType == AutomaticWeighingType.Checkweigher.Name
                ? setup.ReferenceNetWeight
                : setup.ReferenceGrossWeight;
            var minimum = numberOfWeighingsService.GetMinimumNumberOfTests(setup.AutomaticWeighingType, setup.NominalNetWeight,
                isOimlClosest3WeighingTest);
            var tooFew = (candidate.Execution.LeftIndications?.Count ?? 0) < minimum
                || (candidate.Execution.RightIndications?.Count ?? 0) < minimum;

            return DynamicEccentricityTestExecution.Validate(candidate.Execution, candidate.TestId.ConveyorNumber, referenceWeight,
                    isUSBSource, deviceSettingsService, indicationService)
                .Bind(_ => tooFew
                    ? ValidationStateBuilder.Pure().AppendError(DynamicTestsErrors.MinimumNumberOfTests(minimum))
                    : ValidationStateBuilder.Pure());
        }

        public Result<Unit, IValidationState> CompleteTest(DynamicEccentricityTestCandidate candidate, bool isUSBSource,
            IDeviceSettingsService deviceSettingsService, IAWIIndicationService indicationService,
            IDynamicEccentricityNumberOfWeighingsService numberOfWeighingsService,
            IDynamicEccentricityToleranceService toleranceService) =>
            Validate(candidate ?? ToCandidate(), IsOimlClosest3WeighingTest, isUSBSource, deviceSettingsService,
                    numberOfWeighingsService, toleranceService, indicationService)
                .Tap(() =>
                {
                    Completed = true;
                    CompletedTimestamp ??= DateTimeOffset.Now;
                    AddDomainEvent(new DynamicTestCompletedEvent(Id.ArticleId, Id.Stage.Name));
                });

        public Result<Unit, IValidationState> RecalculateResults(IDynamicEccentricityResultsService resultsService,
            string automaticWeighingType)
        {
            if (resultsService == null) throw new ArgumentNullException(nameof(resultsService));
            foreach (var indication in Execution.LeftIndications.Concat(Execution.RightIndications))
                indication.CalculateResults(Setup.Tolerance, Setup.ReferenceWeight, automaticWeighingType ?? Setup.AutomaticWeighingType);
            Results.Calculate(Execution.LeftIndications, Execution.RightIndications, Setup, resultsService);
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> SetValue(Guid indicationId, decimal value, int conveyorNumber,
            string automaticWeighingType, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Bind(i => i.SetValue(value, conveyorNumber, indicationService));

        /// <summary>
        /// Confirms a reading; changing one already confirmed needs a reason, which is audited.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmValue(Guid indicationId, decimal value, int conveyorNumber,
            IAWIIndicationService indicationService, string reason, string automaticWeighingType) =>
            IndicationExists(indicationId)
                .Bind(i => i.Confirmed && value != i.InitialValue.RoundedValue ? AuditConfirmedChange(i, reason) : i)
                .Bind(i => i.ConfirmValue(value, conveyorNumber, indicationService, Setup.Tolerance, Setup.ReferenceWeight,
                    automaticWeighingType ?? Setup.AutomaticWeighingType));

        private Result<DynamicEccentricityTestIndication, IValidationState> AuditConfirmedChange(
            DynamicEccentricityTestIndication indication, string reason) =>
            reason == null
                ? ValidationStateBuilder.Zero<DynamicEccentricityTestIndication>().AppendError(GeneralErrors.ReasonRequired())
                : AuditReason.Create(reason)
                    .Tap(r => AddDomainEvent(new DynamicEccentricityIndicationValueAuditCompleted(Id, IsLeft(indication),
                        new IndicationValueAuditCompleted(indication.Position, indication.InitialValue, r, indication.Timestamp))))
                    .Map(_ => indication);

        /// <summary>
        /// Confirms, with one timestamp, the readings of the same side before the given one.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmPreviousIndications(Guid indicationId) =>
            IndicationExists(indicationId)
                .Tap(indication =>
                {
                    var timestamp = DateTimeOffset.Now;
                    foreach (var previous in SideOf(indication).Where(i => i.Position < indication.Position))
                        previous.ConfirmPreviousValue(timestamp);
                })
                .AsUnit();

        public Result<Unit, IValidationState> RevertValue(Guid indicationId, IAWIIndicationService indicationService,
            int conveyorNumber, string automaticWeighingType, IDynamicEccentricityResultsService resultsService) =>
            IndicationExists(indicationId)
                .Check(i => i.RevertValue(indicationService, conveyorNumber))
                .Bind(_ => RecalculateResults(resultsService, automaticWeighingType));

        public Result<Unit, IValidationState> SetNextIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetNextRange(Id.ConveyorNumber, indicationService)).AsUnit();

        public Result<Unit, IValidationState> SetPreviousIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetPreviousRange(Id.ConveyorNumber, indicationService)).AsUnit();

        /// <summary>
        /// Starts both sides again with the setup's (new) number of weighings.
        /// </summary>
        public Result<Unit, IValidationState> RecreateIndications(DynamicEccentricityTestSetupCandidate setupCandidate,
            int conveyorNumber, IAWIIndicationService indicationService, IDynamicEccentricityResultsService resultsService) =>
            Execution.RecreateIndications(setupCandidate ?? throw new ArgumentNullException(nameof(setupCandidate)), conveyorNumber, indicationService)
                .Tap(() => Restarted(setupCandidate, true, true))
                .Bind(_ => RecalculateResults(resultsService, setupCandidate.AutomaticWeighingType));

        public Result<Unit, IValidationState> RestartLeftIndications(DynamicEccentricityTestSetupCandidate setupCandidate,
            int conveyorNumber, IAWIIndicationService indicationService, IDynamicEccentricityResultsService resultsService,
            string reason) =>
            AuditReset(Execution.LeftIndications, true, reason)
                .Check(_ => Execution.RecreateLeftIndications(setupCandidate ?? throw new ArgumentNullException(nameof(setupCandidate)),
                    conveyorNumber, indicationService))
                .Tap(() => Restarted(setupCandidate, true, false))
                .Bind(_ => RecalculateResults(resultsService, setupCandidate.AutomaticWeighingType));

        public Result<Unit, IValidationState> RestartRightIndications(DynamicEccentricityTestSetupCandidate setupCandidate,
            int conveyorNumber, IAWIIndicationService indicationService, IDynamicEccentricityResultsService resultsService,
            string reason) =>
            AuditReset(Execution.RightIndications, false, reason)
                .Check(_ => Execution.RecreateRightIndications(setupCandidate ?? throw new ArgumentNullException(nameof(setupCandidate)),
                    conveyorNumber, indicationService))
                .Tap(() => Restarted(setupCandidate, false, true))
                .Bind(_ => RecalculateResults(resultsService, setupCandidate.AutomaticWeighingType));

        private void Restarted(DynamicEccentricityTestSetupCandidate setupCandidate, bool left, bool right)
        {
            Setup = DynamicEccentricityTestSetup.Create(setupCandidate, setupCandidate.NumberOfRepeatingWeighings ?? Setup.NumberOfRepeatingWeighings);
            if (left) LeftTestResultsCollected = false;
            if (right) RightTestResultsCollected = false;
            Completed = false;
        }

        /// <summary>
        /// Once a reading of the side is confirmed, starting it again needs a reason, and the
        /// confirmed readings are recorded in a reset event.
        /// </summary>
        private Result<Unit, IValidationState> AuditReset(IEnumerable<DynamicEccentricityTestIndication> side, bool isLeft, string reason)
        {
            var confirmed = side.Where(i => i.Confirmed).ToList();
            if (confirmed.Count == 0)
                return ValidationStateBuilder.Pure();
            if (reason == null)
                return ValidationStateBuilder.Zero().AppendError(GeneralErrors.ReasonRequired());
            return AuditReason.Create(reason)
                .Tap(r => AddDomainEvent(new DynamicEccentricityIndicationsResetEvent(confirmed
                    .Select(i => new ResetIndicationData(i.Position, i.Value.RoundedValue, i.Timestamp, i.Value.RangeId?.Value))
                    .ToList(), isLeft, Id, r)))
                .AsUnit();
        }

        public Result<Unit, IValidationState> SetLeftLMDCIndications(IEnumerable<LMDCIndicationCandidate> indications,
            string automaticWeighingType, IDynamicEccentricityResultsService resultsService) =>
            SetCollectedIndications(indications, true, GeneralErrors.LMDCFileCorruptedError(nameof(Execution)), automaticWeighingType, resultsService);

        public Result<Unit, IValidationState> SetRightLMDCIndications(IEnumerable<LMDCIndicationCandidate> indications,
            string automaticWeighingType, IDynamicEccentricityResultsService resultsService) =>
            SetCollectedIndications(indications, false, GeneralErrors.LMDCFileCorruptedError(nameof(Execution)), automaticWeighingType, resultsService);

        public Result<Unit, IValidationState> SetLeftUSBIndications(IEnumerable<LMDCIndicationCandidate> indications,
            string automaticWeighingType, IDynamicEccentricityResultsService resultsService) =>
            SetCollectedIndications(indications, true, GeneralErrors.USBFileCorruptedError(nameof(Execution)), automaticWeighingType, resultsService);

        public Result<Unit, IValidationState> SetRightUSBIndications(IEnumerable<LMDCIndicationCandidate> indications,
            string automaticWeighingType, IDynamicEccentricityResultsService resultsService) =>
            SetCollectedIndications(indications, false, GeneralErrors.USBFileCorruptedError(nameof(Execution)), automaticWeighingType, resultsService);

        /// <summary>
        /// Readings read back for one side: one for each position; audit records also set the
        /// value and are audited with their code as the reason. A file of audit records only is
        /// discarded; a file whose readings do not match the side's positions is corrupted.
        /// </summary>
        private Result<Unit, IValidationState> SetCollectedIndications(IEnumerable<LMDCIndicationCandidate> collected, bool isLeft,
            ValidationError corrupted, string automaticWeighingType, IDynamicEccentricityResultsService resultsService)
        {
            var side = isLeft ? Execution.LeftIndications : Execution.RightIndications;
            var filled = (collected ?? Array.Empty<LMDCIndicationCandidate>()).Where(r => r.IndicationTS != DateTime.MinValue).ToList();
            var readings = filled.Where(r => !r.IsAuditRecord).ToList();
            var collectedAll = !filled.All(r => r.IsAuditRecord);

            if (filled.Any(r => side.All(i => i.Position != r.Number))
                || collectedAll && (readings.Count != side.Count || side.Any(i => readings.All(r => r.Number != i.Position))))
                return ValidationStateBuilder.Pure().AppendError(corrupted);

            foreach (var indication in side)
                foreach (var row in filled.Where(r => r.Number == indication.Position))
                {
                    indication.SetLMDCValue(row.Indication);
                    if (row.IsAuditRecord)
                        AuditReason.Create(row.AuditCode).Tap(reason =>
                            AddDomainEvent(new DynamicEccentricityIndicationValueAuditCompleted(Id, isLeft,
                                new IndicationValueAuditCompleted(indication.Position, indication.Value, reason, row.IndicationTS))));
                }
            if (isLeft) LeftTestResultsCollected = collectedAll;
            else RightTestResultsCollected = collectedAll;
            return RecalculateResults(resultsService, automaticWeighingType);
        }

        public Result<Unit, IValidationState> SendLeftTestToAWI(bool isSent = true)
        {
            LeftTestSentToAWI = isSent;
            if (isSent) LeftTestResultsCollected = false;
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> SendRightTestToAWI(bool isSent = true)
        {
            RightTestSentToAWI = isSent;
            if (isSent) RightTestResultsCollected = false;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// A missing reading gives a not-null error instead of an exception.
        /// </summary>
        public Result<DynamicEccentricityTestIndication, IValidationState> IndicationExists(Guid indicationId) =>
            ValidationStateBuilder.Pure()
                .Map(_ => Execution.LeftIndications.Concat(Execution.RightIndications).FirstOrDefault(i => i.Id.Id == indicationId))
                .AppendErrors(i => i.RequireArgument(nameof(DynamicEccentricityTestIndication)).NotNull().Errors);

        public const string NotOimlClosestWeighingTestCode = "NotOimlClosestWeighingTest";

        /// <summary>
        /// A warning when OIML tolerances are chosen but the article is not among the three loads
        /// closest to a third of the capacity: OIML tolerances and weighings are then not applied.
        /// </summary>
        public ValidationErrorCollection AlertNotOimlClosestWeighingTest() =>
            (Setup.AwiccStandardTolerance == AwiccTolerance.OimlInitial.Name || Setup.AwiccStandardTolerance == AwiccTolerance.OimlInService.Name)
            && !IsOimlClosest3WeighingTest
                ? ValidationErrorCollection.Empty.WithError(ValidationError.Create(nameof(Setup.Tolerance), null,
                    NotOimlClosestWeighingTestCode, default, ErrorSeverity.Warning))
                : ValidationErrorCollection.Empty;

        private bool IsLeft(DynamicEccentricityTestIndication indication) => Execution.LeftIndications.Contains(indication);

        private IEnumerable<DynamicEccentricityTestIndication> SideOf(DynamicEccentricityTestIndication indication) =>
            IsLeft(indication) ? Execution.LeftIndications : Execution.RightIndications;

        private DynamicEccentricityTestCandidate ToCandidate() => new()
        {
            TestId = Id,
            Setup = new DynamicEccentricityTestSetupCandidate
            {
                Tolerance = Setup.Tolerance,
                StandardDeviationTolerance = Setup.StandardDeviationTolerance,
                NominalNetWeight = Setup.NominalNetWeight,
                NominalGrossWeight = Setup.NominalGrossWeight,
                ReferenceNetWeight = Setup.ReferenceNetWeight,
                ReferenceGrossWeight = Setup.ReferenceGrossWeight,
                NumberOfRepeatingWeighings = Setup.NumberOfRepeatingWeighings,
                AutomaticWeighingClass = Setup.AutomaticWeighingClass,
                AwiccStandardTolerance = Setup.AwiccStandardTolerance,
                AutomaticWeighingType = Setup.AutomaticWeighingType,
                ConveyorNumber = Id.ConveyorNumber,
                ConfiguredBeltSpeed = Setup.ConfiguredBeltSpeed
            },
            Execution = new DynamicEccentricityTestExecutionCandidate
            {
                LeftIndications = Execution.LeftIndications.Select(ToCandidate).ToList(),
                RightIndications = Execution.RightIndications.Select(ToCandidate).ToList()
            }
        };

        private static DynamicEccentricityTestIndicationCandidate ToCandidate(DynamicEccentricityTestIndication i) => new()
        {
            Id = i.Id.Id,
            Position = i.Position,
            Value = i.Value.RoundedValue,
            Confirmed = i.Confirmed
        };

        /// <summary>
        /// The package was given another id: the test keeps its stage, lane and conveyor under the new id.
        /// </summary>
        public void UpdateTestLoadId(string testLoadId) =>
            Id = CertificateTestId.Create(Id.Stage, testLoadId, Id.LaneNumber, Id.ConveyorNumber).Value;
    }
}
