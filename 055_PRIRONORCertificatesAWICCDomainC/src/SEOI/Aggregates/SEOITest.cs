using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Enities;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates
{
    /// <summary>
    /// A static error-of-indication test: test loads from zero up to the conveyor's capacity (and
    /// down again for MID), one reading each, judged against the MPE at each load.
    /// </summary>
    public class SEOITest : DomainAggregateRoot<StaticTestId>
    {
        /// <summary>
        /// The numbers of test points a technician may choose (at most five weighings).
        /// </summary>
        public static readonly IReadOnlyCollection<int> NumberOfTestPointsList = Enumerable.Range(1, 5).ToList();

        /// <summary>
        /// A new test has as many points as may be chosen, so every series is reached.
        /// </summary>
        public const int DefaultNumberOfTestPoints = 5;

        public SEOITestSetup Setup { get; private set; }
        public SEOITestExecution Execution { get; private set; }
        public SEOITestResults Results { get; private set; }
        public bool TestSentToAWI { get; private set; }
        public bool TestResultsCollected { get; private set; }
        public bool Completed { get; private set; }
        public DateTimeOffset? CompletedTimestamp { get; private set; }

        private SEOITest() { }

        private SEOITest(StaticTestId id, SEOITestSetup setup, SEOITestExecution execution, SEOITestResults results)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Setup = setup;
            Execution = execution;
            Results = results;
        }

        public static async Task<Result<SEOITest, IValidationState>> Create(int conveyorNumber, int laneNumber, string stage,
            string awiccTolerance, bool legalCertification, bool legalVerification, bool mid,
            IAwiccStaticToleranceService toleranceService, IAWIIndicationService indicationService,
            ITestLoadSeriesService testLoadSeriesService, IDeviceSettingsService deviceSettingsService)
        {
            var id = CertificateStage.Create(stage).Bind(s => StaticTestId.Create(s, laneNumber, conveyorNumber));
            if (id.IsFailure)
                return id.ConvertFailure<SEOITest>();

            var setup = await SEOITestSetup.Create(DefaultNumberOfTestPoints, conveyorNumber, mid, testLoadSeriesService,
                deviceSettingsService).ConfigureAwait(false);
            if (setup.IsFailure)
                return setup.ConvertFailure<SEOITest>();

            var execution = await SEOITestExecution.Create(setup.Value.TestLoadList, conveyorNumber, awiccTolerance,
                legalCertification, legalVerification, toleranceService, indicationService, deviceSettingsService).ConfigureAwait(false);
            return execution.Bind(e => SEOITestResults.Create()
                .Map(results => new SEOITest(id.Value, setup.Value, e, results))
                .Tap(test => test.Results.CalculateResult(e.Indications)));
        }

        /// <summary>
        /// The test points of the candidate (a load per position), and readings new at them.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> SetSetupData(SEOITestSetupCandidate candidate,
            IDeviceSettingsService deviceSettingsService, IAwiccStaticToleranceService toleranceService, string awiccTolerance,
            bool legalVerification, bool legalCertification, IAWIIndicationService indicationService,
            ITestLoadSeriesService testLoadSeriesService)
        {
            var set = await Setup.SetSetupData(candidate, Id.ConveyorNumber, deviceSettingsService, testLoadSeriesService).ConfigureAwait(false);
            return set.IsFailure ? set : await RecreateReadings(awiccTolerance, legalCertification, legalVerification,
                toleranceService, deviceSettingsService, indicationService).ConfigureAwait(false);
        }

        /// <summary>
        /// A new number of test points: new loads and new readings.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> RecreateTestPoints(int numberOfTestPoints, int conveyorNumber,
            bool legalCertification, bool legalVerification, bool mid, ITestLoadSeriesService testLoadSeriesService,
            IDeviceSettingsService deviceSettingsService, string awiccTolerance, IAwiccStaticToleranceService toleranceService,
            IAWIIndicationService indicationService)
        {
            var points = SEOITestSetup.ValidateNumberOfTestPoints(numberOfTestPoints);
            if (points.IsFailure)
                return points;
            var set = await Setup.RecreateTestPoints(numberOfTestPoints, conveyorNumber, mid, testLoadSeriesService,
                deviceSettingsService).ConfigureAwait(false);
            return set.IsFailure ? set : await RecreateReadings(awiccTolerance, legalCertification, legalVerification,
                toleranceService, deviceSettingsService, indicationService).ConfigureAwait(false);
        }

        /// <summary>
        /// The load of one position; its reading starts at the new load and is judged against the MPE at it.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> SetTestLoad(SEOITestLoadCandidate candidate, int conveyorNumber,
            MassUnitOfMeasure massUnitOfMeasure, ITestLoadSeriesService testLoadSeriesService,
            IDeviceSettingsService deviceSettingsService, ISpecificationFactory specificationFactory,
            IAWIIndicationService indicationService, string awiccTolerance, bool legalCertification, bool legalVerification,
            IAwiccStaticToleranceService toleranceService)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            var set = await Setup.SetTestLoad(candidate, conveyorNumber, massUnitOfMeasure, testLoadSeriesService,
                deviceSettingsService, specificationFactory).ConfigureAwait(false);
            if (set.IsFailure)
                return set;

            var load = Setup.TestLoadList.Single(l => l.Position == candidate.Position).Value.RoundedValue;
            var indication = Execution.Indications.Single(i => i.Position == candidate.Position);
            indication.CalculateMPE(toleranceService, load, await deviceSettingsService.GetConveyorEValueForWeight(conveyorNumber, load).ConfigureAwait(false),
                awiccTolerance, (await deviceSettingsService.GetDeviceSettings().ConfigureAwait(false)).AutomaticWeighingClass, legalCertification, legalVerification);
            return indication.SetValue(load, conveyorNumber, indicationService, true)
                .Tap(() => indication.CalculateResults(load))
                .Check(_ => Results.CalculateResult(Execution.Indications));
        }

        public Result<Unit, IValidationState> SetValue(Guid indicationId, decimal value, int conveyorNumber,
            IAWIIndicationService indicationService) =>
            IndicationExists(indicationId)
                .Check(i => i.SetValue(value, conveyorNumber, indicationService, true)
                    .Tap(() => i.CalculateResults(LoadAt(i.Position))))
                .Check(_ => Results.CalculateResult(Execution.Indications))
                .AsUnit();

        /// <summary>
        /// Confirms a reading; changing one already confirmed needs a reason, which is audited.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmValue(Guid indicationId, decimal value, int conveyorNumber,
            IAWIIndicationService indicationService, string reason) =>
            IndicationExists(indicationId)
                .Bind(i => !i.Confirmed || value == i.InitialValue.RoundedValue
                    ? ValidationStateBuilder.Pure(i)
                    : reason == null
                        ? ValidationStateBuilder.Zero<SEOITestIndication>().AppendError(GeneralErrors.ReasonRequired())
                        : AuditReason.Create(reason)
                            .Tap(r => AddDomainEvent(new SEOIIndicationValueAuditCompleted(Id,
                                new IndicationValueAuditCompleted(i.Position, i.InitialValue, r, i.Timestamp))))
                            .Map(_ => i))
                .Bind(i => i.ConfirmValue(value, conveyorNumber, indicationService, LoadAt(i.Position)));

        public Result<Unit, IValidationState> RecalculateResults() => Results.CalculateResult(Execution.Indications);

        public Result<Unit, IValidationState> ConfirmPreviousIndications(Guid indicationId) =>
            IndicationExists(indicationId)
                .Tap(i =>
                {
                    var timestamp = DateTimeOffset.Now;
                    foreach (var previous in Execution.Indications.Where(p => p.Position < i.Position))
                        previous.ConfirmPreviousValue(timestamp);
                })
                .AsUnit();

        /// <summary>
        /// Starts the readings again at the loads; once one is confirmed this needs a reason, and
        /// the confirmed readings are recorded in a reset event.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> RestartIndications(string awiccTolerance, bool legalCertification,
            bool legalVerification, IAwiccStaticToleranceService toleranceService, IDeviceSettingsService deviceSettingsService,
            IAWIIndicationService indicationService, string auditReason)
        {
            var confirmed = Execution.Indications.Where(i => i.Confirmed).ToList();
            if (confirmed.Count > 0)
            {
                if (auditReason == null)
                    return ValidationStateBuilder.Zero().AppendError(GeneralErrors.ReasonRequired());
                var reason = AuditReason.Create(auditReason);
                if (reason.IsFailure)
                    return reason.AsUnit();
                AddDomainEvent(new SEOIIndicationsResetEvent(confirmed
                    .Select(i => new ResetIndicationData(i.Position, i.Value.RoundedValue, i.Timestamp, i.Value.RangeId?.Value))
                    .ToList(), Id, reason.Value));
            }

            TestResultsCollected = false;
            return await RecreateReadings(awiccTolerance, legalCertification, legalVerification, toleranceService,
                deviceSettingsService, indicationService).ConfigureAwait(false);
        }

        public Result<Unit, IValidationState> RevertValue(Guid indicationId, IAWIIndicationService indicationService, int conveyorNumber) =>
            IndicationExists(indicationId)
                .Check(i => i.RevertValue(indicationService, conveyorNumber).Tap(() => i.CalculateResults(LoadAt(i.Position))))
                .Check(_ => Results.CalculateResult(Execution.Indications))
                .AsUnit();

        public Result<Unit, IValidationState> SetNextIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetNextRange(Id.ConveyorNumber, indicationService)).AsUnit();

        public Result<Unit, IValidationState> SetPreviousIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetPreviousRange(Id.ConveyorNumber, indicationService)).AsUnit();

        /// <summary>
        /// Readings read back from the AWI: a file of readings must hold one for each position;
        /// audit records also set the value and are audited with their code as the reason.
        /// </summary>
        public Result<Unit, IValidationState> SetLMDCIndications(IEnumerable<LMDCIndicationCandidate> lmdcIndications)
        {
            var rows = (lmdcIndications ?? Array.Empty<LMDCIndicationCandidate>()).ToList();
            var filled = rows.Where(r => r.IndicationTS != DateTime.MinValue).ToList();
            var status = filled.All(r => r.IsAuditRecord) ? AwiIndicationsStatus.Discarded : AwiIndicationsStatus.Collected;
            var readings = filled.Where(r => !r.IsAuditRecord).ToList();
            if (filled.Any(r => Execution.Indications.All(i => i.Position != r.Number))
                || status == AwiIndicationsStatus.Collected
                   && (readings.Count != Execution.Indications.Count
                       || Execution.Indications.Any(i => readings.All(r => r.Number != i.Position))))
                return ValidationStateBuilder.Zero().AppendError(GeneralErrors.LMDCFileCorruptedError(nameof(Execution)));

            foreach (var indication in Execution.Indications)
            {
                foreach (var row in filled.Where(r => r.Number == indication.Position))
                {
                    indication.SetLMDCValue(row.Indication);
                    if (row.IsAuditRecord)
                        AuditReason.Create(row.AuditCode).Tap(reason => AddDomainEvent(new SEOIIndicationValueAuditCompleted(Id,
                            new IndicationValueAuditCompleted(indication.Position, indication.Value, reason, row.IndicationTS))));
                }
                indication.CalculateResults(LoadAt(indication.Position));
            }

            TestResultsCollected = status == AwiIndicationsStatus.Collected;
            return Results.CalculateResult(Execution.Indications);
        }

        public Result<Unit, IValidationState> SendTestToAWI(bool isSent)
        {
            TestSentToAWI = isSent;
            if (isSent)
                TestResultsCollected = false;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// The whole test must be valid; completing again keeps the first completion time. The
        /// weights of the loads are reported as used on a static test.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Complete(SEOITestCandidate candidate, bool mid,
            IDeviceSettingsService deviceSettingsService, ISpecificationFactory specificationFactory,
            IAWIIndicationService indicationService)
        {
            var valid = await Validate(candidate, mid, deviceSettingsService, specificationFactory, indicationService).ConfigureAwait(false);
            return valid.Tap(() =>
            {
                Completed = true;
                CompletedTimestamp ??= DateTimeOffset.Now;
                foreach (var load in Setup.TestLoadList)
                    AddDomainEvent(new TestLoadSetOnStaticTestEvent(load, Id));
            });
        }

        /// <summary>
        /// The loads, the number of test points (2n - 1 for MID) and every reading of the candidate.
        /// </summary>
        public static async Task<Result<Unit, IValidationState>> Validate(SEOITestCandidate candidate, bool mid,
            IDeviceSettingsService deviceSettingsService, ISpecificationFactory specificationFactory,
            IAWIIndicationService indicationService)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var setup = candidate.Setup == null
                ? ValidationStateBuilder.Pure()
                : await SEOITestSetup.Validate(candidate.Setup, candidate.ConveyorNumber, mid, deviceSettingsService,
                    specificationFactory).ConfigureAwait(false);
            return ValidationStateBuilder.Combine(setup,
                SEOITestExecution.Validate(candidate.Execution, candidate.ConveyorNumber, indicationService),
                ValidationStateBuilder.Ignore);
        }

        public Result<SEOITestIndication, IValidationState> IndicationExists(Guid indicationId) =>
            ValidationStateBuilder.Pure()
                .Map(_ => Execution.Indications.FirstOrDefault(i => i.Id.Id == indicationId))
                .AppendErrors(i => i.RequireArgument(nameof(SEOITestIndication)).NotNull().Errors);

        private decimal LoadAt(int position) =>
            Setup.TestLoadList.Single(l => l.Position == position).Value.RoundedValue;

        private async Task<Result<Unit, IValidationState>> RecreateReadings(string awiccTolerance, bool legalCertification,
            bool legalVerification, IAwiccStaticToleranceService toleranceService, IDeviceSettingsService deviceSettingsService,
            IAWIIndicationService indicationService)
        {
            var recreated = await Execution.RecreateIndications(Setup.TestLoadList, awiccTolerance, Id.ConveyorNumber,
                legalCertification, legalVerification, toleranceService, deviceSettingsService, indicationService).ConfigureAwait(false);
            return recreated.IsFailure ? recreated : Results.CalculateResult(Execution.Indications);
        }
    }
}
