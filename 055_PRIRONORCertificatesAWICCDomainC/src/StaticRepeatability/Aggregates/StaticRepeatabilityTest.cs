using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using DeviceDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects.DeviceDescriptor;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates
{
    /// <summary>
    /// A static repeatability test: one load weighed again and again on one range of a conveyor;
    /// the spread of the readings decides the result.
    /// </summary>
    public class StaticRepeatabilityTest : DomainAggregateRoot<StaticRepeatabilityTestId>
    {
        public StaticRepeatabilityTestSetup Setup { get; private set; }

        public StaticRepeatabilityTestExecution Execution { get; private set; }

        public StaticRepeatabilityTestResult Results { get; private set; }

        public bool IsCompleted { get; private set; }

        public DateTimeOffset? CompletedTimestamp { get; private set; }

        public bool TestSentToAWI { get; private set; }

        public bool TestResultsCollected { get; private set; }

        private StaticRepeatabilityTest() { }

        private StaticRepeatabilityTest(StaticRepeatabilityTestId id, StaticRepeatabilityTestSetup setup,
            StaticRepeatabilityTestExecution execution, StaticRepeatabilityTestResult results)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Setup = setup;
            Execution = execution;
            Results = results;
        }

        private decimal TestLoadValue => Setup.TestLoad.Value.RoundedValue;

        /// <summary>
        /// Only the AsFound and AsLeft stages hold the test, and the range must be one of the
        /// device's. The readings start at the load, and the result is computed from them.
        /// </summary>
        public static Task<Result<StaticRepeatabilityTest, IValidationState>> Create(StaticRepeatabilityTestId id,
            StaticRepeatabilityCandidate candidate, DeviceDescriptor deviceDescriptor, MethodDescriptor methodDescriptor,
            IAwiccHighResolutionService highResolutionService, IAwiccStaticToleranceService toleranceService,
            IStaticRepeatabilityCalculationsService calculations, ITestLoadSeriesService testLoadSeriesService,
            IAWIIndicationService indicationService)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            if (methodDescriptor == null) throw new ArgumentNullException(nameof(methodDescriptor));

            return ValidationStateBuilder.Pure()
                .AppendErrors(id.Stage.RequireArgument(nameof(Id), false)
                    .In("InvalidStageProvided", CertificateStage.AsFound, CertificateStage.AsLeft).Errors)
                .Map(_ => TestedRange(id, deviceDescriptor))
                .AppendErrors(range => range.RequireArgument(nameof(Range)).NotNull().Errors)
                .Bind(range => StaticRepeatabilityTestSetup.Create(candidate?.Setup, range, id.ConveyorNumber,
                    deviceDescriptor, methodDescriptor, highResolutionService, toleranceService, testLoadSeriesService))
                .Bind(setup => StaticRepeatabilityTestExecution.Create(candidate?.Execution,
                        setup.TestLoad.Value.RoundedValue, setup.Mpe, id.ConveyorNumber, indicationService)
                    .Map(execution => new StaticRepeatabilityTest(id, setup, execution,
                        StaticRepeatabilityTestResult.Create(execution.Indications, setup.Mpe, calculations))));
        }

        private static Range TestedRange(StaticRepeatabilityTestId id, DeviceDescriptor deviceDescriptor) =>
            deviceDescriptor.Ranges?.FirstOrDefault(r => r.Id.Value == id.RangeNo);

        /// <summary>
        /// The AsLeft test starts from the load and the MPE of the AsFound test.
        /// </summary>
        public Result<Unit, IValidationState> InitializeFrom(StaticRepeatabilityTest asFound,
            IAwiccStaticToleranceService toleranceService, IAwiccHighResolutionService highResolutionService,
            IAWIIndicationService indicationService, DeviceDescriptor deviceDescriptor, MethodDescriptor methodDescriptor,
            IStaticRepeatabilityCalculationsService calculations, ISpecificationFactory specifications)
        {
            if (asFound == null) throw new ArgumentNullException(nameof(asFound));
            if (methodDescriptor == null) throw new ArgumentNullException(nameof(methodDescriptor));

            var candidate = new AwiccTestLoadCandidate
            {
                IsDefault = true,
                TestLoad = new Shared.Application.Common.Dto.TestLoadDto
                {
                    TestLoad = asFound.Setup.TestLoad.Value,
                    UsedWeights = asFound.Setup.TestLoad.WeightIds.ToArray()
                }
            };
            return SetTestLoadValue(candidate, deviceDescriptor, methodDescriptor.Services.LegalCertification,
                    methodDescriptor.Services.LegalVerification, methodDescriptor.Tolerance, highResolutionService,
                    indicationService, toleranceService, calculations, specifications)
                .Tap(() =>
                {
                    Setup.SetMpe(asFound.Setup.Mpe);
                    CalculateResults(calculations);
                });
        }

        /// <summary>
        /// Sets the load (above zero, not above the tested range's capacity), evaluates its MPE
        /// and sets every reading to the new load.
        /// </summary>
        public Result<Unit, IValidationState> SetTestLoadValue(AwiccTestLoadCandidate candidate,
            DeviceDescriptor deviceDescriptor, bool legalCertification, bool legalVerification, AwiccTolerance tolerance,
            IAwiccHighResolutionService highResolutionService, IAWIIndicationService indicationService,
            IAwiccStaticToleranceService toleranceService, IStaticRepeatabilityCalculationsService calculations,
            ISpecificationFactory specifications)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));

            var range = TestedRange(Id, deviceDescriptor);
            if (range == null)
                return ValidationStateBuilder.Pure().AppendErrors(range.RequireArgument(nameof(Range)).NotNull().Errors);

            var value = candidate.TestLoad?.TestLoad.RoundedValue ?? 0m;
            var resolution = highResolutionService.GetResolution(value, Id.ConveyorNumber, AwiccTestType.Static) ?? 0m;

            return Setup.SetTestLoad(candidate, resolution, range.Capacity, specifications)
                .Tap(() => Setup.EvaluateMpe(range, deviceDescriptor.AutomaticWeighingClass, tolerance,
                    legalCertification, legalVerification, toleranceService))
                .Check(_ => Execution.SetIndicationsValue(TestLoadValue, TestLoadValue, Setup.Mpe, Id.ConveyorNumber,
                    indicationService))
                .Tap(() => CalculateResults(calculations));
        }

        /// <summary>
        /// Only a custom tolerance takes an MPE entered by hand; the readings are judged again.
        /// </summary>
        public Result<Unit, IValidationState> SetMpeValue(decimal? mpe, IAwiccStaticToleranceService toleranceService,
            AwiccTolerance tolerance)
        {
            if (toleranceService == null) throw new ArgumentNullException(nameof(toleranceService));

            if (tolerance != AwiccTolerance.CustomTolerance)
                return ValidationStateBuilder.Zero()
                    .AppendError(StaticRepeatabilityErrors.CustomToleranceValueSetNotAllowed(nameof(Setup.Mpe)));

            Setup.SetMpe(toleranceService.RoundedMpeFromValue(mpe));
            Execution.CalculateFields(TestLoadValue, Setup.Mpe);
            // The callers hand in no calculation service here; the rules are the domain's own.
            CalculateResults(new StaticRepeatabilityCalculationsService());
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Sets a reading. A confirmed reading changes only with a reason: without one, an audit is
        /// requested and the reason-required error returned; with one, the change is audited.
        /// </summary>
        public Result<Unit, IValidationState> SetIndicationValue(Guid indicationId, decimal value,
            WeighingRangeId rangeId, IAWIIndicationService indicationService,
            IStaticRepeatabilityCalculationsService calculations, string auditReason = null) =>
            IndicationExists(indicationId)
                .Bind(indication => AuditChange(indication, value, auditReason, indicationService))
                .Bind(indication => indication.SetValue(value, Id.ConveyorNumber, indicationService)
                    .Tap(() =>
                    {
                        indication.CalculateFields(TestLoadValue, Setup.Mpe);
                        CalculateResults(calculations);
                        AddDomainEvent(new StaticRepeatabilityIndicationValuesChanged(Id.ConveyorNumber, indication,
                            ValidationErrorCollection.Empty.WithErrors(AwiccBaseIndication.AlertMaxDeviceCapacityExceeded(
                                value, indicationId, indicationService.GetMaxCapacity(Id.ConveyorNumber)))));
                    }));

        private Result<StaticRepeatabilityIndication, IValidationState> AuditChange(StaticRepeatabilityIndication indication,
            decimal value, string reason, IAWIIndicationService indicationService)
        {
            if (!indication.Confirmed || value == indication.Value.RoundedValue)
                return indication;

            if (string.IsNullOrEmpty(reason))
            {
                AddDomainEvent(new IndicationValueAuditRequested(indication.Id, AwiccTestIndication.NumericFromDecimal(value)));
                return ValidationStateBuilder.Zero<StaticRepeatabilityIndication>()
                    .AppendError(GeneralErrors.ReasonRequired());
            }

            return AuditReason.Create(reason)
                .Tap(r => AddDomainEvent(new StaticRepeatabilityIndicationValueAuditCompleted(Id,
                    new IndicationValueAuditCompleted(indication.Position, indication.Value, r, indication.Timestamp))))
                .Map(_ => indication);
        }

        /// <summary>
        /// Confirms a reading; changing one already confirmed needs a reason, which is audited.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmIndicationValue(Guid indicationId, decimal value, int conveyorNumber,
            IAWIIndicationService indicationService, string reason, IStaticRepeatabilityCalculationsService calculations) =>
            IndicationExists(indicationId)
                .Bind(indication => indication.Confirmed && value != indication.InitialValue.RoundedValue
                    ? AuditConfirmedChange(indication, reason)
                    : indication)
                .Bind(indication => indication.ConfirmValue(value, conveyorNumber, indicationService, TestLoadValue, Setup.Mpe))
                .Tap(() => CalculateResults(calculations));

        private Result<StaticRepeatabilityIndication, IValidationState> AuditConfirmedChange(
            StaticRepeatabilityIndication indication, string reason) =>
            reason == null
                ? ValidationStateBuilder.Zero<StaticRepeatabilityIndication>().AppendError(GeneralErrors.ReasonRequired())
                : AuditReason.Create(reason)
                    .Tap(r => AddDomainEvent(new StaticRepeatabilityIndicationValueAuditCompleted(Id,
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
        /// Starts the readings again at the load. Once a reading is confirmed this needs a reason,
        /// and the confirmed readings are recorded in a restart event.
        /// </summary>
        public Result<Unit, IValidationState> RecreateIndications(int conveyorNumber, AwiccTolerance tolerance,
            IAWIIndicationService indicationService, IStaticRepeatabilityCalculationsService calculations,
            string reason = null)
        {
            var confirmed = Execution.Indications.Where(i => i.Confirmed).ToList();
            var audit = confirmed.Count == 0
                ? ValidationStateBuilder.Pure()
                : reason == null
                    ? ValidationStateBuilder.Zero().AppendError(GeneralErrors.ReasonRequired())
                    : AuditReason.Create(reason)
                        .Tap(r => AddDomainEvent(new StaticRepeatabilityIndicationRestartEvent(confirmed
                            .Select(i => new ResetIndicationData(i.Position, i.Value.RoundedValue, i.Timestamp, i.Value.RangeId?.Value))
                            .ToList(), Id, r)))
                        .AsUnit();

            return audit
                .Check(_ => Execution.RecreateIndications(TestLoadValue, Setup.Mpe, conveyorNumber, indicationService))
                .Tap(() =>
                {
                    TestResultsCollected = false;
                    CalculateResults(calculations);
                });
        }

        public Result<Unit, IValidationState> RevertValue(Guid indicationId, IAWIIndicationService indicationService,
            int conveyorNumber, IStaticRepeatabilityCalculationsService calculations) =>
            IndicationExists(indicationId)
                .Check(indication => indication.RevertValue(indicationService, conveyorNumber)
                    .Tap(() => indication.CalculateFields(TestLoadValue, Setup.Mpe)))
                .Tap(() => CalculateResults(calculations))
                .AsUnit();

        public Result<Unit, IValidationState> SetNextIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetNextRange(Id.ConveyorNumber, indicationService)).AsUnit();

        public Result<Unit, IValidationState> SetPreviousIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetPreviousRange(Id.ConveyorNumber, indicationService)).AsUnit();

        /// <summary>
        /// Readings read back from the AWI: a file of readings must hold one for each position;
        /// audit records also set the value and are audited with their code as the reason.
        /// </summary>
        public Result<Unit, IValidationState> SetLMDCIndications(IEnumerable<LMDCIndicationCandidate> lmdcIndications,
            IStaticRepeatabilityCalculationsService calculations)
        {
            if (calculations == null) throw new ArgumentNullException(nameof(calculations));
            var rows = (lmdcIndications ?? Array.Empty<LMDCIndicationCandidate>()).ToList();

            return CheckLMDCIndications(rows)
                .Tap(_ =>
                {
                    foreach (var indication in Execution.Indications)
                        foreach (var row in rows.Where(r => r.Number == indication.Position && r.IndicationTS != DateTime.MinValue))
                        {
                            indication.SetLMDCValue(row.Indication);
                            if (row.IsAuditRecord)
                                AuditReason.Create(row.AuditCode).Tap(reason =>
                                    AddDomainEvent(new StaticRepeatabilityIndicationValueAuditCompleted(Id,
                                        new IndicationValueAuditCompleted(indication.Position, indication.Value, reason, row.IndicationTS))));
                        }

                    Execution.CalculateFields(TestLoadValue, Setup.Mpe);
                    CalculateResults(calculations);
                })
                .Tap(status => TestResultsCollected = status == AwiIndicationsStatus.Collected)
                .AsUnit();
        }

        private Result<AwiIndicationsStatus, IValidationState> CheckLMDCIndications(IReadOnlyCollection<LMDCIndicationCandidate> rows)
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
                ? ValidationStateBuilder.Zero<AwiIndicationsStatus>().AppendError(GeneralErrors.LMDCFileCorruptedError(nameof(Execution)))
                : status;
        }

        public Result<Unit, IValidationState> SendTestToAWI(bool isSent)
        {
            TestSentToAWI = isSent;
            if (isSent)
                TestResultsCollected = false;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Completing again keeps the first completion time; the weights of the load are reported
        /// as used on a static test, as a completed static eccentricity test reports them.
        /// </summary>
        public Result<Unit, IValidationState> Complete()
        {
            IsCompleted = true;
            CompletedTimestamp ??= DateTimeOffset.Now;
            AddDomainEvent(new TestLoadSetOnStaticTestEvent(Setup.TestLoad, Id));
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// A missing reading gives a not-null error instead of an exception.
        /// </summary>
        public Result<StaticRepeatabilityIndication, IValidationState> IndicationExists(Guid indicationId) =>
            ValidationStateBuilder.Pure()
                .Map(_ => Execution.Indications.FirstOrDefault(i => i.Id.Id == indicationId))
                .AppendErrors(i => i.RequireArgument(nameof(StaticRepeatabilityIndication)).NotNull().Errors);

        private void CalculateResults(IStaticRepeatabilityCalculationsService calculations) =>
            Results.Calculate(Execution.Indications, Setup.Mpe, calculations);

        /// <summary>
        /// Dispatches the events of type T raised on the test or its readings and removes them; events of other
        /// types stay for their own dispatch.
        /// </summary>
        public void DispatchDomainEvents<T>(IDomainEventDispatcher dispatcher) where T : PRIRONOR.Certificates.DDD.Core.Domain.Base.DomainEvent
        {
            if (dispatcher == null) throw new ArgumentNullException(nameof(dispatcher));

            var owners = new List<(IReadOnlyCollection<PRIRONOR.Certificates.DDD.Core.Domain.Base.DomainEvent> Events, Action<PRIRONOR.Certificates.DDD.Core.Domain.Base.DomainEvent> Remove)>
                { (DomainEvents, RemoveDomainEvent) };
            owners.AddRange((Execution?.Indications ?? Enumerable.Empty<StaticRepeatabilityIndication>())
                .Select(i => (i.DomainEvents, (Action<PRIRONOR.Certificates.DDD.Core.Domain.Base.DomainEvent>)i.RemoveDomainEvent)));

            foreach (var (events, remove) in owners)
                foreach (var domainEvent in events.OfType<T>().ToList())
                {
                    remove(domainEvent);
                    dispatcher.Dispatch(domainEvent);
                }
        }
    }
}
