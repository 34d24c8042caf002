/*
 * Models one static eccentricity test as an aggregate. It holds a center test point plus adjacent
 * points, a test load, a maximum permissible error (Mpe) and derived results. Create builds the
 * points and the default test load, evaluates the Mpe without raising events, then initializes
 * every indication to the test load. Later calls (SetTestLoadValue, SetMpeValue,
 * SetIndicationValue, SetLMDCIndications, RestartTest) change state and each ends in
 * CalculateResults, so the deviation, range and overall Result always follow the latest values.
 * Changes are reported as domain events. Recoverable problems come back as failed results or
 * warning collections, not exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Common;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using static CSharpFunctionalExtensions.ResultExtensions;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using static PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages.GeneralErrors;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates
{
    ///<summary>
    ///Represents a static eccentricity for an AWICC
    ///<para>Collaborators: <see cref="StaticEccentricityIndicationEssence"/></para>
    ///<para>Contexts: <see cref="StaticEccentricities"/></para>
    ///</summary>
    public class StaticEccentricityEssence : DomainAggregateRoot<StaticTestId>
    {
        /// <summary>
        /// Assigned in this class only by the constructor that takes descriptors; ranges, weighing
        /// class, tolerance and services are read from these two fields by the rounding, tolerance
        /// and result calculations.
        /// </summary>
        private DeviceDescriptor _deviceDescriptor;
        private MethodDescriptor _methodDescriptor;

        /// <summary>
        /// Position number of the center point; every CalculateFields call looks up the single
        /// indication with this position to measure deviations against it.
        /// </summary>
        internal const int CenterTestPointPosition = 1;
        /// <summary>
        /// Count passed to EnumeratedFrom when building the points around the center, so a new test
        /// holds this many plus the center.
        /// </summary>
        internal const int NumberOfCenterAdjacentTestPoints = 4;

        /// <summary>
        /// Test load value for the test, calculated from the capacity of the weighing device
        /// </summary>
        public AwiccTestLoad OriginalTestLoad { get; private set; }

        /// <summary>
        /// Maximum permissible error value used when the test is reset.
        /// </summary>
        public decimal? OriginalMpe { get; private set; }

        /// <summary>
        /// Test load value for the test, calculated from the capacity of the weighing device
        /// </summary>
        public AwiccTestLoad TestLoad { get; private set; }

        /// <summary>
        /// Maximum permissible error for the test.
        /// </summary>
        public decimal? Mpe { get; protected set; }

        /// <summary>
        /// Collection of indications for the eccentricity test.
        /// </summary>
        public IReadOnlyCollection<StaticEccentricityIndicationEssence> Indications { get; private set; }

        /// <summary>
        /// Determines whether the collected test results have already been sent to the AWI
        /// </summary>
        public bool TestSentToAWI { get; private set; }

        /// <summary>
        /// Determines whether the collected test results have been sent to the logic part of the application
        /// </summary>
        public bool TestResultsCollected { get; private set; }

        /// <summary>
        /// Maximum deviation of all indications.
        /// </summary>
        public decimal MaximumDeviation { get; protected set; }

        /// <summary>
        /// Range error from load.
        /// </summary>
        public decimal RangeOfErrorFromLoad { get; protected set; }

        /// <summary>
        /// Maintenance tolerance.
        /// </summary>
        public decimal? MpeMaintenance { get; protected set; }

        /// <summary>
        /// Range result obtained from Range error from load and the maintenance tolerance.
        /// </summary>
        public TestResult RangeResult { get; protected set; }

        /// <summary>
        /// Result of the static eccentricity that gives information about if it passed, failed or if it needs caution.
        /// </summary>
        public TestResult Result { get; protected set; } = TestResult.Passed;

        /// <summary>
        /// Determines if the test has been completed.
        /// </summary>
        public bool Completed { get; protected set; }

        /// <summary>
        /// Date when the test execution was completed.
        /// </summary>
        public DateTimeOffset? CompletedTimestamp { get; private set; }

        /// <summary>
        /// Private constructor required for the ORM
        /// </summary>
        private StaticEccentricityEssence() { }

        /// <summary>
        /// Creates a new static eccentricity.
        /// </summary>
        /// <param name="id">Static eccentricity identifier.</param>
        /// <param name="testLoad">Test load for the eccentricity test.</param>
        /// <param name="indications">The indications for the eccentricity test</param>
        private protected StaticEccentricityEssence(
            StaticTestId id,
            AwiccTestLoad testLoad,
            IReadOnlyCollection<StaticEccentricityIndicationEssence> indications)
        {
            // A null id fails fast here, before any other state is assigned.
            Id = id ?? throw new ArgumentNullException(nameof(id));

            TestLoad = testLoad;
            // OriginalTestLoad is built through AwiccTestLoad.Create from TestLoad's value and
            // weight ids rather than assigned the same reference. It is the snapshot that
            // ResetTestSetup restores after TestLoad.SetValue has changed the current load.
            OriginalTestLoad = AwiccTestLoad.Create(TestLoad.Value, TestLoad.WeightIds);
            Indications = indications;
        }

        /// <summary>
        /// Both descriptors are mandatory here; a null one throws after the base constructor has
        /// already set the id, load and indications.
        /// </summary>
        private StaticEccentricityEssence(
            StaticTestId id,
            AwiccTestLoad testLoad,
            IReadOnlyCollection<StaticEccentricityIndicationEssence> indications,
            DeviceDescriptor deviceDescriptor,
            MethodDescriptor methodDescriptor)
            : this (id, testLoad, indications)
        {
            _methodDescriptor = methodDescriptor ?? throw new ArgumentNullException(nameof(methodDescriptor));
            _deviceDescriptor = deviceDescriptor ?? throw new ArgumentNullException(nameof(deviceDescriptor));
        }


        public static Result<StaticEccentricityEssence, IValidationState> Create(
            StaticTestId id,
            DeviceDescriptor deviceDescriptor,
            MethodDescriptor methodDescriptor,
            IAwiccStaticToleranceService staticEccentricityToleranceService,
            IAwiccIndicationService indicationService,
            IStaticEccentricityCalculationService calculations,
            IAwiccHighResolutionService highResolutionService)
        {
            // Order matters: indications must exist before the test load and aggregate are built,
            // the Mpe is evaluated with raiseEvents false so creation emits no MpeValueChanged,
            // and Check makes a failed InitializeIndications fail the whole Create while keeping
            // the test as the success value.
            return CreateIndications()
                .Map(indications =>
                {
                    // The default load is derived from the device's largest range; for a capacity
                    // of 100 it is 34, with a suggested range of about 33.33 to 100.
                    var testLoad = CreateTestLoad(id, deviceDescriptor, highResolutionService);

                    return new StaticEccentricityEssence(
                        id,
                        testLoad,
                        indications.ToArray(),
                        deviceDescriptor,
                        methodDescriptor);
                })
                .Tap(test => test.EvaluateMpe(staticEccentricityToleranceService, false))
                .Check(test => test.InitializeIndications(indicationService, calculations));
        }

        /// <summary>
        /// Builds the center point at position CenterTestPointPosition with value 0, then the
        /// adjacent points from EnumeratedFrom(NumberOfCenterAdjacentTestPoints, 2), also at 0. If
        /// any Create fails, the combined result fails.
        /// </summary>
        private static Result<IEnumerable<StaticEccentricityIndicationEssence>, IValidationState>
            CreateIndications()
        {
            // The center is prepended with Repeat and Concat, so it comes first in the sequence
            // and first in the array stored by the constructor.
            return StaticEccentricityIndicationEssence.Create(0m, CenterTestPointPosition)
                .Bind(center => ValueObjectExtensions.EnumeratedFrom(
                        NumberOfCenterAdjacentTestPoints, 
                        2)
                    .Select(x => StaticEccentricityIndicationEssence.Create(0m, x))
                    .Aggregate()
                    .Map(indications => Enumerable.Repeat(center, 1)
                        .Concat(indications)));
        }

        /// <summary>
        /// Restarts the test: validates the audit reason and collect method, restores the original
        /// load and Mpe, then resets every indication to the test load and recalculates results.
        /// </summary>
        public Result<Unit, IValidationState> RestartTest(
            string auditReason,
            string indicationCollectMethod,
            IAwiccIndicationService indicationService,
            IAwiccStaticToleranceService tolerances,
            IStaticEccentricityCalculationService calculations)
        {
            // An empty reason (AuditReason.NoReason) is accepted only while no indication is
            // confirmed. Once any point is confirmed, a restart without a reason fails with
            // ReasonRequired. Combine with Flatten pairs the two values into x.Item1 and x.Item2.
            return Combine(
                    AuditReason.Create(auditReason)
                        .Ensure(x => x != AuditReason.NoReason || !Indications.Any(a => a.Confirmed),
                            _ => ValidationStateBuilder.Zero()
                                .AppendError(ReasonRequired()).Error),
                    IndicationCollectMethod.Create(indicationCollectMethod),
                    Flatten)
                .Check(_ => ResetTestSetup(tolerances))
                .Bind(x => ResetIndicationsValues(x.Item1, x.Item2, indicationService, calculations));
        }

        /// <summary>
        /// Builds the restart event from the confirmed indications only, recording position, value,
        /// timestamp and range id of each as they were before the reset.
        /// </summary>
        private StaticEccentricityIndicationRestartEvent CreateRestartIndicationEvent(
            AuditReason reason,
            IndicationCollectMethod indicationCollectMethod)
        {
            // Unconfirmed indications are left out, so a restart before any confirmation produces
            // an event with an empty list.
            return new StaticEccentricityIndicationRestartEvent(
                Indications
                    .Where(d => d.Confirmed)
                    .Select(indication => new ResetIndicationData(
                        indication.Position,
                        indication.Value,
                        indication.Timestamp,
                        indication.Value.RangeId?.Value))
                    .ToList(),
                Id, indicationCollectMethod,
                reason);
        }

        /// <summary>
        /// Restores TestLoad from OriginalTestLoad and Mpe from OriginalMpe. EvaluateMpe may then
        /// replace the restored Mpe when the tolerance service says the configuration should be
        /// checked.
        /// </summary>
        private Result<Unit, IValidationState> ResetTestSetup(
            IAwiccStaticToleranceService tolerances)
        {
            TestLoad = AwiccTestLoad.Create(
                OriginalTestLoad.Value,
                OriginalTestLoad.WeightIds);

            // OriginalMpe is only set through SetMpeValue with a default candidate, so it may be
            // null and leave Mpe null here.
            Mpe = OriginalMpe;

            // Runs with events enabled, so a restart that changes the Mpe raises MpeValueChanged.
            EvaluateMpe(tolerances);

            return Pure();
        }

        /// <summary>
        /// The event is captured before the loop because ResetConfirm clears the confirmed flags.
        /// Building it afterwards would record no confirmed points.
        /// </summary>
        private Result<Unit, IValidationState> ResetIndicationsValues(AuditReason reason,
            IndicationCollectMethod indicationCollectMethod,
            IAwiccIndicationService indicationService,
            IStaticEccentricityCalculationService calculations)
        {
            var restartEvent = CreateRestartIndicationEvent(reason, indicationCollectMethod);

            return Indications
                .Select(x =>
                {
                    // Each indication loses its confirmation before its value is overwritten with
                    // the rounded test load.
                    x.ResetConfirm();
                    // The range id is passed as null on restart, unlike InitializeIndications,
                    // which passes each indication's current range id.
                    return InitializeIndicationValue(
                        x,
                        TestLoad.Value.RoundedValue,
                        null,
                        indicationService);
                })
                .Aggregate()
                .Tap(_ => CalculateResults(calculations))
                .TapIf(_ =>
                        reason != AuditReason.NoReason,
                    _ => AddDomainEvent(restartEvent))
                .AsUnit();
        }

        /// <summary>
        /// Sets every indication to the current rounded test load using its existing range id. If
        /// all succeed, it recalculates the aggregate results once. Create calls this through
        /// Check.
        /// </summary>
        public Result<Unit, IValidationState> InitializeIndications(
            IAwiccIndicationService indicationService,
            IStaticEccentricityCalculationService calculations)
        {
            return Indications
                .Select(x => InitializeIndicationValue(
                    x,
                    TestLoad.Value.RoundedValue,
                    x.Value.RangeId,
                    indicationService))
                .Aggregate()
                .Tap(() => CalculateResults(calculations))
                .AsUnit();
        }

        /// <summary>
        /// Rounds and stores the value through the indication service, then recomputes the
        /// indication's own fields against the center point's value and the current Mpe.
        /// </summary>
        private Result<Unit, IValidationState> InitializeIndicationValue(
            StaticEccentricityIndicationEssence indication, decimal value, WeighingRangeId rangeId,
            IAwiccIndicationService indicationService)
        {
            indication = indication ?? throw new ArgumentNullException(nameof(indication));
            indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));


            // The center is looked up with Single on each call; a missing or duplicated center
            // position would throw. Since the center is first in the collection, in collection
            // order it is set before the adjacent points are computed against it.
            return indicationService
                .SetRoundedValue(indication, value, rangeId, _deviceDescriptor.Ranges, false)
                .Tap(() => indication.CalculateFields(TestLoad.Value.RoundedValue,
                    Indications
                        .Single(d => d.Position == CenterTestPointPosition)
                        .Value, Mpe));
        }

        /// <summary>
        /// Changes the test load from a candidate and returns range warnings as the success value.
        /// Failure comes only from TestLoad.SetValue rejecting the value.
        /// </summary>
        public Result<ValidationErrorCollection, IValidationState> SetTestLoadValue(
            AwiccTestLoadCandidate candidate,
            decimal conveyorMaxCapacity,
            IAwiccHighResolutionService awiccHighResolutionService,
            IAwiccIndicationService indicationService,
            IAwiccStaticToleranceService staticEccentricityToleranceService,
            IStaticEccentricityCalculationService calculations,
            ISpecificationFactory specificationFactory)
        {
            // A null candidate throws instead of returning a validation failure.
            candidate = candidate ?? throw new ArgumentNullException(nameof(candidate));
            // Check stops the chain when SetValue fails, leaving OriginalTestLoad, Mpe and
            // indications untouched.
            return Pure()
                .Check(_ => TestLoad.SetValue(
                        candidate.TestLoad.TestLoad.RoundedValue,
                        awiccHighResolutionService, AwiccTestType.Static,
                        candidate.TestLoad.UsedWeights,
                        Id.ConveyorNumber, conveyorMaxCapacity, false, specificationFactory))
                .Tap(() =>
                {
                    // A default candidate also becomes the new baseline for RestartTest.
                    if (candidate.IsDefault)
                    {
                        OriginalTestLoad = AwiccTestLoad.Create(
                            TestLoad.Value,
                            TestLoad.WeightIds);
                    }
                })
                .Map(_ => AlertNotWithinSuggestedRange())
                .Tap(() => EvaluateMpe(staticEccentricityToleranceService))
                .Tap(() => ModifyTestLoadIndications(indicationService, calculations));
        }

        /// <summary>
        /// Sets a custom Mpe; only allowed when the method's tolerance is
        /// AwiccTolerance.CustomTolerance.
        /// </summary>
        public Result<Unit, IValidationState> SetMpeValue(
            StaticEccentricityMpeCandidate candidate, IAwiccStaticToleranceService tolerances)
        {
            // The tolerance check comes before the null checks, so a non-custom method returns
            // CustomToleranceValueSetNotAllowed even for a null candidate.
            if (_methodDescriptor.Tolerance != AwiccTolerance.CustomTolerance)
            {
                return Zero()
                    .AppendError(StaticEccentricityErrors.CustomToleranceValueSetNotAllowed());
            }

            if (candidate == null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            if (tolerances == null)
            {
                throw new ArgumentNullException(nameof(tolerances));
            }

            // A candidate not flagged IsCustom is rejected with a validation error rather than an
            // exception.
            if (!candidate.IsCustom)
            {
                return Zero().AppendError(StaticEccentricityErrors.CustomToleranceAttributeMissing());
            }

            // A null value clears the Mpe; a non-null value is normalized through
            // NumericMpeFromValue before comparison.
            var toleranceValue = candidate.Value;

            return Pure()
                .TapIf(!toleranceValue.HasValue, () =>
                {
                    // Clearing always raises MpeValueChanged, even when Mpe was already null.
                    Mpe = toleranceValue;

                    var numericMpe = tolerances.NumericMpeFromValue(Mpe);

                    AddDomainEvent(new MpeValueChanged(numericMpe));
                })
                .TapIf(toleranceValue.HasValue, () =>
                {
                    // The event is raised only when the rounded value differs from Mpe.
                    var numericMpe = tolerances.NumericMpeFromValue(toleranceValue);

                    // The second test counts a value as changed when the amounts are equal but
                    // GetLastSignificantFractionalDigitPosition differs. Decimal comparison alone
                    // would treat such values, for example 0.5 and 0.50, as equal.
                    if (Mpe != numericMpe.RoundedValue ||
                        (Mpe != null &&
                         Mpe.Value.GetLastSignificantFractionalDigitPosition() !=
                         numericMpe.RoundedValue.GetLastSignificantFractionalDigitPosition()))
                    {
                        Mpe = numericMpe.RoundedValue;

                        AddDomainEvent(new MpeValueChanged(numericMpe));
                    }
                })
                .TapIf(candidate.IsDefault, () =>
                {
                    // Runs after either branch, so the baseline stored for RestartTest is the
                    // value just set, including null.
                    OriginalMpe = Mpe;
                });
        }

        /// <summary>
        /// Validate business rules and initiate required business actions and workflows related with IndicationValueChangeContext
        /// </summary>
        public Result<Unit, IValidationState> SetIndicationValue(
            IndicationValueChangeContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));

            // Matches the context id against the inner Id of each indication; an unknown id yields
            // a CollectionElementNotFound failure, not an exception.
            var indication = Indications.FirstOrDefault(x => x.Id.Id == context.Id);

            // Returning here means no value, field, result or event changes for an unknown id.
            if (indication == null)
            {
                return ValidationStateBuilder.Zero().AppendError(
                    CollectionElementNotFound<Guid, StaticEccentricityIndicationEssence>(context.Id,
                        nameof(StaticEccentricityIndicationEssence.Id),
                        nameof(Indications)));
            }

            return SetIndicationValueByPosition(indication, context);
        }

        /// <summary>
        /// Validates an LMDC import against this test's points and decides whether it counts as
        /// collected or discarded.
        /// </summary>
        private Result<AwiIndicationsStatus, IValidationState> CheckLMDCIndications(
            IEnumerable<LMDCIndicationCandidate> lMDCIndications)
        {
            // Rows whose IndicationTS is the default value are treated as empty and ignored by the
            // checks below.
            var nonEmptyIndications = lMDCIndications
                .Where(x => x.IndicationTS != default).ToList();

            // If every non-empty row is an audit record, the import is Discarded. All is true on
            // an empty list, so an input with no timestamped rows is also Discarded and passes
            // without error.
            var statusToFill =
                nonEmptyIndications.All(x => x.IsAuditRecord)
                    ? AwiIndicationsStatus.Discarded
                    : AwiIndicationsStatus.Collected;

            var nonAuditIndications = nonEmptyIndications.Where(x => !x.IsAuditRecord).ToList();

            // A Collected import must have exactly one non-audit row per point. With five points,
            // five non-audit rows where two share a number pass the count test, but some position
            // then has no match and the file is rejected.
            if (statusToFill == AwiIndicationsStatus.Collected &&
                (nonAuditIndications.Count != Indications.Count ||
                 Indications.Any(i => !nonAuditIndications.Any(vi => vi.Number == i.Position))))
            {
                return ValidationStateBuilder.Zero<AwiIndicationsStatus>()
                    .AppendError(LMDCFileCorruptedError());
            }

            // Every timestamped row, audit or not, must name an existing position; an unknown
            // number marks the file corrupted.
            foreach (var indication in nonEmptyIndications)
            {
                if (Indications.All(d => d.Position != indication.Number))
                {
                    return ValidationStateBuilder.Zero<AwiIndicationsStatus>()
                        .AppendError(LMDCFileCorruptedError());
                }
            }

            return statusToFill;
        }

        /// <summary>
        /// Applies LMDC readings after validation, raises an audit event for each audit row that
        /// has a valid audit code, recalculates fields and results, and sets TestResultsCollected
        /// from the status.
        /// </summary>
        public Result<Unit, IValidationState> SetLMDCIndications(
            IEnumerable<LMDCIndicationCandidate> lMDCIndications,
            IStaticEccentricityCalculationService staticEccentricityCalculationService)
        {
            if (staticEccentricityCalculationService == null)
                throw new ArgumentNullException(nameof(staticEccentricityCalculationService));

            // A null input is treated as empty, which CheckLMDCIndications classes as Discarded.
            lMDCIndications = lMDCIndications ?? Array.Empty<LMDCIndicationCandidate>();

            return CheckLMDCIndications(lMDCIndications)
                .Tap(_ =>
                {
                    // Rows are matched by position and read from the full input, so rows with a
                    // default timestamp, which the checks ignored, are applied as well.
                    foreach (var indication in Indications)
                    {
                        var candidates = lMDCIndications.Where(d => d.Number == indication.Position);

                        foreach (var lmdcIndication in candidates)
                        {
                            if (!lmdcIndication.IsAuditRecord)
                                indication.SetLMDCValue(lmdcIndication.Indication);
                            else
                            {
                                // Audit rows set the value like ordinary rows and also emit
                                // StaticEccentricityIndicationValueAuditCompleted.
                                indication.SetLMDCValue(lmdcIndication.Indication);

                                // When AuditReason.Create fails for the audit code, Tap is
                                // skipped, so the value stays applied but no audit event is
                                // raised.
                                AuditReason.Create(lmdcIndication.AuditCode)
                                    .Tap(reason =>
                                        AddDomainEvent(new StaticEccentricityIndicationValueAuditCompleted(
                                            Id,
                                            IndicationCollectMethod.LMDC,
                                            new IndicationValueAuditCompleted(
                                                indication.Position,
                                                indication.Value,
                                                reason,
                                                lmdcIndication.IndicationTS))
                                        ));
                            }
                        }
                    }

                    // Fields are recomputed only after all values are written, so every point is
                    // measured against the final center value.
                    foreach (var i in Indications)
                    {
                        i.CalculateFields(TestLoad.Value.RoundedValue,
                            Indications
                                .Single(d => d.Position == CenterTestPointPosition)
                                .Value, Mpe);
                    }

                    // Aggregate results are computed once here rather than per row.
                    CalculateResults(staticEccentricityCalculationService);
                })
                .Tap(status => TestResultsCollected = status == AwiIndicationsStatus.Collected)
                .AsUnit();
        }

        /// <summary>
        /// Sets one indication. If that indication is the center and its value actually changed, it
        /// then runs ModifyTestLoadIndications over all indications.
        /// </summary>
        private Result<Unit, IValidationState> SetIndicationValueByPosition(
            StaticEccentricityIndicationEssence indication, IndicationValueChangeContext context)
        {
            // Holds the value before the change so the comparison below can detect whether the
            // center moved.
            var recalculateTestLoad = indication.Value;

            return SetIndicationValue(indication, context)
                .CheckIf(indication.Position == CenterTestPointPosition
                         && recalculateTestLoad != indication.Value,
                    _ => ModifyTestLoadIndications(context.IndicationService, context.Calculations));
        }

        /// <summary>
        /// Rounds the requested value and stores it, using the audited path when the context
        /// carries an audit reason. It then recalculates fields and results, gathers warnings and
        /// raises IndicationValuesChanged with them.
        /// </summary>
        private Result<Unit, IValidationState> SetIndicationValue(
            StaticEccentricityIndicationEssence indication, IndicationValueChangeContext context)
        {
            // Rounding receives the indication's current value and test type along with the
            // requested range and device ranges.
            var rounded = context.IndicationService.GetRoundedValue(
                context.Value,
                context.RangeId,
                _deviceDescriptor.Ranges,
                indication.TestType,
                indication.Value);

            // An invalid audit reason fails the whole call before the value is stored. The
            // warnings collected by the Map steps do not fail the result; they are delivered
            // inside the event.
            return (context is AuditedRoundingValueChangeContext auditedRoundingValueChangeContext
                ? AuditReason.Create(auditedRoundingValueChangeContext.AuditReason).Bind(reason =>
                    indication.SetAuditedValue(rounded, _deviceDescriptor.Ranges, reason, context.ConfirmValue))
                : indication.SetValue(rounded, _deviceDescriptor.Ranges, context.ConfirmValue))
                    .Tap(() => indication.CalculateFields(
                        TestLoad.Value.RoundedValue,
                        Indications
                            .Single(d => d.Position == CenterTestPointPosition)
                            .Value, Mpe))
                    .Tap(() => CalculateResults(context.Calculations))
                    .Map(_ => AlertNotWithin5PercentTestLoadValue(indication))
                    .Map(errors => errors
                        .WithErrors(AwiccTestIndication.AlertMaxDeviceCapacityExceeded(
                            indication.Value,
                            indication.Id.Id,
                            _deviceDescriptor.Ranges.GetMaxCapacityRange().Capacity)))
                    .Tap(messages =>
                        AddDomainEvent(new IndicationValuesChanged(Id, indication, messages)))
                    .AsUnit();
        }

        /// <summary>
        /// Resets every indication to the current rounded test load through the same path as a
        /// manual edit, unconfirmed. As a result, each point triggers its own CalculateResults,
        /// warnings and IndicationValuesChanged event.
        /// </summary>
        private Result<Unit, IValidationState> ModifyTestLoadIndications(
            IAwiccIndicationService indicationService,
            IStaticEccentricityCalculationService calculations)
        {
            return Indications
                .Select(x => SetIndicationValue(x, new RoundingValueChangeContext(
                    x.Id.Id,
                    TestLoad.Value.RoundedValue,
                    x.Value.RangeId,
                    indicationService,
                    calculations,
                    false)))
                .Aggregate()
                .AsUnit();
        }

        /// <summary>
        /// Recomputes the aggregate results from the indications' stored fields.
        /// </summary>
        private void CalculateResults(IStaticEccentricityCalculationService calculations)
        {
            MaximumDeviation = calculations.GetMaximumDeviation(
                Indications.Select(d => d.DeviationFromCenter));

            RangeOfErrorFromLoad = calculations.GetRangeOfErrorFromLoad(
                Indications.Select(d => d.ErrorFromLoad));

            // MpeMaintenance is computed before RangeResult, and RangeResult before Result,
            // because each step feeds the next.
            MpeMaintenance = calculations.GetMaintenanceTolerance(
                _methodDescriptor.Tolerance, Mpe);

            RangeResult = calculations.GetRangeResult(
                MpeMaintenance,
                RangeOfErrorFromLoad);

            Result = calculations.GetResult(
                Indications.Select(d => d.Result), RangeResult);
        }

        /// <summary>
        /// Recomputes the Mpe from the device class, tolerance name, test load and the E of the
        /// range that contains the load.
        /// </summary>
        private void EvaluateMpe(
            IAwiccStaticToleranceService tolerances, bool raiseEvents = true)
        {
            if (tolerances == null) throw new ArgumentNullException(nameof(tolerances));

            // When the service reports no check is needed, Mpe is left unchanged. A custom value
            // set through SetMpeValue survives load changes in that case.
            if (!tolerances.ShouldCheckConfiguration(_methodDescriptor.Tolerance.Name,
                _methodDescriptor.Services.LegalCertification,
                _methodDescriptor.Services.LegalVerification))
                return;

            // Kept to decide whether MpeValueChanged must be raised.
            var oldMpe = Mpe;
            var toleranceValue = tolerances.GetTolerance(
                _deviceDescriptor.AutomaticWeighingClass.Name,
                _methodDescriptor.Tolerance.Name,
                TestLoad.Value.RoundedValue, 
                _deviceDescriptor.Ranges.GetValueRange(TestLoad.Value.RoundedValue).E,
                _methodDescriptor.Services.LegalCertification,
                _methodDescriptor.Services.LegalVerification);
            var numericMpe = tolerances.NumericMpeFromValue(toleranceValue);
            // An empty numeric result clears Mpe to null instead of storing a number.
            Mpe = numericMpe.IsEmpty ? default(decimal?) : numericMpe.RoundedValue;

            // Raised only on a real change and only when raiseEvents is true; Create passes false.
            if (Mpe != oldMpe && raiseEvents)
                AddDomainEvent(new MpeValueChanged(numericMpe));
        }

        /// <summary>
        /// Returns a warning, not a failure, when the rounded load lies outside the stored minimum
        /// and maximum.
        /// </summary>
        private ValidationErrorCollection AlertNotWithinSuggestedRange()
        {
            var validationErrors = ValidationErrorCollection.Empty;

            // The bounds are inclusive: a load equal to the minimum or the maximum produces no
            // warning.
            if (TestLoad.Value.RoundedValue < TestLoad.Value.Minimum
                || TestLoad.Value.RoundedValue > TestLoad.Value.Maximum)
            {
                validationErrors =
                    validationErrors.WithError(
                        StaticEccentricityErrors.NotWithinSuggestedRange());
            }

            return validationErrors;
        }

        /// <summary>
        /// Warns when an indication is more than 5% away from the test load, compared by absolute
        /// value.
        /// </summary>
        private ValidationErrorCollection AlertNotWithin5PercentTestLoadValue(AwiccIndication indication)
        {
            var validationErrors = ValidationErrorCollection.Empty;

            // For a test load of 200, values above 210 or below 190 warn; exactly 210 or 190 do
            // not, because both comparisons are strict.
            var upperLimit = Math.Abs(indication.Value) > Math.Abs(1.05m * TestLoad.Value.RoundedValue);
            var lowerLimit = Math.Abs(indication.Value) < Math.Abs(0.95m * TestLoad.Value.RoundedValue);

            if (upperLimit || lowerLimit)
            {
                validationErrors =
                    validationErrors.WithError(StaticEccentricityErrors
                        .NotWithin5PercentTestLoadValue(indication.Id.Id));
            }

            return validationErrors;
        }

        /// <summary>
        /// The default load is a third of the largest range's capacity, rounded up.
        /// </summary>
        private static decimal GetDefaultTestLoadValue(RangeList ranges)
        {
            var maxCapacityRange = ranges.GetMaxCapacityRange();

            // Capacity 100 gives 100/3 = 33.33…, and the ceiling makes it 34; capacity 60 gives
            // exactly 20.
            return Math.Ceiling(maxCapacityRange.Capacity / 3);
        }

        /// <summary>
        /// The suggested range runs from a third of the largest capacity, unrounded, up to the full
        /// capacity.
        /// </summary>
        private static (decimal minimum, decimal maximum) GetSuggestedTestLoadRange(
            int conveyorNumber, RangeList ranges)
        {
            if (ranges == null) throw new ArgumentNullException(nameof(ranges));

            var capacity = ranges.GetMaxCapacityRange();

            // For capacity 100 the minimum is 33.33…, so the default of 34 computed above always
            // lies inside the range.
            var minimum = capacity.Capacity / 3;
            var maximum = capacity.Capacity;

            return (minimum, maximum);
        }

        /// <summary>
        /// Marks the test complete. The timestamp is set only on the first call, so repeated
        /// completion keeps the first time.
        /// </summary>
        public Result<Unit, IValidationState> Complete() =>
            Pure<bool>(Completed = true)
                .TapIf(!CompletedTimestamp.HasValue,
                    () => CompletedTimestamp = DateTimeOffset.Now)
                .AsUnit();

        /// <summary>
        /// Records whether results were sent to the AWI. Sending clears TestResultsCollected;
        /// passing false leaves it as it was.
        /// </summary>
        public Result<Unit, IValidationState> SendTestToAWI(bool isSent) =>
            Pure<bool>(TestSentToAWI = isSent)
                .TapIf(isSent, _ => TestResultsCollected = false)
                .AsUnit();

        /// <summary>
        /// Builds the default test load for a new test from the device ranges and the
        /// high-resolution setting for this conveyor and the static test type.
        /// </summary>
        internal static AwiccTestLoad CreateTestLoad(StaticTestId id, DeviceDescriptor deviceDescriptor, IAwiccHighResolutionService highResolutionService)
        {
            var (minimum, maximum) = GetSuggestedTestLoadRange(
                id.ConveyorNumber,
                deviceDescriptor.Ranges);

            var defaultTestLoadValue = GetDefaultTestLoadValue(deviceDescriptor.Ranges);

            // The resolution returned for the default value is passed as both of the last two
            // arguments of RangedNumeric.Create.
            var testLoadValue = highResolutionService.GetResolution(defaultTestLoadValue, id.ConveyorNumber, AwiccTestType.Static);
            var testLoad = RangedNumeric.Create(defaultTestLoadValue,
                minimum,
                maximum, testLoadValue, testLoadValue);

            var awiccTestLoad = AwiccTestLoad.Create(testLoad);
            // RemoveTrailingZeroes is applied to the created load before it is returned.
            awiccTestLoad.RemoveTrailingZeroes();

            return awiccTestLoad;
        }
    }
}
