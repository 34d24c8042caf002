using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates
{
    /// <summary>
    /// A dynamic reproducibility test: one article weighed again and again on a conveyor; the
    /// readings' lowest, highest and span are its results.
    /// </summary>
    public class DynamicReproducibilityTest : DomainAggregateRoot<CertificateTestId>
    {
        public DynamicReproducibilityTestSetup Setup { get; private set; }

        public DynamicReproducibilityTestExecution Execution { get; private set; }

        public DynamicReproducibilityTestResults Results { get; private set; }

        public bool TestSentToAWI { get; private set; }

        public bool TestResultsCollected { get; private set; }

        public bool Completed { get; private set; }

        public DateTimeOffset? CompletedTimestamp { get; private set; }

        private DynamicReproducibilityTest() { }

        /// <summary>
        /// Without a number of weighings the minimum for the reference weight is taken; the test
        /// starts with one reading a weighing at the reference weight.
        /// </summary>
        public static Result<DynamicReproducibilityTest, IValidationState> Create(DynamicReproducibilityTestCandidate candidate,
            IDynamicNumberOfWeighingsService numberOfWeighingsService, IAWIIndicationService indicationService)
        {
            if (candidate?.Setup == null || candidate.TestId == null) throw new ArgumentNullException(nameof(candidate));
            if (numberOfWeighingsService == null) throw new ArgumentNullException(nameof(numberOfWeighingsService));

            var numberOfWeighings = candidate.Setup.NumberOfRepeatingWeighings
                ?? numberOfWeighingsService.GetReproducibilityMinimumNumberOfTests(
                    DynamicReproducibilityTestSetup.Create(candidate.Setup, 0).ReferenceWeight);
            var setup = DynamicReproducibilityTestSetup.Create(candidate.Setup, numberOfWeighings);
            var id = candidate.TestId;

            return CertificateTestId.Create(id.Stage, id.ArticleId, id.LaneNumber, id.ConveyorNumber)
                .Bind(testId => CreateIndications(setup, testId.ConveyorNumber, indicationService)
                    .Map(indications => new DynamicReproducibilityTest
                    {
                        Id = testId,
                        Setup = setup,
                        Execution = new DynamicReproducibilityTestExecution(indications),
                        Results = DynamicReproducibilityTestResults.Create(candidate.Results)
                    }));
        }

        /// <summary>
        /// Every reading is checked, and the setup's number of weighings reaches the minimum for the
        /// reference weight.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(DynamicReproducibilityTestCandidate candidate,
            IDynamicNumberOfWeighingsService numberOfWeighingsService, IAWIIndicationService indicationService)
        {
            if (candidate?.Setup == null || candidate.TestId == null) throw new ArgumentNullException(nameof(candidate));
            if (numberOfWeighingsService == null) throw new ArgumentNullException(nameof(numberOfWeighingsService));

            var errors = new List<ValidationError>();
            foreach (var reading in candidate.Execution?.Indications ?? Array.Empty<DynamicReproducibilityTestIndicationCandidate>())
                AwiccTestIndication.Validate(reading, candidate.TestId.ConveyorNumber, indicationService)
                    .TapError(state => errors.AddRange(state.ToErrors()));
            var minimum = numberOfWeighingsService.GetReproducibilityMinimumNumberOfTests(
                DynamicReproducibilityTestSetup.Create(candidate.Setup, 0).ReferenceWeight);
            var tooFew = DynamicTestsErrors.MinimumNumberOfTests(minimum);
            if (candidate.Setup.NumberOfRepeatingWeighings < minimum)
                errors.Add(ValidationError.Create(nameof(candidate.Setup.NumberOfRepeatingWeighings), tooFew.ErrorMessage, tooFew.ErrorCode,
                    candidate.Setup.NumberOfRepeatingWeighings));

            return errors.Count > 0 ? ValidationStateBuilder.Pure().AppendErrors(errors) : ValidationStateBuilder.Pure();
        }

        private static Result<IReadOnlyCollection<DynamicReproducibilityTestIndication>, IValidationState> CreateIndications(
            DynamicReproducibilityTestSetup setup, int conveyorNumber, IAWIIndicationService indicationService)
        {
            var indications = new List<DynamicReproducibilityTestIndication>();
            var result = ValidationStateBuilder.Pure();
            for (var position = 1; position <= setup.NumberOfRepeatingWeighings; position++)
                result = ValidationStateBuilder.Combine(result,
                    DynamicReproducibilityTestIndication.Create(new DynamicReproducibilityTestIndicationCandidate
                    {
                        Id = Guid.NewGuid(),
                        Position = position,
                        Value = setup.ReferenceWeight
                    }, conveyorNumber, indicationService).Tap(indications.Add).AsUnit(), ValidationStateBuilder.Fst);
            return result.Map(_ => (IReadOnlyCollection<DynamicReproducibilityTestIndication>)indications);
        }

        public Result<Unit, IValidationState> RecalculateResults()
        {
            Results.Calculate(Execution.Indications.Select(i => i.Value.RoundedValue).ToList());
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> SetValue(Guid indicationId, decimal value, int conveyorNumber,
            IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Bind(i => i.SetValue(value, conveyorNumber, indicationService));

        /// <summary>
        /// Confirms a reading; changing one already confirmed needs a reason.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmValue(Guid indicationId, decimal value, int conveyorNumber,
            IAWIIndicationService indicationService, string reason = null) =>
            IndicationExists(indicationId)
                .Bind(i => i.Confirmed && value != i.InitialValue.RoundedValue && reason == null
                    ? ValidationStateBuilder.Zero<DynamicReproducibilityTestIndication>().AppendError(GeneralErrors.ReasonRequired())
                    : ValidationStateBuilder.Pure(i))
                .Bind(i =>
                {
                    var changesConfirmed = i.Confirmed && value != i.Value.RoundedValue;
                    return i.ConfirmValue(value, conveyorNumber, indicationService)
                        .TapIf(changesConfirmed, () => AddDomainEvent(new ConfirmedIndicationValueChanged(Id,
                            new IndicationEvent(i.Value, i.Value.RangeId?.Value ?? 0, i.Timestamp, i.Position, reason))));
                });

        public Result<Unit, IValidationState> ConfirmPreviousIndications(Guid indicationId) =>
            IndicationExists(indicationId)
                .Tap(indication =>
                {
                    var timestamp = DateTimeOffset.Now;
                    foreach (var previous in Execution.Indications.Where(i => i.Position < indication.Position))
                        previous.ConfirmPreviousValue(timestamp);
                })
                .AsUnit();

        public Result<Unit, IValidationState> RevertValue(Guid indicationId, int conveyorNumber, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId)
                .Check(i => i.RevertValue(indicationService, conveyorNumber))
                .Bind(_ => RecalculateResults());

        public Result<Unit, IValidationState> SetNextIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetNextRange(Id.ConveyorNumber, indicationService)).AsUnit();

        public Result<Unit, IValidationState> SetPreviousIndicationRange(Guid indicationId, IAWIIndicationService indicationService) =>
            IndicationExists(indicationId).Check(i => i.SetPreviousRange(Id.ConveyorNumber, indicationService)).AsUnit();

        /// <summary>
        /// Starts the readings again; once a reading is confirmed this needs a reason, and the
        /// readings that stood are recorded in a number-of-weighings event.
        /// </summary>
        public Result<Unit, IValidationState> RecreateIndications(DynamicReproducibilityTestSetupCandidate setupCandidate,
            int conveyorNumber, IAWIIndicationService indicationService, string reason)
        {
            if (setupCandidate == null) throw new ArgumentNullException(nameof(setupCandidate));
            var confirmed = Execution.Indications.Where(i => i.Confirmed).ToList();
            if (confirmed.Count > 0 && reason == null)
                return ValidationStateBuilder.Zero().AppendError(GeneralErrors.ReasonRequired());

            var setup = DynamicReproducibilityTestSetup.Create(setupCandidate,
                setupCandidate.NumberOfRepeatingWeighings ?? Setup.NumberOfRepeatingWeighings);
            return CreateIndications(setup, conveyorNumber, indicationService)
                .Tap(indications =>
                {
                    if (confirmed.Count > 0)
                        AddDomainEvent(new NumberOfWeighingsChanged(Id, confirmed
                            .Select(i => new IndicationEvent(i.Value, i.Value.RangeId?.Value ?? 0, i.Timestamp, i.Position, reason))
                            .ToList()));
                    Setup = setup;
                    Execution.Indications = indications;
                    TestResultsCollected = false;
                    Completed = false;
                })
                .Bind(_ => RecalculateResults());
        }

        /// <summary>
        /// Readings read back from the AWI's LMDC file, one for each position; a file of audit
        /// records only is discarded, one whose readings do not match the positions is corrupted.
        /// </summary>
        public Result<Unit, IValidationState> SetLMDCIndications(IEnumerable<LMDCIndicationCandidate> collected)
        {
            var filled = (collected ?? Array.Empty<LMDCIndicationCandidate>()).Where(r => r.IndicationTS != DateTime.MinValue).ToList();
            var readings = filled.Where(r => !r.IsAuditRecord).ToList();
            var collectedAll = !filled.All(r => r.IsAuditRecord);
            var side = Execution.Indications;

            if (filled.Any(r => side.All(i => i.Position != r.Number))
                || collectedAll && (readings.Count != side.Count || side.Any(i => readings.All(r => r.Number != i.Position))))
                return ValidationStateBuilder.Pure().AppendError(GeneralErrors.LMDCFileCorruptedError(nameof(Execution)));

            foreach (var indication in side)
                foreach (var row in filled.Where(r => r.Number == indication.Position))
                    indication.SetLMDCValue(row.Indication);
            TestResultsCollected = collectedAll;
            return RecalculateResults();
        }

        public Result<Unit, IValidationState> SendTestToAWI(bool isSent = true)
        {
            TestSentToAWI = isSent;
            if (isSent) TestResultsCollected = false;
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> Complete()
        {
            Completed = true;
            CompletedTimestamp ??= DateTimeOffset.Now;
            AddDomainEvent(new DynamicTestCompletedEvent(Id.ArticleId, Id.Stage.Name));
            return ValidationStateBuilder.Pure();
        }

        public Result<DynamicReproducibilityTestIndication, IValidationState> IndicationExists(Guid indicationId) =>
            ValidationStateBuilder.Pure()
                .Map(_ => Execution.Indications.FirstOrDefault(i => i.Id.Id == indicationId))
                .AppendErrors(i => i.RequireArgument(nameof(DynamicReproducibilityTestIndication)).NotNull().Errors);

        /// <summary>
        /// The package was given another id: the test keeps its stage, lane and conveyor under the new id.
        /// </summary>
        public void UpdateTestLoadId(string testLoadId) =>
            Id = CertificateTestId.Create(Id.Stage, testLoadId, Id.LaneNumber, Id.ConveyorNumber).Value;
    }
}
