/*
 * Models the single test point of an eccentricity test. It holds the test load, the tare flag, the
 * platform shape, the load receptor position, the tolerance and the pass/fail result, and it owns
 * an EccentricityTestReadingsModel that holds the readings. Three internal constructors build the
 * point: from a stored DTO (then locked at once), for a new manual test with a default load, or
 * from setup info (imported points are locked at once). Public Update/Set methods check the edit
 * locks, change one value, dispatch a change event, pass the change on to the reading collection
 * and recompute the tolerance and result through the calculation and rounding services. Lock
 * freezes the whole point and runs the model validator. LockSetup freezes only the load, tare,
 * shape and receptor; it runs when a reading is entered or confirmed. UnlockSetup reverses it once
 * an evaluating service allows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using AutoMapper;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Services.Eccentricity;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;


namespace PRIRONOR.Certificates.EP.Domain.Eccentricity
{
    public partial class EccentricityTestPointModel
        : IEditable, ILockable, IEditableSetup<EccentricityTestPointModel>, ILockableSetup, IUnlockableSetup<EccentricityTestPointModel>
    {
        /// <summary>
        /// Every constructor takes these services and rejects a null for each with
        /// ArgumentNullException. The default-load provider is the only service that is not kept as
        /// a field.
        /// </summary>
        private readonly IAnyEventDispatcher _dispatcher;
        private readonly ITypeMapper _mapper;
        private readonly IModelValidator _modelValidator;
        private readonly IEccentricityReadingsProvider _readingsProvider;
        private readonly IMachineTimeProvider _timeProvider;
        private readonly IEccentricityCalculationService _calculationService;
        private readonly IRoundingService _roundingService;
        private readonly ITestLoadFactory _loadFactory;

        public TestPointId PointId { get; }

        /// <summary>
        /// The setter calls ThrowIfLockedAsModification on the current wrapper before replacing it,
        /// and every value it stores is wrapped unlocked. Locking happens only in
        /// LockSetupLockables, which swaps in locked wrappers holding the same values.
        /// </summary>
        private Lockable<ITestLoad> _testLoad;
        public ITestLoad TestLoad
        {
            get => _testLoad.Value;
            private set
            {
                _testLoad.ThrowIfLockedAsModification(nameof(TestLoad));
                _testLoad = new Lockable<ITestLoad>(value, false);
            }
        }

        /// <summary>
        /// These initial values (tare on, round platform) are what the manual constructor keeps,
        /// since it never sets UseTare or Shape.
        /// </summary>
        private Lockable<bool> _useTare = new Lockable<bool>(true, false);
        public bool UseTare
        {
            get => _useTare.Value;
            private set
            {
                _useTare.ThrowIfLockedAsModification(nameof(UseTare));
                _useTare = new Lockable<bool>(value, false);
            }
        }

        private Lockable<PlatformShape> _shape = new Lockable<PlatformShape>(PlatformShape.Round, false);
        public PlatformShape Shape
        {
            get => _shape.Value;
            private set
            {
                _shape.ThrowIfLockedAsModification(nameof(Shape));
                _shape = new Lockable<PlatformShape>(value, false);
            }
        }

        /// <summary>
        /// Receptor is not wrapped in a Lockable. Its setup lock is enforced only by the
        /// ValidateSetupLocked calls in UpdateReceptor and ResetReceptor.
        /// </summary>
        public Position Receptor { get; private set; }

        public Numeric Tolerance { get; private set; }

        public TestResult Result { get; private set; }

        public EccentricityTestReadingsModel ReadingCollection { get; private set; }

        public TestSource Source { get; }

        /// <summary>
        /// Only Lock sets this to false, and nothing in this class sets it back, so a locked point
        /// rejects every update for good. UnlockSetup restores CanEditSetup only.
        /// </summary>
        public bool CanEdit { get; private set; } = true;

        public bool CanEditSetup { get; private set; } = true;

        /// <summary>
        /// Rebuilds a stored point from its DTO. Load, tare, shape, receptor, tolerance and result
        /// are copied rather than recalculated, and the point ends locked.
        /// </summary>
        internal EccentricityTestPointModel(
            EccentricityTestDto testDto,
            IAnyEventDispatcher dispatcher,
            ITypeMapper mapper,
            IModelValidator modelValidator,
            IEccentricityReadingsProvider readingsProvider,
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            IMachineTimeProvider timeProvider)
        {
            if (testDto == null)
            {
                throw new ArgumentNullException(nameof(testDto));
            }

            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _readingsProvider = readingsProvider ?? throw new ArgumentNullException(nameof(readingsProvider));

            Source = testDto.Point.Source;
            PointId = TestPointId.Create(testDto.Point.PointId.TestId, 1).Value; // only one point is currently supported

            // The factory call is awaited synchronously and its Value is read directly.
            // allowUnfilledLoad lets a load that the listed weights do not fully make up still be
            // built.
            TestLoad = _loadFactory.CreateTestLoadFromWeightSets(testDto.Point.TestLoad.TestLoad, testDto.Point.TestLoad.UsedWeights, allowUnfilledLoad: true).GetAwaiter().GetResult().Value;
            UseTare = testDto.Point.UseTare;

            Shape = testDto.Shape;
            Receptor = testDto.Receptor;

            Tolerance = testDto.Point.Tolerance;

            // Load and tare are already set here, but this overload builds the readings from the
            // DTO alone. It does not subscribe to the collection's events.
            PopulateReadings(testDto.Point);

            // The stored result is kept as is, because a locked point never recomputes it.
            Result = testDto.Point.Result;

            // Locking last means the model validator sees a fully populated point.
            Lock();
        }

        /// <summary>
        /// Starts a new manual test point. Source must be Manual, and the load comes from the
        /// default-load provider.
        /// </summary>
        internal EccentricityTestPointModel(
            TestId testId, 
            TestSource source,
            IAnyEventDispatcher dispatcher, 
            ITypeMapper mapper,
            IModelValidator modelValidator, 
            IEccentricityDefaultTestLoadProvider defaultTestLoadProvider, 
            IEccentricityReadingsProvider readingsProvider,
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            IMachineTimeProvider timeProvider)
        {
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _readingsProvider = readingsProvider ?? throw new ArgumentNullException(nameof(readingsProvider));

            Source = source.RequireArgument("source")
                .In(TestSource.Manual);
            PointId = TestPointId.Create(testId, 1).Value; // only one point is currently supported

            // Shape stays Round and UseTare stays true from the field initializers, so the
            // readings below are created for those defaults. Receptor is left at its default.
            TestLoad = defaultTestLoadProvider.CreateDefaultLoad().GetAwaiter().GetResult();

            PopulateReadings();

            // Events are suppressed because the values are first computed during construction, not
            // changed.
            CalculateValues(true);
        }

        /// <summary>
        /// Builds a point from setup info. An imported point gets its readings from the setup and
        /// is locked, while any other non-manual source gets an editable point with fresh readings.
        /// </summary>
        internal EccentricityTestPointModel(
            TestId testId,
            IEccentricityTestSetupInfo setupInfo, 
            IAnyEventDispatcher dispatcher,
            ITypeMapper mapper, 
            IModelValidator modelValidator, 
            IEccentricityReadingsProvider readingsProvider,
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            IMachineTimeProvider timeProvider)
        {
            if (setupInfo == null)
            {
                throw new ArgumentNullException(nameof(setupInfo));
            }

            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _readingsProvider = readingsProvider ?? throw new ArgumentNullException(nameof(readingsProvider));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            PointId = TestPointId.Create(testId, 1).Value; // only one point is currently supported
            
            // Shape and tare must be assigned before either PopulateReadings call, because the
            // reading collection is created from them and from TestLoad.
            Shape = setupInfo.Shape;
            Receptor = setupInfo.LoadReceptor;
            UseTare = setupInfo.Point.UseTare;
            if (setupInfo.Point is IEccentricityImportedTestSetupPointInfo importedTest)
            {
                Source = setupInfo.Source.RequireArgument("Source")
                    .In(TestSource.Import);
                // Unlike the other factory calls, this one omits allowUnfilledLoad, so the
                // factory's default applies to imported loads.
                TestLoad = _loadFactory.CreateTestLoadFromWeightSets(
                    _roundingService.RoundValue(importedTest.TestLoad.TestLoadValue.OriginalValue, "ECCENTRICITY-TestLoad"),
                    importedTest.TestLoad.UsedWeightIds).GetAwaiter().GetResult().Value;

                // OfType drops any reading info that is not an IEccentricityTestSetupReadingInfo.
                PopulateReadings(importedTest.Readings.OfType<IEccentricityTestSetupReadingInfo>());
                // Tolerance is computed before Lock so the model validator sees it. The result is
                // computed only afterwards, by CalculateValues, which still works after locking
                // because it assigns through the private setters.
                CalculateTolerance(true);
                Lock();
            }
            else
            {
                // This branch accepts any source except Manual and Import.
                Source = setupInfo.Source.RequireArgument("Source")
                    .NotIn(TestSource.Manual, TestSource.Import);

                // Only an as-found point carries the weight ids to build the load from; any other
                // setup point gets a load from its rounded value alone.
                TestLoad = setupInfo.Point is IEccentricityTestSetupPointAsFoundInfo asFoundPoint
                    ? _loadFactory.CreateTestLoadFromWeightSets(
                                    _roundingService.RoundValue(setupInfo.Point.Load.OriginalValue, "ECCENTRICITY-TestLoad"),
                                    asFoundPoint.UsedWeightIds, allowUnfilledLoad: true).GetAwaiter().GetResult().Value
                    : _loadFactory.CreateTestLoadFromWeightSets(
                                    _roundingService.RoundValue(setupInfo.Point.Load.OriginalValue, "ECCENTRICITY-TestLoad"),
                                    allowUnfilledLoad: true).GetAwaiter().GetResult().Value;

                PopulateReadings();
            }

            CalculateValues(true);
        }

        /// <summary>
        /// Each PopulateReadings overload throws if ReadingCollection already exists, so readings
        /// are built exactly once per instance.
        /// </summary>
        private void PopulateReadings(EccentricityTestPointDto pointDto)
        {
            if (pointDto == null)
            {
                throw new ArgumentNullException(nameof(pointDto));
            }

            if (ReadingCollection != null)
            {
                throw new DomainValidationException("Eccentricity reading collection already initialized");
            }

            ReadingCollection = new EccentricityTestReadingsModel(
                pointDto, _calculationService, _roundingService, _dispatcher, _mapper, _timeProvider);
        }

        private void PopulateReadings(IEnumerable<IEccentricityTestSetupReadingInfo> readings)
        {
            if (ReadingCollection != null)
            {
                throw new DomainValidationException("Eccentricity reading collection already initialized");
            }

            ReadingCollection = new EccentricityTestReadingsModel(
                PointId, TestLoad, UseTare, _readingsProvider, readings,
                _calculationService, _roundingService, _dispatcher, _mapper, _timeProvider);
        }

        /// <summary>
        /// This overload is the only one that subscribes to ValueChanged and Confirmed. So only
        /// points built for editing react to reading edits by recomputing and locking their setup.
        /// </summary>
        private void PopulateReadings()
        {
            if (ReadingCollection != null)
            {
                throw new DomainValidationException("Eccentricity reading collection already initialized");
            }

            ReadingCollection = new EccentricityTestReadingsModel(
                PointId, TestLoad, UseTare, Shape, _readingsProvider, 
                _calculationService, _roundingService, _dispatcher, _mapper, _timeProvider);

            ReadingCollection.ValueChanged += OnReadingValueChanged;
            ReadingCollection.Confirmed += OnReadingConfirmed;
        }

        /// <summary>
        /// Checks CanEdit and the shape's Lockable rather than CanEditSetup. After LockSetup these
        /// amount to the same thing, because the wrapper is then locked.
        /// </summary>
        public void UpdateShape(PlatformShape shape)
        {
            ValidateLocked();
            _shape.ThrowIfLockedAsModification(nameof(Shape));

            shape.RequireArgument("shape").NotIn(PlatformShape.None);

            // Setting the same shape is a no-op: nothing is dispatched and the readings are
            // untouched.
            if (Shape == shape)
            {
                return;
            }

            Shape = shape;

            _dispatcher.Dispatch(new EccentricityPointPlatformShapeChangedEvent { PointId = PointId, Shape = Shape });

            // The event goes out before the readings are reshaped, so listeners see the shape
            // change first.
            ReadingCollection.UpdateShape(Shape);
            // Back is not allowed on a triangular platform, so switching to Triangular while the
            // receptor is Back clears it to None, with its own event.
            if (Receptor == Position.Back && Shape == PlatformShape.Triangular)
            {
                ResetReceptor();
            }
        }

        /// <summary>
        /// Returns quietly when the receptor is already None, so no redundant event is raised.
        /// </summary>
        private void ResetReceptor()
        {
            ValidateLocked();
            ValidateSetupLocked();
            if (Receptor == Position.None)
            {
                return;
            }

            Receptor = Position.None;

            _dispatcher.Dispatch(new EccentricityPointReceptorChangedEvent
            {
                PointId = PointId,
                Receptor = Receptor
            });
        }

        /// <summary>
        /// Rejects None, and rejects Back when the shape is Triangular. This is the same pairing
        /// that UpdateShape clears.
        /// </summary>
        public void UpdateReceptor(Position receptor)
        {
            ValidateLocked();
            ValidateSetupLocked();

            receptor.RequireArgument("receptor")
                .NotIn(Position.None)
                .Must(x => x != Position.Back || Shape != PlatformShape.Triangular, 
                    "Position Back is not valid for shape other than triangular");

            if (Receptor == receptor)
            {
                return;
            }

            Receptor = receptor;

            _dispatcher.Dispatch(new EccentricityPointReceptorChangedEvent
            {
                PointId = PointId, 
                Receptor = Receptor
            });
        }

        /// <summary>
        /// Requires a value above zero. The value is rounded under the "ECCENTRICITY-TestLoad" key
        /// before the load is built, so two inputs that round alike give equal loads.
        /// </summary>
        public void UpdateLoad(decimal testLoadValue, IReadOnlyCollection<WeightId> usedWeightIds, ValueChangeReason reason = ValueChangeReason.RecordedDataChanged)
        {
            ValidateLocked();
            _testLoad.ThrowIfLockedAsModification(nameof(TestLoad));

            testLoadValue.RequireArgument("testLoadValue")
                .GreaterThan(0);

            var testLoad = _roundingService.RoundValue(testLoadValue, "ECCENTRICITY-TestLoad");
            // With no weight ids, the load is built from the value alone. A null collection makes
            // Any throw ArgumentNullException.
            var newTestLoad = (usedWeightIds.Any()
                ? _loadFactory.CreateTestLoadFromWeightSets(testLoad, usedWeightIds, allowUnfilledLoad: true).GetAwaiter().GetResult()
                : _loadFactory.CreateTestLoadFromWeightSets(testLoad, allowUnfilledLoad: true).GetAwaiter().GetResult())
                .Value;

            // A load equal to the current one returns before any event, reading update or
            // recalculation.
            if (newTestLoad.Equals(TestLoad))
            {
                return;
            }

            TestLoad = newTestLoad;

            var testLoadDto = _mapper.Map<ITestLoad, TestLoadDto>(TestLoad);
            _dispatcher.Dispatch(new EccentricityPointLoadChangedEvent { PointId = PointId, TestLoad = testLoadDto });

            // The readings are updated to the new load before the recalculation, so MaxDeviation,
            // which the tolerance rounding and the result both use, reflects the new load.
            ReadingCollection.UpdateLoad(TestLoad, reason);

            CalculateValues();
        }

        /// <summary>
        /// No-op when the flag is unchanged. Otherwise the flag is dispatched, passed on to the
        /// readings, and the result is recomputed with events.
        /// </summary>
        public void SetTare(bool useTare)
        {
            ValidateLocked();
            _useTare.ThrowIfLockedAsModification(nameof(UseTare));

            if (useTare == UseTare)
            {
                return;
            }

            UseTare = useTare;

            _dispatcher.Dispatch(new EccentricityPointTareChangedEvent { PointId = PointId, UseTare = UseTare });

            ReadingCollection.UpdateTare(UseTare);

            // Only the result is recomputed here; the tolerance is left as it was.
            CalculateResult();
        }

        /// <summary>
        /// Allowed only for test-cancellation reasons and only while CanEdit. It does not check the
        /// setup lock, so it also works after LockSetup.
        /// </summary>
        internal void ResetReadings(ValueSource source, ValueChangeReason reason)
        {
            ValidateLocked();
            ValidateReadingsResetReason(reason);

            // ToList takes a fixed copy, so resetting each reading's value and confirmation does
            // not alter the sequence being looped over.
            foreach (var reading in ReadingCollection.Values.ToList())
            {
                ReadingCollection.ResetValue(reading.ReadingId, source, reason);
                ReadingCollection.ResetConfirm(reading.ReadingId);
            }
        }

        /// <summary>
        /// Fires for each reading value change on collections built by the parameterless
        /// PopulateReadings. Any sender other than EccentricityTestReadingValue throws
        /// InvalidOperationException.
        /// </summary>
        private void OnReadingValueChanged(object sender,
            ValueChangedEventArgs<(RangedNumeric? Value, ValueSource ValueSource, ValueChangeReason ChangeReason, ChangeType ChangeType)> args)
        {
            if (!(sender is EccentricityTestReadingValue))
            {
                throw new InvalidOperationException();
            }
            // The maximum deviation moves with every reading, so the tolerance and result follow it.
            CalculateValues();
            // A reading the technician enters freezes the setup; readings the setup itself changes
            // (load, tare or shape, given by the system whatever the change's reason) and copies of
            // the center value do not.
            if (!args.Value.ChangeReason.IsValueChangeIgnoreReason()
                && args.Value.ValueSource != ValueSource.System)
            {
                // LockSetup has no already-locked guard, so each qualifying reading change
                // dispatches another setup-locked event.
                LockSetup();
            }
        }

        /// <summary>
        /// Any confirmation, whatever its value source, locks the setup.
        /// </summary>
        private void OnReadingConfirmed(object sender, GenericEventArgs<TestReadingId> args)
        {
            if (!(sender is EccentricityTestReadingValue))
            {
                throw new InvalidOperationException();
            }
            LockSetup();
        }

        /// <summary>
        /// Order matters here: the flags and the readings are locked first, so the validator,
        /// awaited synchronously at the end, checks the final locked state.
        /// </summary>
        public void Lock()
        {
            CanEdit = false;
            LockSetup();
            ReadingCollection.Lock();
            _modelValidator.Validate(this).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Sets CanEditSetup to false, swaps in locked wrappers for load, tare and shape, and
        /// dispatches the locked event on every call.
        /// </summary>
        public void LockSetup()
        {
            CanEditSetup = false;
            LockSetupLockables();

            _dispatcher.Dispatch(new EccentricityPointTestSetupLockedEvent(PointId));
        }

        /// <summary>
        /// Returns at once when the setup is already editable, in which case a null service is
        /// accepted. Otherwise the service must allow the unlock, or ThrowWhenFailed throws before
        /// any state changes.
        /// </summary>
        public void UnlockSetup(IUnlockSetupEvaluatingService<EccentricityTestPointModel> evaluatingService)
        {
            if (CanEditSetup)
            {
                return;
            }

            if (evaluatingService == null)
            {
                throw new ArgumentNullException(nameof(evaluatingService));
            }

            evaluatingService.EvaluateUnlockableSetup(this).ThrowWhenFailed();

            CanEditSetup = true;
            // The same values are rewrapped as unlocked. CanEdit is untouched, so a fully locked
            // point still rejects every update.
            _testLoad = new Lockable<ITestLoad>(TestLoad, false);
            _useTare = new Lockable<bool>(UseTare, false);
            _shape = new Lockable<PlatformShape>(Shape, false);

            _dispatcher.Dispatch(new EccentricityPointTestSetupUnlockedEvent(PointId));
        }

        /// <summary>
        /// Only load, tare and shape have wrappers; the receptor relies on CanEditSetup instead.
        /// </summary>
        private void LockSetupLockables()
        {
            _testLoad = new Lockable<ITestLoad>(TestLoad, true);
            _useTare = new Lockable<bool>(UseTare, true);
            _shape = new Lockable<PlatformShape>(Shape, true);
        }

        /// <summary>
        /// Tolerance must come first, because CalculateResult compares the maximum deviation
        /// against the freshly computed Tolerance.
        /// </summary>
        private void CalculateValues(bool suppressEvents = false)
        {
            CalculateTolerance(suppressEvents);
            CalculateResult(suppressEvents);
        }

        private void CalculateTolerance(bool suppressEvents = false)
        {
            var toleranceValue = _calculationService.CalculateTolerance(TestLoad);
            // Rounding takes ReadingCollection.MaxDeviation as an argument, so the reading
            // collection must exist before any tolerance calculation. Every constructor that calls
            // this builds the collection first.
            var roundedTolerance = _roundingService.RoundValue((decimal)toleranceValue, ReadingCollection.MaxDeviation, "ECCENTRICITY-Tolerance");
            var tolerance = Numeric.Create(roundedTolerance);

            // The event goes out only when the rounded tolerance actually differs and events are
            // not suppressed.
            if (tolerance != Tolerance)
            {
                Tolerance = tolerance;

                if (!suppressEvents)
                {
                    _dispatcher.Dispatch(new EccentricityPointToleranceChangedEvent() { PointId = PointId, Tolerance = Tolerance });
                }
            }
        }

        private void CalculateResult(bool suppressEvents = false)
        {
            // When no maximum deviation is available yet, for example before any reading is
            // entered, zero is passed in its place, so a result is still produced.
            var result = _calculationService.CalculateResult(ReadingCollection.MaxDeviation ?? Numeric.Create(0), Tolerance);

            if (result != Result)
            {
                Result = result;

                if (!suppressEvents)
                {
                    _dispatcher.Dispatch(new EccentricityPointResultChangedEvent() { PointId = PointId, Result = Result });
                }
            }
        }

        /// <summary>
        /// Thrown by every update once Lock has run.
        /// </summary>
        private void ValidateLocked()
        {
            if (!CanEdit)
            {
                throw new DomainValidationException($"Cannot modify eccentricity test point {PointId} after it has been locked");
            }
        }

        /// <summary>
        /// Thrown by receptor changes and receptor resets once the setup is locked.
        /// </summary>
        private void ValidateSetupLocked()
        {
            if (!CanEditSetup)
            {
                throw new DomainValidationException($"Cannot modify eccentricity test point {PointId} setup after it has been locked");
            }
        }

        /// <summary>
        /// Only reasons that IsTestCancellationReason accepts may reset readings; any other reason
        /// throws.
        /// </summary>
        private void ValidateReadingsResetReason(ValueChangeReason reason)
        {
            if (!reason.IsTestCancellationReason())
            {
                throw new DomainValidationException($"Cannot reset readings of eccentricity test point {PointId} with the change reason {reason}");
            }
        }
    }
}
