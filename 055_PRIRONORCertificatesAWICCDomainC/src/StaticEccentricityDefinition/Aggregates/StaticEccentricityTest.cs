/*
 * Models one static eccentricity test as three parts: a setup holding the test load and MPE, an
 * execution holding the indications recorded at numbered positions, and results computed from
 * those indications. Create builds them in that order, and each step feeds the next, so a failure
 * at any step stops the chain and no aggregate is produced. Later operations find an indication by
 * id through IndicationExists, change it, and usually recompute results through CalculateResults.
 * Changes to indications that are already confirmed need a reason and raise audit domain events.
 * Complete validates a full candidate and then marks the test done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Common.Domain.Extensions;
using ValidationMessages = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates
{
    /// <summary>
    /// Static Eccentricity Test Essence
    /// </summary>
    public class StaticEccentricityTest : DomainAggregateRoot<StaticTestId>
    {
        /// <summary>
        /// Position of the indication whose rounded value is passed as the reference when fields
        /// are computed for the other indications, in ConfirmIndicationValue and
        /// SetLMDCIndications.
        /// </summary>
        internal const int CenterTestPointPosition = 1;
        internal const int NumberOfCenterAdjacentTestPoints = 4;
        public StaticEccentricityTestResults Results { get; private set; }
        public StaticEccentricityTestExecution Execution { get; private set; }
        public StaticEccentricityTestSetup Setup { get; private set; }
        public bool Completed { get; protected set; }
        /// <summary>
        /// Set only by the first successful Complete call; later completions keep the earlier
        /// value.
        /// </summary>
        public DateTimeOffset? CompletedTimestamp { get; private set; }
        /// <summary>
        /// Leaves Id and all three parts unset; only the other constructor rejects a null id.
        /// </summary>
        private StaticEccentricityTest() { }
        /// <summary>
        /// Does not check setup, execution or results; in this class it is reached only through
        /// Create, which always passes completed as false.
        /// </summary>
        private StaticEccentricityTest(StaticTestId id, StaticEccentricityTestExecution execution, StaticEccentricityTestSetup setup, StaticEccentricityTestResults results, bool completed)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Setup = setup;
            Results = results;
            Execution = execution;
            Completed = completed;
        }

        /// <summary>
        /// Null checks throw for the descriptor, id and high-resolution service, while business
        /// problems come back as validation state. The chain runs stage validation, then
        /// Setup.Create, then Execution.Create using the setup's rounded test load and MPE, then
        /// Results.Create using the new indications, and finally the constructor. awiccTolerance is
        /// dereferenced for its Name without a null check.
        /// </summary>
        public static Result<StaticEccentricityTest, IValidationState> Create(StaticTestId id,  //Required for creation
            decimal? mpe, decimal? testLoad, WeightId[] weightIds, //Nullable for default creation
            AwiccTolerance awiccTolerance, bool legalVerification, bool legalCertification, //Required for creation
            DeviceDescriptor deviceDescriptor, //Required for creation
            bool mid, //Required for creation, Optional for evaluation
            ISpecificationFactory specifications, IAwiccHighResolutionService highResolutionService, IAWIIndicationService indicationService, //Required services
            ITestLoadSeriesService testLoadSeriesService, IDeviceSettingsService deviceSettingsService, IAwiccStaticToleranceService toleranceService //Required services for Setup only
            , IStaticEccentricityCalculationService staticEccentricityCalculationService //Required services for Results only
            )
        {
            if (deviceDescriptor == null) throw new ArgumentNullException(nameof(deviceDescriptor));
            if (id == null) throw new ArgumentNullException(nameof(id));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));

            // The order matters because the execution needs the created setup's values and the
            // results need the created execution's indications.
            return ValidateForCreation(id)
                .Bind(_ => StaticEccentricityTestSetup.Create(id, mpe, testLoad, weightIds, deviceDescriptor, awiccTolerance.Name, legalVerification, legalCertification, highResolutionService, testLoadSeriesService, toleranceService, mid, deviceSettingsService))
                .Bind(setup =>  StaticEccentricityTestExecution.Create(setup.TestLoad.Value.RoundedValue, setup.Mpe, id.ConveyorNumber, indicationService)
                    .Bind(execution => StaticEccentricityTestResults.Create(execution.Indications, staticEccentricityCalculationService, awiccTolerance, setup.Mpe)
                        .Map(results => new StaticEccentricityTest(id, execution, setup, results, false))));
        }

        /// <summary>
        /// Only the AsFound and AsLeft stages pass; any other stage adds an error with code
        /// InvalidStageProvided.
        /// </summary>
        private static Result<Unit, IValidationState> ValidateForCreation(StaticTestId id)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));

            return ValidationStateBuilder.Pure().AppendErrors(id.Stage.RequireArgument(nameof(Id), false).In("InvalidStageProvided", CertificateStage.AsFound, CertificateStage.AsLeft).Errors);
        }

        /// <summary>
        /// Looks up the resolution for the candidate's rounded test load on this conveyor, using 0
        /// when the service returns null. It then joins the test-load validation and the setup
        /// validation, keeping their errors and discarding their success values.
        /// </summary>
        private static Result<Unit, IValidationState> ValidateThis(StaticEccentricityCandidate candidate, decimal maxCapacity,
            int conveyorNumber, bool mid, string awiccTolerance, IAwiccHighResolutionService highResolutionService, ISpecificationFactory specifications)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (highResolutionService == null) throw new ArgumentNullException(nameof(highResolutionService));

            var resolution = highResolutionService.GetResolution(candidate.TestLoad.TestLoad.TestLoad.RoundedValue, conveyorNumber, AwiccTestType.Static);

            return ValidationStateBuilder.Combine(AwiccTestLoad.Validate(candidate.TestLoad, specifications, resolution ?? 0, maxCapacity, false, true),
                StaticEccentricityTestSetup.Validate(candidate.TestLoad.TestLoad.TestLoad, candidate.Mpe, mid, false, awiccTolerance),
                ValidationStateBuilder.Ignore);
        }

        /// <summary>
        /// Used by Complete. A null candidate throws from ValidateThis, because that argument is
        /// evaluated before the indications are read. Each candidate indication is validated on its
        /// own, and the results are aggregated with the aggregate-level checks.
        /// </summary>
        internal static Result<Unit, IValidationState> ValidateEntire(StaticEccentricityCandidate candidate, int conveyorNumber, decimal conveyorMaxCapacity,
                bool mid, string awiccTolerance, IAwiccHighResolutionService highResolutionService, ISpecificationFactory specifications, IAWIIndicationService indicationService)
        {
           
            return ValidationStateBuilder.Combine(ValidateThis(candidate, conveyorMaxCapacity, conveyorNumber, mid, awiccTolerance, highResolutionService, specifications),
                ValidationStateBuilder.Aggregate(
                    candidate.Indications.Select(x => AwiccTestIndication.Validate(x, conveyorNumber, indicationService, false))),
                    ValidationStateBuilder.Ignore);
        }

        /// <summary>
        /// Recreates the indications.
        /// </summary>
        /// <param name="conveyorNumber">The conveyor number.</param>
        /// <param name="awiccTolerance">The awicc tolerance.</param>
        /// <param name="indicationService">The indication service.</param>
        /// <param name="staticEccentricityCalculationService">The static eccentricity calculation service.</param>
        /// <param name="reason">The optional user reason</param>
        /// <returns></returns>
        public Result<Unit, IValidationState> RecreateIndications(int conveyorNumber, AwiccTolerance awiccTolerance,
            IAWIIndicationService indicationService, IStaticEccentricityCalculationService staticEccentricityCalculationService,
            string? reason = null)
            => ValidationStateBuilder.Pure()
                .CheckIf(Execution.Indications.Any(c => c.Confirmed),
                    _ =>
                    {
                        // Runs only when at least one indication is already confirmed; otherwise
                        // the indications are recreated with no reason required.
                        var v = ValidationStateBuilder.Pure();
                        // A null reason fails with the ReasonRequired error code, and nothing is
                        // recreated because Check stops on that error.
                        if (reason == null) return v.AppendErrors(reason.RequireArgument(nameof(RecreateIndications)).NotNullOrEmpty(ValidationMessages.GeneralErrors.ReasonRequired().ErrorCode).Errors);
                        // The restart event is built before Execution.RecreateIndications runs, so
                        // it records the confirmed values as they were before the reset.
                        v.Combine(AuditReason.Create(reason), ValidationStateBuilder.Flatten)
                            .Tap(c => AddDomainEvent(CreateRestartIndicationEvent(c.Item2)));
                        return v;
                    })
                .Check(c => Execution.RecreateIndications(Setup.TestLoad.Value.RoundedValue, Setup.Mpe, conveyorNumber, indicationService)
                    .Tap(d => CalculateResults(staticEccentricityCalculationService, awiccTolerance)))
                .AsUnit();

        /// <summary>
        /// Captures each confirmed indication's position, decimal value, timestamp and range id,
        /// which is null when the value has no range.
        /// </summary>
        private StaticEccentricityIndicationRestartEvent CreateRestartIndicationEvent(AuditReason reason) => new(Execution.Indications.Where(d => d.Confirmed).Select(indication => new ResetIndicationData(indication.Position, (decimal)indication.Value, indication.Timestamp, indication.Value.RangeId?.Value)).ToList(), Id, reason);

        /// <summary>
        /// The resolution is looked up for the candidate's rounded test load before the value is
        /// set. The MPE is evaluated again and the indications are set again only after the new
        /// test load is stored, because both read Setup.TestLoad. Suggested-range warnings come
        /// back as the success value rather than as failures.
        /// </summary>
        public Result<ValidationErrorCollection, IValidationState> SetTestLoadValue(AwiccTestLoadCandidate candidate, decimal conveyorMaxCapacity, string automaticWeighingClass, string awiccTolerance,
            bool legalVerification, bool legalCertification, IDeviceSettingsService deviceSettingsService, IAwiccHighResolutionService awiccHighResolutionService,
            IAWIIndicationService indicationService, IAwiccStaticToleranceService staticToleranceService, IStaticEccentricityCalculationService calculations, ISpecificationFactory specificationFactory)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (awiccHighResolutionService == null) throw new ArgumentNullException(nameof(awiccHighResolutionService));

            var testLoadResolution = awiccHighResolutionService.GetResolution(candidate.TestLoad.TestLoad.RoundedValue, Id.ConveyorNumber, AwiccTestType.Static);

            return ValidationStateBuilder.Pure()
                .Check(_ => Setup.TestLoad.SetValue(candidate.TestLoad.TestLoad.RoundedValue, testLoadResolution, candidate.TestLoad.UsedWeights, Id.ConveyorNumber, conveyorMaxCapacity, false, specificationFactory, true))
                .Map(_ => AlertNotWithinSuggestedRange())
                .Tap(() => Setup.EvaluateMpe(staticToleranceService, automaticWeighingClass, awiccTolerance, legalVerification, legalCertification, Id.ConveyorNumber, deviceSettingsService))
                .Tap(() => Execution.SetIndicationsValue(Setup.TestLoad.Value.RoundedValue, Id.ConveyorNumber, indicationService));
        }

        /// <summary>
        /// Delegates to the setup only; indication fields and results are left as they are.
        /// </summary>
        public Result<Unit, IValidationState> SetCustomMpeValue(decimal? mpe, AwiccTolerance awiccTolerance, IAwiccStaticToleranceService tolerances)
        { 
            return Setup.SetCustomMpeValue(mpe, awiccTolerance, tolerances);
        }

        /// <summary>
        /// A reason and an audit event are needed only when the indication was already confirmed
        /// and the new value differs from its initial value, either in the rounded number or in the
        /// precision measured by GetLastSignificantFractionalDigitPosition. The event carries the
        /// initial value. ConfirmValue receives the center indication's rounded value; the
        /// null-forgiving operator assumes an indication exists at position 1.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmIndicationValue(Guid indicationId, decimal value, int conveyorNumber, IAWIIndicationService indicationService, string? reason)
            => IndicationExists(indicationId)
                .CheckIf(d => d.Confirmed && (value != d.InitialValue.RoundedValue || value.GetLastSignificantFractionalDigitPosition() != d.InitialValue.Precision),
            d =>
            {
                var unit = ValidationStateBuilder.Pure();
                if (reason == null) return unit.AppendErrors(reason.RequireArgument(nameof(ConfirmIndicationValue)).NotNullOrEmpty(ValidationMessages.GeneralErrors.ReasonRequired().ErrorCode).Errors);
                unit.Combine(AuditReason.Create(reason), ValidationStateBuilder.Flatten).Tap(c => AddDomainEvent(new StaticEccentricityIndicationValueAuditCompleted(Id, new IndicationValueAuditCompleted(d.Position, d.InitialValue, c.Item2, d.Timestamp))));
                return unit;
            }).Bind(c => c.ConfirmValue(value, conveyorNumber, indicationService, Setup.TestLoad.Value.RoundedValue,
                    Execution.Indications.FirstOrDefault(d => d.Position == CenterTestPointPosition)!.Value.RoundedValue, Setup.Mpe));

        /// <summary>
        /// Entries stamped DateTime.MinValue are ignored as absent. If every remaining entry is an
        /// audit record, the status is Discarded, and this includes the case where none remain,
        /// since All is true on an empty list. A Collected file must have exactly one non-audit
        /// entry for each execution position. For example, positions 1 to 5 with non-audit entries
        /// 1 to 5 and an audit entry for 3 are accepted, while non-audit entries 1 to 4 fail as
        /// corrupted.
        /// </summary>
        private Result<AwiIndicationsStatus, IValidationState> CheckLMDCIndications(IEnumerable<LMDCIndicationCandidate> lMDCIndications)
        {
            var tempIndications = lMDCIndications.Where(x => x.IndicationTS != DateTime.MinValue).ToList();
            var indicationResult = tempIndications.All(x => x.IsAuditRecord) ? AwiIndicationsStatus.Discarded : AwiIndicationsStatus.Collected;
            var nonAuditIndications = tempIndications.Where(x => x.IsAuditRecord == false).ToList();

            if (indicationResult == AwiIndicationsStatus.Collected &&
                (nonAuditIndications.Count != Execution.Indications.Count || (Execution.Indications.Any(i => !nonAuditIndications.Any(vi => vi.Number == i.Position))))) //Check that Counts are different
                return ValidationStateBuilder.Zero<AwiIndicationsStatus>().AppendError(ValidationMessages.GeneralErrors.LMDCFileCorruptedError());

            // Every entry that was kept, audit records included, must match an existing position.
            foreach (var indication in tempIndications)
            {
                if (!Execution.Indications.Any(d => d.Position == indication.Number))
                {
                    return ValidationStateBuilder.Zero<AwiIndicationsStatus>().AppendError(ValidationMessages.GeneralErrors.LMDCFileCorruptedError());
                }
            }
            return indicationResult;
        }

        /// <summary>
        /// Sets the value and then collects warnings for an indication outside ±5% of the test load
        /// and for one above the conveyor's maximum capacity. The warnings are appended only when
        /// there is at least one.
        /// </summary>
        public Result<Unit, IValidationState> SetIndicationValue(Guid indicationId, decimal value, int conveyorNumber, IAWIIndicationService indicationService)
            => IndicationExists(indicationId).Bind(c =>
            {
                var entity = c.SetValue(value, conveyorNumber, indicationService, false);

                var testLoadValidation = AlertNotWithin5PercentTestLoadValue(c, Setup.TestLoad.Value.RoundedValue)
                    .WithErrors(AwiccBaseIndication.AlertMaxDeviceCapacityExceeded((decimal)c.Value, c.Id.Id, indicationService.GetMaxCapacity(conveyorNumber)));

                // Editing the first indication while no later indication is confirmed copies its
                // value to every indication. For example, setting the first to 500 makes all of
                // them 500, and their fields are then recomputed against the test load and that
                // value.
                if (c.Position == Execution.Indications.First().Position && !Execution.Indications.Skip(1).Any(d => d.Confirmed))
                {
                    foreach (var indication in Execution.Indications)
                    {
                        indication.SetValue((decimal)Execution.Indications.First().Value, conveyorNumber, indicationService, false);
                        indication.CalculateFields((decimal)Setup.TestLoad.Value, Execution.Indications.First().Value.RoundedValue, Setup.Mpe);
                    }
                }
                var result = ValidationStateBuilder.AppendErrorsIf(entity, testLoadValidation.HasErrors, testLoadValidation);

                return result;
            });
        /// <summary>
        /// A null list is treated as empty. An empty list yields Discarded status, so no values
        /// change and the collected flag is cleared.
        /// </summary>
        public Result<Unit, IValidationState> SetLMDCIndications(IEnumerable<LMDCIndicationCandidate> lMDCIndications, AwiccTolerance awiccTolerance, IStaticEccentricityCalculationService staticEccentricityCalculationService)
        {
            if (staticEccentricityCalculationService == null) throw new ArgumentNullException(nameof(staticEccentricityCalculationService));
            if (lMDCIndications == null) lMDCIndications = Array.Empty<LMDCIndicationCandidate>();

            return CheckLMDCIndications(lMDCIndications).Tap(_ =>
            {
                foreach (StaticEccentricityIndication indication in Execution.Indications)
                {
                    // Several entries for one position are applied in file order, so the last
                    // one's value remains.
                    var indications = lMDCIndications.Where(d => d.Number == indication.Position && d.IndicationTS != DateTime.MinValue);

                    foreach (var lmdcIndication in indications)
                    {
                        if (lmdcIndication.IsAuditRecord == false)
                            indication.SetLMDCValue(lmdcIndication.Indication);
                        else
                        {
                            // Audit records also set the value. An audit event with the file's
                            // timestamp is raised only when AuditReason.Create accepts the audit
                            // code.
                            indication.SetLMDCValue(lmdcIndication.Indication);
                            AuditReason.Create(lmdcIndication.AuditCode).Tap(reason =>
                                AddDomainEvent(new StaticEccentricityIndicationValueAuditCompleted(Id, new IndicationValueAuditCompleted(indication.Position, indication.Value, reason, lmdcIndication.IndicationTS))));
                        }
                    }
                }

                // Fields are computed after all values are applied, because each one uses the
                // center indication's possibly updated value. Single requires exactly one
                // indication at position 1.
                foreach (var indication in Execution.Indications)
                {
                    indication.CalculateFields(Setup.TestLoad.Value.RoundedValue, (decimal)(Execution.Indications.Single(d => d.Position == CenterTestPointPosition).Value), Setup.Mpe);
                }

                // Results are refreshed for both Collected and Discarded status; only the
                // collected flag below depends on the status.
                CalculateResults(staticEccentricityCalculationService, awiccTolerance);
            }).Tap(status => Execution.SetTestResultsCollected(status == AwiIndicationsStatus.Collected))
            .AsUnit();
        }

        /// <summary>
        /// Public, so callers can recompute results after changing indications or MPE from outside
        /// this class.
        /// </summary>
        public void CalculateResults(IStaticEccentricityCalculationService calculations, AwiccTolerance awiccTolerance)
        {
            Results.CalculateResults(Execution.Indications, calculations, awiccTolerance, Setup.Mpe);
        }

        /// <summary>
        /// The bounds are inclusive. A rounded test load equal to Minimum or Maximum produces no
        /// warning.
        /// </summary>
        private ValidationErrorCollection AlertNotWithinSuggestedRange()
        {
            var errors = ValidationErrorCollection.Empty;
            if (Setup.TestLoad.Value.RoundedValue < Setup.TestLoad.Value.Minimum || Setup.TestLoad.Value.RoundedValue > Setup.TestLoad.Value.Maximum)
            {
                errors = errors.WithError(StaticEccentricityErrors.NotWithinSuggestedRange());
            }
            return errors;
        }

        /// <summary>
        /// Uses the conveyor from this test's Id, not a passed-in number.
        /// </summary>
        public Result<Unit, IValidationState> SetNextIndicationRange(Guid indicationId, IAWIIndicationService indicationService)
            => IndicationExists(indicationId)
            .Check(c => c.SetNextRange(Id.ConveyorNumber, indicationService)).AsUnit();


        public Result<Unit, IValidationState> SetPreviousIndicationRange(Guid indicationId, IAWIIndicationService indicationService)
            => IndicationExists(indicationId)
            .Check(c => c.SetPreviousRange(Id.ConveyorNumber, indicationService)).AsUnit();


        /// <summary>
        /// Shared lookup for the per-indication operations. An unknown id gives a NotNull error for
        /// StaticEccentricityIndication, so the chained action never runs.
        /// </summary>
        public Result<StaticEccentricityIndication, IValidationState> IndicationExists(Guid indicationId)
            => ValidationStateBuilder.Pure()
                .Map(c => Execution.Indications.FirstOrDefault(a => a.Id.Id == indicationId))
                .AppendErrors(c => c.RequireArgument(nameof(StaticEccentricityIndication)).NotNull()
                    .Errors);

        /// <summary>
        /// Nothing changes when validation fails. Completing again keeps the first timestamp but
        /// sets Completed and raises TestLoadSetOnStaticTestEvent again.
        /// </summary>
        public Result<Unit, IValidationState> Complete(StaticEccentricityCandidate staticEccentricityCandidate, decimal conveyorMaxCapacity, bool mid, string awiccTolerance, IAwiccHighResolutionService highResolutionService, ISpecificationFactory specifications, IAWIIndicationService indicationService)
        {
            if (staticEccentricityCandidate == null) throw new ArgumentNullException(nameof(staticEccentricityCandidate));
            return ValidateEntire(staticEccentricityCandidate, Id.ConveyorNumber, conveyorMaxCapacity, mid, awiccTolerance,
                highResolutionService, specifications, indicationService)
                .TapIf(!CompletedTimestamp.HasValue, () => CompletedTimestamp = DateTimeOffset.Now)
                .Tap(_ => Completed = true)
                .Tap(() => AddDomainEvent(new TestLoadSetOnStaticTestEvent(Setup.TestLoad, Id)))
                .AsUnit();
        }

        /// <summary>
        /// The sent flag is stored in every case. Sending also clears the collected flag, so
        /// results must be collected again afterwards. The method never returns errors.
        /// </summary>
        public Result<Unit, IValidationState> SendTestToAWI(bool isSent)
        {
            Execution.SetTestSentToAWI(isSent);

            return ValidationStateBuilder.Pure()
                .TapIf(isSent, _ => Execution.SetTestResultsCollected(false))
                .AsUnit();
        }
        /// <summary>
        /// Results are recomputed only after the revert succeeds.
        /// </summary>
        public Result<Unit, IValidationState> RevertValue(Guid indicationId, IAWIIndicationService indicationService, int conveyorNumber, IStaticEccentricityCalculationService calculations, AwiccTolerance awiccTolerance)
        {
            return IndicationExists(indicationId)
                  .Check(c => c.RevertValue(indicationService, conveyorNumber)).Tap(c => CalculateResults(calculations, awiccTolerance)).AsUnit();
        }

        /// <summary>
        /// Confirms the indications that come before the target while their positions are lower;
        /// TakeWhile stops at the first one that is not lower, so this assumes the indications are
        /// ordered by position. The target itself is not confirmed.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmPreviousIndications(Guid indicationId)
        {
            return IndicationExists(indicationId)
                .Tap(c => Execution.Indications.TakeWhile(indication => indication.Position < c.Position).ForEach(ind =>
                {
                    // Read inside the loop, so each confirmed indication gets its own timestamp.
                    var timestamp = DateTimeOffset.Now;
                    ind.ConfirmPreviousValue(timestamp);
                }))
                .AsUnit();
        }

        /// <summary>
        /// The bounds are inclusive. With a test load of 1000, values from 950 to 1050 pass, and
        /// 1050.01 or 949.99 produce the warning.
        /// </summary>
        private static ValidationErrorCollection AlertNotWithin5PercentTestLoadValue(AwiccTestIndication indication,
            decimal testLoad)
        {
            if ((decimal)indication.Value > 1.05m * testLoad || (decimal)indication.Value < 0.95m * testLoad)
            {
                return ValidationErrorCollection.Empty.WithError(ValidationMessages.IndicationErrors
                    .NotWithin5PercentTestLoadValue(nameof(indication.Value), indication.Id.Id));
            }

            return ValidationErrorCollection.Empty;
        }

    }
}
