/*
 * Models one point of a linearity test: it holds the point's load, tare and single reading, and
 * derives deviation, tolerance and result from them through the calculation and rounding services.
 * Three internal constructors build a point, either by restoring it from a DTO, from a generator,
 * or from setup information; the restored and imported paths lock the point at once. UpdateLoad
 * and UpdateTare change the setup, rebuild the load through the load factory, push a system value
 * into the reading and recalculate. The reading's ValueChanged and Confirmed events call back into
 * the point to recalculate and to lock the setup. Two flags gate changes: CanEdit for the whole
 * point and CanEditSetup for load and tare, and no method here sets either back to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl;
using PRIRONOR.Certificates.EP.Domain.Services.Linearity;
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.Linearity {
    /// <summary>
    /// Represents a linearity test point.
    /// </summary>
    public class LinearityTestPointModel : IEditable, ILockable, IEditableSetup, ILockableSetup {
        /// <summary>
        /// Collaborators that every constructor takes and null-checks; the dispatcher, rounding
        /// service and time provider are also handed to the reading, so point and reading share
        /// them.
        /// </summary>
        private readonly IAnyEventDispatcher _dispatcher;
        private readonly ITypeMapper _mapper;
        private readonly IModelValidator _modelValidator;
        private readonly IMachineTimeProvider _timeProvider;
        private readonly ILinearityCalculationService _calculationService;
        private readonly IRoundingService _roundingService;
        private readonly ITestLoadFactory _loadFactory;


        /// <summary>
        /// Determines if a test point is a sensitivity point.
        /// </summary>
        public bool IsSensitivity { get; }


        /// <summary>
        /// Gets the unique key identifying a test point.
        /// </summary>
        public TestPointId PointId { get; }

        /// <summary>
        /// Gets the source of a test point.
        /// </summary>
        public TestSource Source { get; }

        /// <summary>
        /// Indicates the tare used for the test point.
        /// </summary>
        public RangedNumeric? Tare { get; private set; }

        /// <summary>
        /// The load value on which the test is performed.
        /// </summary>
        public ITestLoad TestLoad { get; private set; }

        /// <summary>
        /// The tolerance of a test point.
        /// </summary>
        public Numeric Tolerance { get; private set; }

        /// <summary>
        /// The deviation of a test point.
        /// </summary>
        public Numeric Deviation { get; private set; }

        /// <summary>
        /// The final result of the calibration test point.
        /// </summary>
        public TestResult Result { get; private set; }

        /// <summary>
        /// The test reading associated with the test point.
        /// </summary>
        public LinearityTestReadingModel Reading { get; private set; }

        /// <inheritdoc />
        public bool CanEdit { get; private set; } = true;

        /// <inheritdoc />
        public bool CanEditSetup { get; private set; } = true;



        /// <summary>
        /// Restores a saved point from its DTO, keeping the persisted deviation, result and
        /// tolerance instead of recalculating them, and ends by locking the point.
        /// </summary>
        internal LinearityTestPointModel(
            LinearityTestPointDto pointDto,
            IAnyEventDispatcher dispatcher,
            ITypeMapper mapper,
            IModelValidator modelValidator,
            IMachineTimeProvider timeProvider,
            ILinearityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory)
        {
            // The DTO is checked first because the assignments below read from it.
            if (pointDto == null) throw new ArgumentNullException(nameof(pointDto));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));

            // Tare must be set before the load is built, because the load factory call below
            // receives it.
            Source = pointDto.Source;
            Tare = pointDto.Tare;
            IsSensitivity = pointDto.IsSensitivityPoint;

            // Point numbers must lie between 1 and 10 inclusive; the same rule is applied in every
            // constructor.
            PointId = TestPointId
                .Create(
                    pointDto.PointId.TestId,
                    pointDto.PointId.PointNo
                        .RequireArgument(nameof(pointDto.PointId.PointNo))
                        .GreaterOrEqualTo(1)
                        .LessThanOrEqualTo(10))
                .Value;

            // The factory is awaited synchronously because a constructor cannot await; the saved
            // used weights are passed along with the stored load value and the tare.
            var result = _loadFactory.CreateTestLoadFromWeightSets(
                    pointDto.TestLoad.TestLoad,
                    pointDto.TestLoad.UsedWeights,
                    Tare,
                    allowUnfilledLoad: true
                ).GetAwaiter().GetResult();

            TestLoad = result.Value;

            // The reading is rebuilt from its own DTO, so its saved value and state are kept
            // rather than derived from the load.
            PopulateReading(pointDto.Reading);

            // Deviation, result and tolerance are copied as stored; CalculateValues is not run on
            // this path.
            Deviation = pointDto.Deviation.Value;
            Result = pointDto.Result;
            Tolerance = pointDto.Tolerance;

            // Locking clears CanEdit and runs the model validator, so a restored point cannot be
            // changed afterwards: UpdateLoad and UpdateTare call ValidateLocked first, even though
            // CanEditSetup is still true.
            Lock();
        }

        /// <summary>
        ///  Constructor used only when creating a linearity test point form a generator.
        /// </summary>
        internal LinearityTestPointModel(
            TestId testId,
            int position,
            TestSource source,
            ITestLoad testLoad,
            Numeric? tare,
            bool isSensitivity,
            IAnyEventDispatcher dispatcher,
            ITypeMapper mapper,
            IModelValidator modelValidator,
            IMachineTimeProvider timeProvider,
            ILinearityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory) {
            // Collaborators are checked before anything else, because PopulateReading and
            // CalculateValues below depend on them.
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));

            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));

            // The sensitivity flag is kept as given; it is not used in any calculation in this
            // class.
            IsSensitivity = isSensitivity;

            CanEdit = true;
            // This constructor accepts the generator's source (Manual, as the linearity test passes
            // it) and an as-found one.
            Source = source.RequireArgument(nameof(source))
                .In(TestSource.Manual, TestSource.AsFound);

            // The position becomes the point number and must lie between 1 and 10.
            PointId = TestPointId
                .Create(
                    testId,
                    position
                        .RequireArgument(nameof(position))
                        .GreaterOrEqualTo(1)
                        .LessThanOrEqualTo(10))
                .Value;

            Tare = _roundingService.RoundValue(tare.GetValueOrDefault().OriginalValue, NumericTypeKinds.GeneralTare);
            // The generator's load is taken as given, with no rounding or factory call, unlike the
            // setup constructor.
            TestLoad = testLoad;

            // The reading is created only after TestLoad is set, because its starting value comes
            // from the load's CMV or nominal value.
            PopulateReading();
            // Values are computed without dispatching change events, since the point is still
            // being built; no ResultChanged handler can be attached yet either.
            CalculateValues(false);
        }

        /// <summary>
        /// Constructor used only for regular points when generating a linearity test.
        /// </summary>
        internal LinearityTestPointModel(
            TestId testId,
            int position,
            TestSource source,
            ILinearityTestSetupPointInfo pointSetupInfo,
            bool isSensitivity,
            IAnyEventDispatcher dispatcher,
            ITypeMapper mapper,
            IModelValidator modelValidator,
            IMachineTimeProvider timeProvider,
            ILinearityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory)
        {
            // Builds a regular point from setup information, which may be an imported point, an
            // as-found point, or a custom point with only a load value.
            if (pointSetupInfo == null)
                throw new ArgumentNullException(nameof(pointSetupInfo));

            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));

            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));

            IsSensitivity = isSensitivity;

            // A new point starts editable. The position check, the tare rounding and the source
            // check below all come before any load is built.
            CanEdit = true;
            PointId = TestPointId
                .Create(
                    testId,
                    position
                        .RequireArgument(nameof(position))
                        .GreaterOrEqualTo(1)
                        .LessThanOrEqualTo(10))
                .Value;

            // A missing tare stays null; a given one is rounded as a general tare before the load
            // is built with it.
            Tare = pointSetupInfo.Tare == null
                ? (RangedNumeric?)null
                : _roundingService.RoundValue(pointSetupInfo.Tare.Value.OriginalValue, NumericTypeKinds.GeneralTare);

            // Imported points require the Import source, build their load from the imported
            // weights, take their reading from the import and are locked at once, so they cannot
            // be edited afterwards.
            if (pointSetupInfo is ILinearityImportedTestSetupPointInfo importedPoint) {
                Source = source.RequireArgument(nameof(source)).In(TestSource.Import);
                // The allowUnfilledLoad argument is left at the factory's default here, while the
                // as-found and custom branches below pass true.
                var result = _loadFactory.CreateTestLoadFromWeightSets(
                        _roundingService.RoundValue(importedPoint.TestLoad.TestLoadValue.OriginalValue, NumericTypeKinds.LinearityTestLoad),
                        importedPoint.TestLoad.UsedWeightIds,
                        Tare
                    ).GetAwaiter().GetResult();

                TestLoad = result.Value;

                // The imported reading is attached before Lock, because Lock also locks the
                // reading.
                PopulateReading(importedPoint.Reading);

                Lock();
            }
            else {
                // Non-imported points may not have an Imported source (an As Left test set up from
                // the As Found one brings the as-found source).
                Source = source.RequireArgument(nameof(source)).NotIn(TestSource.Import);

                // An as-found setup carries the weights it used, so its load is rebuilt from them;
                // any other setup supplies only the load value, and the factory overload without
                // weight ids is used.
                var result = ((pointSetupInfo is ILinearityTestSetupPointAsFoundInfo standardPoint
                            ? _loadFactory.CreateTestLoadFromWeightSets(
                                _roundingService.RoundValue(pointSetupInfo.Load.OriginalValue, NumericTypeKinds.LinearityTestLoad),
                                standardPoint.UsedWeightIds,
                                Tare,
                                true
                            )  // Asfound test will have a prefilled load
                            : _loadFactory.CreateTestLoadFromWeightSets(
                                _roundingService.RoundValue(pointSetupInfo.Load.OriginalValue, NumericTypeKinds.LinearityTestLoad),
                                Tare,
                                true
                            )) // Custom point has no prefilled load
                    )
                    .GetAwaiter().GetResult();

                TestLoad = result.Value;

                // The reading starts at the new load's CMV or nominal value, so its initial
                // deviation reflects only rounding and tare.
                PopulateReading();
            }

            // Runs for imported and regular points alike, without dispatching events.
            CalculateValues(false);
        }

        /// <summary>
        /// Creates the point's one reading, always with index 1, from setup reading information and
        /// the current tare.
        /// </summary>
        private void PopulateReading(ITestSetupReadingInfo readingSetup) {
            if (readingSetup == null) throw new ArgumentNullException(nameof(readingSetup));

            // A point holds exactly one reading; a second population attempt is rejected rather
            // than replacing the first.
            if (Reading != null)
                throw new DomainValidationException($"Linearity point {PointId} already contains reading");

            Reading = new LinearityTestReadingModel(
                    PointId,
                    1,
                    readingSetup,
                    Tare,
                    _roundingService,
                    _dispatcher,
                    _timeProvider);

            // These subscriptions connect reading changes to recalculation and setup locking; a
            // reading created without them would never update deviation or result.
            Reading.ValueChanged += OnReadingValueChanged;
            Reading.Confirmed += OnReadingConfirmed;
        }
        /// <summary>
        /// Restores the reading from its DTO and wires the same handlers as the other overloads.
        /// </summary>
        private void PopulateReading(LinearityTestReadingDto readingDto) {
            if (readingDto == null) throw new ArgumentNullException(nameof(readingDto));

            if (Reading != null)
                throw new DomainValidationException($"Linearity point {PointId} already contains reading");

            Reading = new LinearityTestReadingModel(
                readingDto,
                _roundingService,
                _dispatcher,
                _timeProvider);

            Reading.ValueChanged += OnReadingValueChanged;
            Reading.Confirmed += OnReadingConfirmed;
        }

        /// <summary>
        /// Creates a fresh reading whose value comes from the load: the CMV when one exists,
        /// otherwise the nominal load. For example, a load of 100 with a CMV of 100.02 starts the
        /// reading at 100.02.
        /// </summary>
        private void PopulateReading() {
            if (Reading != null)
                throw new DomainValidationException($"Linearity point {PointId} already contains reading");

            Reading = new LinearityTestReadingModel(
                PointId,
                1,
                TestLoad?.Cmv ?? TestLoad?.TestLoadValue,
                Tare,
                _roundingService,
                _dispatcher,
                _timeProvider);

            Reading.ValueChanged += OnReadingValueChanged;
            Reading.Confirmed += OnReadingConfirmed;
        }

        /// <summary>
        /// Updates the load of a test point.
        /// </summary>
        /// <param name="testLoadValue">The new load value to update with.</param>
        /// <param name="usedWeightIds">Determines the weights that are used to create the load.</param>
        /// <param name="reason">The reason determining the change.</param>
        /// <exception cref="CanNotModifyLockedModelException">
        /// When called after <see cref="Lock"/> has called and modification is attempted.
        /// </exception>
        public void UpdateLoad(
                decimal testLoadValue,
                IReadOnlyCollection<WeightId> usedWeightIds,
                ValueChangeReason reason = ValueChangeReason.UpdatedBySetup) {
            // Both locks are checked: a locked point and a point whose setup is frozen reject load
            // changes, and the value must be above zero.
            ValidateLocked();
            ValidateSetupLocked();
            testLoadValue.RequireArgument(nameof(testLoadValue)).GreaterThan(0);

            // The value is rounded before the factory call, so the new load is built from the
            // rounded figure.
            var roundedValue = _roundingService.RoundValue(testLoadValue, NumericTypeKinds.LinearityTestLoad);

            // An empty weight list selects the factory overload without weight ids; a null list
            // makes Enumerable.Any throw ArgumentNullException.
            var loadResult = usedWeightIds.Any()
                             ? _loadFactory.CreateTestLoadFromWeightSets(
                                     roundedValue,
                                     usedWeightIds,
                                     Tare,
                                     true)
                                 .GetAwaiter()
                                 .GetResult()
                             : _loadFactory.CreateTestLoadFromWeightSets(
                                     roundedValue,
                                     Tare,
                                     true)
                                 .GetAwaiter()
                                 .GetResult();

            if (loadResult.Equals(TestLoad)) return;

            // The load is replaced before the event is sent, so the mapped DTO in the event shows
            // the new load.
            TestLoad = loadResult.Value;
            _dispatcher.Dispatch(new LinearityPointLoadChangedEvent {
                PointId = PointId,
                TestLoad = _mapper.Map<ITestLoad,
                    TestLoadDto>(TestLoad)
            });

            // The reading is reset to the new load's CMV, or to its nominal value when there is no
            // CMV, rounded with the 105 percent device maximum capacity kind and marked as a
            // system value.
            var cmv = (decimal)(TestLoad.Cmv ?? TestLoad.TestLoadValue);
            var recalculatedCmv =
                _roundingService.RoundValue(cmv, NumericTypeKinds.General105PercentDeviceMaximumCapacity);

            // Passing the caller's reason through matters: OnReadingValueChanged locks the setup
            // for any reason other than UpdatedBySetup, Rounding or TareChanged.
            Reading.UpdateValue(
                recalculatedCmv,
                null,
                Tare,
                ValueSource.System,
                changeReason: reason);
            // Recalculates deviation, tolerance and result against the new load, dispatching
            // events for any that change.
            CalculateValues();
        }

        /// <summary>
        /// Updates the tare of a test point.
        /// </summary>
        /// <param name="tareValue">The new tare value to update with.</param>
        /// <exception cref="CanNotModifyLockedModelException">
        /// When called after <see cref="Lock"/> has called and modification is attempted.
        /// </exception>
        public void UpdateTare(Numeric? tareValue) {
            // Same guards as UpdateLoad; a null tare clears the tare, while a given one must be
            // above zero.
            ValidateLocked();
            ValidateSetupLocked();
            if (tareValue != null)
                tareValue.Value.OriginalValue
                    .RequireArgument(nameof(tareValue))
                    .GreaterThan(0);

            // The comparison below uses the rounded tare, so a new value that rounds to the
            // current tare changes nothing and sends no event.
            var roundedValue = tareValue == null
                               ? (RangedNumeric?)null
                               : _roundingService.RoundValue(tareValue.Value.OriginalValue, NumericTypeKinds.GeneralTare);

            if (roundedValue == Tare) return;

            // The tare is stored before the nested UpdateLoad call, because UpdateLoad hands the
            // current Tare to the load factory.
            Tare = roundedValue;
            _dispatcher.Dispatch(new LinearityPointTareChangedEvent {
                PointId = PointId,
                TareValue = Tare
            });
            // The reading is told about the new tare before the CMV is recomputed.
            Reading.TareUpdated(Tare);

            // The CMV is recomputed from the existing CMV, or from the nominal load, with the new
            // tare; the load is rebuilt only when this differs from the current CMV.
            var newCmv = _roundingService.RoundValue<decimal?>(
                TestLoad.Cmv ?? TestLoad.TestLoadValue.OriginalValue,
                Tare,
                NumericTypeKinds.GeneralCmv);

            // This nested UpdateLoad is marked as a tare change so that the reading change it
            // causes neither confirms the reading nor locks the setup.
            if (newCmv != TestLoad.Cmv)
                UpdateLoad(TestLoad.TestLoadValue.OriginalValue, TestLoad.UsedWeightIds, ValueChangeReason.TareChanged);

            // Runs even when the load was not rebuilt, since the tare also feeds the rounding
            // context in CalculateValues.
            CalculateValues();
        }

        /// <summary>
        /// Returns the reading to its original value for a test cancellation and clears its
        /// confirmation; the point must still be editable and the reason must be a cancellation
        /// reason.
        /// </summary>
        internal void ResetReading(ValueSource source, ValueChangeReason reason) {
            ValidateLocked();
            ValidateReadingsResetReason(reason);
            Reading.UpdateValue(
                (decimal)Reading.OriginalValue,
                null,
                Tare,
                source: source,
                changeReason: reason);
            // The confirmation is cleared after the value is restored.
            Reading.ResetConfirm();
        }

        /// <summary>
        /// Runs for every reading value change, and accepts only a LinearityTestReadingModel
        /// sender.
        /// </summary>
        private void OnReadingValueChanged(object sender, ValueChangedEventArgs<(RangedNumeric, ValueSource, ValueChangeReason)> args) {
            if(!(sender is LinearityTestReadingModel)) throw new InvalidOperationException();

            // A change to a reading on a locked point throws here, after the reading itself has
            // already changed.
            ValidateLocked();
            CalculateValues();

            // Manual or other user-driven reading changes freeze the setup, so load and tare can
            // no longer be edited once a real reading exists; a tare change moves the reading
            // without freezing it.
            if (!args.Value.Item3.In(ValueChangeReason.UpdatedBySetup,
                ValueChangeReason.Rounding, ValueChangeReason.TareChanged)) {
                LockSetup();
            }
        }
        /// <summary>
        /// Confirming the reading freezes the setup, so load and tare can no longer be changed once
        /// a reading is confirmed.
        /// </summary>
        private void OnReadingConfirmed(object sender, EventArgs args) {
            if (!(sender is LinearityTestReadingModel)) throw new InvalidOperationException();

            LockSetup();
        }

        /// <summary>
        /// Locks the test point so that it can no longer be edited.
        /// </summary>
        public void Lock() {
            // CanEdit is cleared before the reading is locked and validated, so the point stays
            // non-editable even when validation throws.
            CanEdit = false;
            Reading.Lock();
            _modelValidator.Validate(this).GetAwaiter().GetResult();// throws in case not valid
        }
        /// <summary>
        /// Locks the test point setup so that it can no longer be edited.
        /// </summary>
        public void LockSetup() {
            // There is no guard against repeats, so each call dispatches another setup-locked
            // event.
            CanEditSetup = false;
            _dispatcher.Dispatch(new LinearityPointTestSetupLockedEvent(PointId));
        }
        /// <summary>
        /// Calculates the deviation, tolerance and result for a given test point.
        /// </summary>
        private void CalculateValues(bool dispatch = true) {
            // The rounding context uses the CMV, or the nominal load when no CMV exists, together
            // with the current tare.
            var setup = new LinearityTestSetupPointInfo {
                Load = TestLoad.Cmv.HasValue ? RangedNumeric.Create(TestLoad.Cmv.Value) : TestLoad.TestLoadValue,
                Tare = Tare
            };

            // Deviation is computed from the reading's value against the load and rounded in that
            // context; the event is sent only when the rounded value differs and dispatch is true.
            var deviation = _roundingService.RoundValue(
                _calculationService.CalculateDeviation(Numeric.Create(Reading.Value), TestLoad),
                setup,
                NumericTypeKinds.LinearityDeviationAndTolerance);
            if (deviation != Deviation) {
                Deviation = Numeric.Create(deviation);
                if (dispatch)
                    _dispatcher.Dispatch(new LinearityPointDeviationChangedEvent {
                        PointId = PointId,
                        Deviation = Deviation
                    });
            }

            // Tolerance depends only on the load, so a reading change alone leaves it unchanged.
            var tolerance = _roundingService.RoundValue(
                _calculationService.CalculateTolerance(TestLoad),
                setup,
                NumericTypeKinds.LinearityDeviationAndTolerance);
            if (tolerance != Tolerance) {
                Tolerance = Numeric.Create(tolerance);
                if (dispatch)
                    _dispatcher.Dispatch(new LinearityPointToleranceChangedEvent {
                        PointId = PointId,
                        Tolerance = Tolerance
                    });
            }

            // The result is computed from the stored Deviation and Tolerance, so both must be
            // updated first; reordering these steps would judge the point against stale values.
            var result = _calculationService.CalculateResult(Deviation, Tolerance);
            if (result != Result) {
                Result = result;
                if (dispatch)
                    _dispatcher.Dispatch(new LinearityPointResultChangedEvent {
                        PointId = PointId,
                        Result = Result
                    });
                // ResultChanged is raised on every change, even when dispatch is false, unlike the
                // dispatcher events above.
                ResultChanged?.Invoke(this, Result.CreateChangedEventArgs());
            }
        }

        /// <summary>
        /// Raised when the result of the test point is changed.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<TestResult>> ResultChanged;

        /// <summary>
        /// Guards every change to the point; it fails once Lock has run.
        /// </summary>
        private void ValidateLocked() {
            if (!CanEdit)
                throw new DomainValidationException(
                    $"Cannot modify linearity test point {PointId} after it has been locked");
        }
        /// <summary>
        /// Guards load and tare changes; it fails once LockSetup has run, through a confirmed
        /// reading or a user-driven reading change.
        /// </summary>
        private void ValidateSetupLocked() {
            if (!CanEditSetup)
                throw new DomainValidationException(
                    $"Cannot modify linearity test point {PointId} setup after it has been locked");
        }
        /// <summary>
        /// Only test cancellation reasons may reset a reading; any other reason is rejected before
        /// the reading changes.
        /// </summary>
        private void ValidateReadingsResetReason(ValueChangeReason reason) {
            if (!reason.IsTestCancellationReason())
                throw new DomainValidationException(
                    $"Cannot reset the reading of linearity test point {PointId} with the change reason {reason}");
        }
    }
}
