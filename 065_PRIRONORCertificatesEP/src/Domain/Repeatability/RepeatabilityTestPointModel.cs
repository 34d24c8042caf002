/*
 * Models one point of a repeatability test. It holds the tare, test load, smallest net weight,
 * tare vessel and ten readings. Whenever an input changes, it recomputes standard deviation, mean,
 * assessment, minimum weight, requirement and result through a calculation service, and dispatches
 * an event for each value that actually changed. Three internal constructors build a point from
 * stored data, from manual input, or from setup info. The point listens to every reading's
 * ValueChanged and Confirmed events, and a confirmation or a non-ignore value change locks the
 * setup, after which tare and load edits throw until UnlockSetup succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CSharpFunctionalExtensions;
using JetBrains.Annotations;
using MediatR;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Services.Editing.Unlocking.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Services.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.EP.Storage.Application.Repeatability;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Domain.Services.Editing.Unlocking;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.EP.Domain.Repeatability
{
    /// <summary>
    /// Two flags gate editing: CanEdit covers the whole point, and CanEditSetup covers tare, load
    /// and vessel, plus the smallest net weight unless the pharma settings make it editable or the
    /// point was imported.
    /// </summary>
    public class RepeatabilityTestPointModel : IEditable, ILockable, IEditableSetup<RepeatabilityTestPointModel>, ILockableSetup, IUnlockableSetup<RepeatabilityTestPointModel>
    {
        /// <summary>
        /// Each PopulateReadings overload builds exactly this many readings, numbered 1 to
        /// NumberOfReadings; stored or imported reading lists of another length are rejected.
        /// </summary>
        public const int NumberOfReadings = 10;

        /// <summary>
        /// Readings keyed by id. Each entry has this point's value-changed and confirmed handlers
        /// attached, and every PopulateReadings detaches them before clearing, so discarded
        /// readings stop triggering recalculation.
        /// </summary>
        private readonly Dictionary<TestReadingId, RepeatabilityTestReadingModel> _readings =
            new Dictionary<TestReadingId, RepeatabilityTestReadingModel>();

        /// <summary>
        /// Owning test, read here only when the setup locks, for its finished state and title.
        /// </summary>
        private readonly RepeatabilityTestModel _test;

        private readonly IRepeatabilityCalculationService _calculationService;
        private readonly IAnyEventDispatcher _dispatcher;
        private readonly ITypeMapper _mapper;
        private readonly IRoundingService _roundingService;
        private readonly ITestLoadFactory _loadFactory;
        private readonly IMachineTimeProvider _timeProvider;
        private readonly IModelValidator _modelValidator;
        private readonly ITechnicianInfo _technicianInfo;

        /// <summary>
        /// Tare inside a Lockable wrapper. Locking and unlocking replace the wrapper rather than
        /// change it, and the private setter checks the current wrapper before replacing it.
        /// </summary>
        private Lockable<RangedNumeric?> _tare;

        /// <summary>
        /// The test load is wrapped the same way as the tare and is locked and unlocked together
        /// with it.
        /// </summary>
        private Lockable<ITestLoad?> _testLoad;

        public TestPointId PointId { get; private set; }

        public RangedNumeric? Tare
        {
            get => _tare.Value;
            private set
            {
                // A locked wrapper makes the assignment throw. A successful assignment always
                // installs an unlocked wrapper, so a later lock has to be reapplied through
                // LockSetupLockables.
                _tare.ThrowIfLockedAsModification();
                _tare = new Lockable<RangedNumeric?>(value);
            }
        }

        public ITestLoad? TestLoad
        {
            get => _testLoad.Value;
            private set
            {
                _testLoad.ThrowIfLockedAsModification();
                _testLoad = new Lockable<ITestLoad?>(value);
            }
        }

        public TareVesselModel? TareVessel { get; private set; }

        public RangedNumeric? SmallestNetWeight { get; private set; }

        public Numeric MinimumWeight { get; private set; }

        public Numeric Mean { get; private set; }

        public Numeric StandardDeviation { get; private set; }

        public bool IsRule41dApplied { get; private set; }

        public Numeric? Assessment { get; private set; }

        public Numeric Requirement { get; private set; }

        public TestResult Result { get; private set; }

        public TestSource Source { get; private set; }

        public IReadOnlyDictionary<TestReadingId, RepeatabilityTestReadingModel> Readings => _readings;

        /// <summary>
        /// Starts true and is cleared only by Lock; nothing in this class sets it back.
        /// </summary>
        public bool CanEdit { get; private set; } = true;

        /// <summary>
        /// Cleared by LockSetup and restored only by UnlockSetup.
        /// </summary>
        public bool CanEditSetup { get; private set; } = true;

        /// <summary>
        /// Raised by SetSmallestNetWeight after the new value is stored and all derived values are
        /// recalculated, so handlers see the updated assessment and result.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<RangedNumeric?>>? SmallestNetWeightChanged;

        /// <summary>
        /// Rebuilds a saved point. Its calculated values are taken as stored instead of being
        /// recomputed, and the point ends with readings and setup locked.
        /// </summary>
        internal RepeatabilityTestPointModel(
            RepeatabilityTestPointDto pointDto,
            [NotNull] RepeatabilityTestModel test,
            [NotNull] IAnyEventDispatcher dispatcher,
            [NotNull] ITypeMapper mapper,
            [NotNull] IRepeatabilityCalculationService calculationService,
            [NotNull] IRoundingService roundingService,
            [NotNull] ITestLoadFactory loadFactory,
            [NotNull] IMachineTimeProvider timeProvider,
            IModelValidator modelValidator,
            ITechnicianInfo technicianInfo)
        {
            _test = test ?? throw new ArgumentNullException(nameof(test));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));

            if (pointDto is null)
            {
                throw new ArgumentNullException(nameof(pointDto));
            }

            Tare = pointDto.Tare;
            // A stored point must carry a smallest net weight above zero, otherwise construction
            // fails here before any other field is set.
            ValidationExtensions.RequireArgument(pointDto.SmallestNetWeight.Value.OriginalValue, nameof(pointDto.SmallestNetWeight)).Must(x => x > 0, "Smallest net weight must be higher than zero");
            SmallestNetWeight = pointDto.SmallestNetWeight;
            Source = pointDto.Source;

            PointId = pointDto.PointId;
            if (pointDto.TareVessel != null)
            {
                TareVessel = new TareVesselModel(pointDto.TareVessel.Id, pointDto.TareVessel.Desc);
            }

            // The stored load is used without rounding; it may be stored before its weights
            // cover it (a set-up or manual load), so an unfilled load is accepted as it was kept.
            TestLoad = _loadFactory.CreateTestLoadFromWeightSets(
                pointDto.TestLoad.TestLoad,
                pointDto.TestLoad.UsedWeights,
                Tare,
                true
                ).GetAwaiter().GetResult().Value;

            // The dto overload checks the array length and that each reading's number matches its
            // position.
            PopulateReadings(pointDto.Readings);

            // Saved results are copied verbatim; CalculateValues is not called here, so the point
            // shows exactly what was persisted.
            MinimumWeight = pointDto.MinimumWeight;

            IsRule41dApplied = pointDto.IsRule41dApplied;

            Requirement = pointDto.Requirement;
            Assessment = pointDto.Assessment;
            Mean = pointDto.Mean;
            StandardDeviation = pointDto.StdDev;

            Result = pointDto.Result;

            // Readings are locked first, then the setup. CanEdit is still true at this point, so
            // LockSetup runs fully and dispatches its setup-locked event.
            LockReadings();
            LockSetup();
        }

        /// <summary>
        /// Creates a manual point. Tare, smallest net weight and load are rounded, the source must
        /// be Manual, the point number is 1, and the readings are pre-filled from the load before
        /// the first calculation.
        /// </summary>
        internal RepeatabilityTestPointModel(
            TestId testId,
            TestSource source,
            [CanBeNull] ITestLoad? testLoad,
            Numeric? tare,
            Numeric? smallestNetWeight,
            RepeatabilityTestModel test,
            IAnyEventDispatcher dispatcher,
            ITypeMapper mapper,
            IRepeatabilityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            IMachineTimeProvider timeProvider,
            IModelValidator modelValidator,
            ITechnicianInfo technicianInfo)
        {
            _test = test ?? throw new ArgumentNullException(nameof(test));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));

            if (tare.HasValue)
            {
                // Rounded with the tare rule; a missing tare leaves Tare unset.
                Tare = _roundingService.RoundValue(tare.Value.OriginalValue, "GENERAL-Tare");
            }

            if (smallestNetWeight.HasValue)
            {
                ValidationExtensions.RequireArgument(smallestNetWeight, nameof(smallestNetWeight)).Must(x => x > 0, "Smallest net weight must be higher than zero");
                // Smallest net weight is rounded in the context of the tare. Without a tare, the
                // default RangedNumeric's value is passed as that context.
                SmallestNetWeight = _roundingService.RoundValue(smallestNetWeight.Value.OriginalValue, Tare.GetValueOrDefault().OriginalValue, "GENERAL-SmallestNetWeight");
            }

            // Any source other than Manual is rejected by this constructor.
            Source = ValidationExtensions.RequireArgument(source, nameof(source)).In(TestSource.Manual);

            // Points created here always get point number 1 within the given test.
            PointId = TestPointId.Create(testId, 1).Value;

            // Tare must already be set because the factory takes it. The load value is rounded
            // before the weight sets are matched, and a null load leaves TestLoad null.
            TestLoad = testLoad == null
                           ? null
                           : _loadFactory
                             .CreateTestLoadFromWeightSets(
                                 _roundingService.RoundValue(testLoad.TestLoadValue.OriginalValue, "GENERAL-TestLoad"),
                                 testLoad.UsedWeightIds,
                                 Tare,
                                 true
                                 ).GetAwaiter().GetResult().Value;

            // Needs Tare and TestLoad assigned first, because the parameterless overload pre-fills
            // readings from them.
            PopulateReadings();

            // Computes derived values from the pre-filled readings; each value that differs from
            // its default dispatches a change event.
            CalculateValues();
        }

        /// <summary>
        /// Creates a point from setup info. Imported info yields locked setup and readings with
        /// imported values; other info yields readings pre-filled from the load. Values are
        /// calculated in both cases.
        /// </summary>
        internal RepeatabilityTestPointModel(
            TestId testId,
            TestSource source,
            IRepeatabilityTestSetupPointInfo pointSetupInfo,
            RepeatabilityTestModel test,
            IAnyEventDispatcher domainEventDispatcher,
            ITypeMapper mapper,
            IRepeatabilityCalculationService calculationService,
            IRoundingService roundingService,
            ITestLoadFactory loadFactory,
            IMachineTimeProvider timeProvider,
            IModelValidator modelValidator,
            ITechnicianInfo technicianInfo)
        {
            // Checked before the dependencies, so a null setup info throws ArgumentNullException
            // even if other arguments are also null.
            if (pointSetupInfo == null)
            {
                throw new ArgumentNullException(nameof(pointSetupInfo));
            }

            _test = test ?? throw new ArgumentNullException(nameof(test));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _loadFactory = loadFactory ?? throw new ArgumentNullException(nameof(loadFactory));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));

            _dispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));

            PointId = TestPointId.Create(testId, 1).Value;

            if (pointSetupInfo.Tare != null)
            {
                Tare = _roundingService.RoundValue(pointSetupInfo.Tare.Value.OriginalValue, "GENERAL-Tare");
            }

            // A null smallest net weight stays null; otherwise it is rounded with the tare as
            // context, like in the manual constructor.
            SmallestNetWeight = pointSetupInfo.SmallestNetWeight == null ? null : _roundingService.RoundValue(pointSetupInfo.SmallestNetWeight.Value.OriginalValue, Tare.GetValueOrDefault().OriginalValue, "GENERAL-SmallestNetWeight");
            TareVessel = pointSetupInfo.TareVessel == null
                             ? null
                             : new TareVesselModel(pointSetupInfo.TareVessel.Id, pointSetupInfo.TareVessel.Description);

            // Imported setup: the source must be Import, the load is built with the factory's last
            // flag false (all other calls here pass true), and readings take the imported values.
            if (pointSetupInfo is IRepeatabilityImportedTestSetupPointInfo importedPointSetupInfo)
            {
                Source = ValidationExtensions.RequireArgument(source, nameof(source))
                         .In(TestSource.Import);

                TestLoad = _loadFactory
                           .CreateTestLoadFromWeightSets(
                               _roundingService.RoundValue(importedPointSetupInfo.TestLoad.TestLoadValue.OriginalValue, "GENERAL-TestLoad"),
                               importedPointSetupInfo.TestLoad.UsedWeightIds,
                               Tare,
                               false
                               ).GetAwaiter().GetResult().Value;

                PopulateReadings(importedPointSetupInfo.Readings);

                // Locking here makes an imported point's setup and readings read-only right away,
                // yet CalculateValues below still runs on the imported readings.
                LockSetup();
                LockReadings();
            }
            else
            {
                // For setup info that is not imported, Import and Manual sources are both refused.
                Source = ValidationExtensions.RequireArgument(source, nameof(source))
                         .NotIn(TestSource.Import, TestSource.Manual);
                
                // Only as-found setup info carries used weight ids, so only this branch matches
                // the load to specific weights.
                if (pointSetupInfo is IRepeatabilityTestSetupPointAsFoundInfo asFoundInfo)
                {
                    TestLoad = _loadFactory
                               .CreateTestLoadFromWeightSets(
                                   _roundingService.RoundValue(pointSetupInfo.Load.OriginalValue, "GENERAL-TestLoad"),
                                   asFoundInfo.UsedWeightIds,
                                   Tare,
                                   true
                                   ).GetAwaiter().GetResult().Value;
                }
                else //if source == repeated then pointSetupInfo cannot have used weights information
                {
                    TestLoad = _loadFactory
                               .CreateTestLoadFromWeightSets(
                                   _roundingService.RoundValue(pointSetupInfo.Load.OriginalValue, "GENERAL-TestLoad"),
                                   Tare,
                                   true
                                   ).GetAwaiter().GetResult().Value;
                }

                // Readings are pre-filled from TestLoad, which both branches have set by now.
                PopulateReadings();
            }
            // Shared by both branches, so imported and pre-filled points alike start with
            // calculated values and their change events.
            CalculateValues();
        }

        /// <summary>
        /// Moves the point to another test id while keeping its point number, replaces its source,
        /// and re-keys every reading under the new point id. Reading handlers stay attached because
        /// the same reading objects are reused.
        /// </summary>
        internal void Separate(TestId id,
                               TestSource source)
        {
            // Only a point whose current test is at the As Left stage can be separated.
            if (PointId.TestId.Stage != CertificateStage.AsLeft)
            {
                throw new DomainValidationException("Separation can be made only on As Left test");
            }
            // Only points sourced from As Found or Import qualify; a Manual or repeated point
            // throws here.
            if (Source != TestSource.AsFound && Source != TestSource.Import)
            {
                throw new DomainValidationException("Separation can be made only on As Left test connected with As Found or when SNW changes during AL testing when data was imported from ACC.");
            }
            // The setup lock is enforced only when the smallest net weight is not editable by
            // settings and the point is not imported.
            if (!_technicianInfo.PharmaSettings.EditableSmallestNetWeight && Source != TestSource.Import)
            {
                ValidateSetupLocked();
            }

            PointId = TestPointId.Create(id, PointId.PointNo).Value;

            Source = source;

            // Readings are copied out first because Separate changes each ReadingId, which is the
            // dictionary key. Re-adding them after Clear stores them under their new ids without
            // changing the dictionary while it is being enumerated.
            var readings = new List<RepeatabilityTestReadingModel>();

            foreach (var reading in Readings.Values)
            {
                reading.Separate(PointId);
                readings.Add(reading);
            }

            _readings.Clear();

            foreach (var reading in readings)
            {
                _readings.Add(reading.ReadingId, reading);
            }
        }

        #region Initialization

        /// <summary>
        /// Builds readings from setup reading info. The collection must hold exactly
        /// NumberOfReadings items, and item i-1 becomes reading number i with the current tare.
        /// </summary>
        private void PopulateReadings(IReadOnlyCollection<ITestSetupReadingInfo> readingSetup)
        {
            if (readingSetup == null)
            {
                throw new ArgumentNullException(nameof(readingSetup));
            }
            if (readingSetup.Count != NumberOfReadings)
            {
                throw new DomainValidationException($"Incorrect number of readings, correct number is {NumberOfReadings}");
            }

            foreach (var reading in Readings.Values)
            {
                reading.ValueChanged -= OnReadingValueChanged;
                reading.Confirmed -= OnReadingConfirmed;
            }

            _readings.Clear();

            // ElementAt keeps the collection's order. For example, the third setup item becomes
            // reading number 3 under this point's id.
            for (int i = 1; i <= NumberOfReadings; i++)
            {
                var readingModel = new RepeatabilityTestReadingModel(
                    PointId,
                    i,
                    readingSetup.ElementAt(i - 1),
                    Tare,
                    _roundingService,
                    _dispatcher,
                    _timeProvider);

                readingModel.ValueChanged += OnReadingValueChanged;
                readingModel.Confirmed += OnReadingConfirmed;

                _readings.Add(readingModel.ReadingId, readingModel);
            }
        }
        
        /// <summary>
        /// Builds readings from stored dtos, requiring exactly NumberOfReadings entries in
        /// reading-number order.
        /// </summary>
        private void PopulateReadings(RepeatabilityTestReadingDto[] readings)
        {
            if (readings == null)
            {
                throw new ArgumentNullException(nameof(readings));
            }

            ValidationExtensions.RequireArgument(readings.Length).EqualTo(NumberOfReadings);

            foreach (var reading in Readings.Values)
            {
                reading.ValueChanged -= OnReadingValueChanged;
                reading.Confirmed -= OnReadingConfirmed;
            }

            _readings.Clear();

            for (int i = 1; i <= NumberOfReadings; i++)
            {
                var readingDto = readings[i - 1];
                // Position must match number. For example, an array starting with reading 2 fails
                // at i = 1.
                ValidationExtensions.RequireArgument(readingDto.ReadingId.ReadingNo).EqualTo(i);

                var readingModel = new RepeatabilityTestReadingModel(readingDto, _roundingService, _dispatcher, _timeProvider);

                readingModel.ValueChanged += OnReadingValueChanged;
                readingModel.Confirmed += OnReadingConfirmed;

                _readings.Add(readingModel.ReadingId, readingModel);
            }
        }

        /// <summary>
        /// Builds fresh readings pre-filled with the load's Cmv, or with its test load value when
        /// there is no Cmv, or with nothing when there is no load.
        /// </summary>
        private void PopulateReadings()
        {
            foreach (var reading in Readings.Values)
            {
                reading.ValueChanged -= OnReadingValueChanged;
                reading.Confirmed -= OnReadingConfirmed;
            }

            _readings.Clear();

            for (int i = 1; i <= NumberOfReadings; i++)
            {
                // The tare-aware reading constructor is used only for a positive tare; a null or
                // zero tare uses the plain one.
                var readingModel = Tare!=null && Tare.Value>0
                                       ? new RepeatabilityTestReadingModel(
                                               PointId,
                                               i,
                                               Tare,
                                               TestLoad?.Cmv ?? TestLoad?.TestLoadValue,
                                               _roundingService,
                                               _dispatcher,
                                               _timeProvider
                                           )
                                       : new RepeatabilityTestReadingModel(
                                               PointId,
                                               i,
                                               TestLoad?.Cmv ?? TestLoad?.TestLoadValue,
                                               _roundingService,
                                               _dispatcher,
                                               _timeProvider
                                           );

                readingModel.ValueChanged += OnReadingValueChanged;
                readingModel.Confirmed += OnReadingConfirmed;

                _readings.Add(readingModel.ReadingId, readingModel);
            }
        }

        #endregion Initialization

        /// <summary>
        /// Replaces the test load. It requires an editable point and an unlocked load, rounds the
        /// value, rebuilds the load from weights, publishes the change, pre-fills reading 1 and
        /// recalculates.
        /// </summary>
        public void UpdateLoad(
            decimal testLoadValue,
            IReadOnlyCollection<WeightId> usedWeightIds,
            ValueChangeReason reason = ValueChangeReason.UpdateLoadValue)
        {
            ValidateLocked();
            _testLoad.ThrowIfLockedAsModification();
            // Zero or negative load values are rejected before any rounding or lookup.
            ValidationExtensions.RequireArgument(testLoadValue).GreaterThan(0);

            RangedNumeric newTestLoad = _roundingService.RoundValue(testLoadValue, "GENERAL-TestLoad");
            // An empty weight list selects the factory overload without weight ids; otherwise the
            // load is matched to the given weights.
            Result<ITestLoad, IValidationState> newTestLoadResult =
                !usedWeightIds.Any()
                    ? _loadFactory.CreateTestLoadFromWeightSets(
                                      newTestLoad,
                                      Tare,
                                      true
                                      ).GetAwaiter().GetResult()
                    : _loadFactory.CreateTestLoadFromWeightSets(
                                      newTestLoad,
                                      usedWeightIds,
                                      Tare,
                                      true
                                      ).GetAwaiter().GetResult();

            if (newTestLoadResult.Equals(TestLoad))
            {
                return;
            }

            // Reading Value of a failed factory result throws before the setter runs, so a
            // rejected load leaves TestLoad and the readings unchanged.
            TestLoad = newTestLoadResult.Value;

            // The mapped dto's load figure is overwritten with the rounded test load value before
            // the event goes out.
            var testLoadDto = _mapper.Map<ITestLoad, TestLoadDto>(TestLoad);
            testLoadDto.TestLoad = _roundingService.RoundValue(TestLoad.TestLoadValue.OriginalValue, "GENERAL-TestLoad");

            _dispatcher.Dispatch(
                new RepeatabilityPointLoadChangedEvent
                {
                    PointId = PointId,
                    TestLoad = testLoadDto
                }
                );

            // The first reading is pre-filled with the test load's Cmv when it has one, otherwise
            // with the test load value, rounded by the 105% maximum-capacity rule. Because
            // readings 2 to 10 are unconfirmed at that point, the reading handler may copy this
            // value into them. It is the system's value for a changed load, given with the load
            // command's default reason (IncorrectLoad, an ignore reason) whatever reason the load
            // came with, so it is not confirmed and locks neither the setup nor its screen; a
            // reading the technician enters does.
            var reading105PercentOfMaxCapacity = _roundingService.RoundValue((decimal?)TestLoad.Cmv ?? (decimal)TestLoad.TestLoadValue, "GENERAL-105%DeviceMaxCapacity");

            // Updating reading 1 fires OnReadingValueChanged, which recalculates and may copy the
            // value into the other readings.
            Readings.Values.Single(r => r.ReadingId.ReadingNo == 1).UpdateValue(
                reading105PercentOfMaxCapacity,
                range: null,
                Tare,
                source: ValueSource.System,
                changeReason: ValueChangeReason.IncorrectLoad
                );

            // Recalculates once more after the reading cascade, so derived values reflect the
            // final state of every reading.
            CalculateValues();
        }

        /// <summary>
        /// Replaces the tare. It requires an editable point and an unlocked tare. When the rounded
        /// value differs, it publishes the change, clears the vessel if the tare is gone or zero,
        /// re-applies each reading with the new tare, and recalculates.
        /// </summary>
        public void UpdateTare(Numeric? tareValue)
        {
            ValidateLocked();
            _tare.ThrowIfLockedAsModification();

            if (tareValue.HasValue)
            {
                // Zero is allowed and negatives are rejected; a null tare skips this check and
                // clears the tare.
                ValidationExtensions.RequireArgument(tareValue.Value.OriginalValue, nameof(tareValue)).GreaterOrEqualTo(0);
            }

            RangedNumeric? newTare = tareValue.HasValue ? _roundingService.RoundValue(tareValue.Value.OriginalValue, "GENERAL-Tare") : null;

            // An unchanged rounded tare exits without an event, without touching readings, and
            // without recalculating.
            if (newTare != Tare)
            {
                Tare = newTare;

                _dispatcher.Dispatch(
                    new RepeatabilityPointTareChangedEvent
                    {
                        PointId = PointId,
                        TareValue = Tare
                    }
                    );

                // SetTareVessel checks the setup lock itself. With a null vessel and no or zero
                // tare, it passes its own rules.
                if (Tare == null || Tare == 0)
                {
                    SetTareVessel(null);
                }

                // Each reading keeps its original value but is re-set with the new tare and reason
                // TareChanged. Every one of these updates fires the reading handler, which
                // recalculates.
                foreach (RepeatabilityTestReadingModel reading in Readings.Values)
                {
                    reading.UpdateValue(
                        reading.Value.OriginalValue,
                        range: null,
                        Tare,
                        source: ValueSource.System,
                        changeReason: ValueChangeReason.TareChanged
                        );
                }
                CalculateValues();
            }
        }

        /// <summary>
        /// Sets the tare vessel description under setup lock. A vessel with blank id and
        /// description counts as none, a vessel needs a non-zero tare, a non-zero tare needs a
        /// vessel id, and unchanged values dispatch nothing.
        /// </summary>
        public void SetTareVessel(TareVesselModel? vessel)
        {
            ValidateSetupLocked();
            // Normalising a blank vessel to null lets the rules below treat an empty vessel and no
            // vessel the same way.
            if (string.IsNullOrWhiteSpace(vessel?.Id) && string.IsNullOrWhiteSpace(vessel?.Description))
            {
                vessel = null;
            }

            // For example, a tare of 0 with a vessel id set throws here.
            if ((Tare == null || Tare == 0) && (!string.IsNullOrWhiteSpace(vessel?.Id) || !string.IsNullOrWhiteSpace(vessel?.Description)))
            {
                throw new DomainValidationException("Cannot set tare details if tare is not set");
            }
            // For example, a tare of 5 with only a description and no id throws here.
            if (Tare != null && Tare != 0 && string.IsNullOrWhiteSpace(vessel?.Id))
            {
                throw new DomainValidationException("Tare details must be set it tare is set");
            }

            // Same id and description as the current vessel means no event is dispatched.
            if (vessel?.Id == TareVessel?.Id && vessel?.Description == TareVessel?.Description)
            {
                return;
            }

            TareVessel = vessel;

            _dispatcher.Dispatch(
                new RepeatabilityPointTareVesselChangedEvent
                {
                    PointId = PointId,
                    Id = TareVessel?.Id,
                    Description = TareVessel?.Description
                });
        }

        /// <summary>
        /// Sets the smallest net weight, rounded in the context of the tare. A null value clears
        /// it. An unchanged rounded value does nothing, otherwise the change is dispatched, values
        /// are recalculated and SmallestNetWeightChanged is raised.
        /// </summary>
        public void SetSmallestNetWeight(decimal? value)
        {
            // The setup lock is skipped when settings make the smallest net weight editable or the
            // point is imported; the whole-point lock below always applies.
            if (!_technicianInfo.PharmaSettings.EditableSmallestNetWeight && Source != TestSource.Import)
            {
                ValidateSetupLocked();
            }
            ValidateLocked();

            var newSmallestNetWeight = value.HasValue ? _roundingService.RoundValue(value.Value, Tare.GetValueOrDefault().OriginalValue, "GENERAL-SmallestNetWeight") : (RangedNumeric?)null;
            if (newSmallestNetWeight == SmallestNetWeight)
            {
                return;
            }

            SmallestNetWeight = newSmallestNetWeight;
            _dispatcher.Dispatch(
                new RepeatabilityPointSmallestNetWeightChangedEvent
                {
                    PointId = PointId,
                    SmallestNetWeight = SmallestNetWeight
                });

            // Runs before the event is raised, because assessment and minimum weight depend on the
            // smallest net weight.
            CalculateValues();

            SmallestNetWeightChanged?.Invoke(this, SmallestNetWeight.CreateChangedEventArgs());
        }

        /// <summary>
        /// Restores every reading to its original value and clears its confirmation. Only
        /// cancellation reasons are accepted, and the reading handler returns on such reasons
        /// before copying reading 1.
        /// </summary>
        internal void ResetReadings(ValueSource source, ValueChangeReason reason)
        {
            ValidateLocked();
            ValidateReadingsResetReason(reason);

            foreach (RepeatabilityTestReadingModel reading in Readings.Values)
            {
                // Each update fires the reading handler, so values are recalculated once per
                // reading.
                reading.UpdateValue((decimal)reading.OriginalValue, range: null, Tare, source: source, changeReason: reason);
                reading.ResetConfirm();
            }
        }

        /// <summary>
        /// Any reading's confirmation locks the setup; a sender of another type throws.
        /// </summary>
        private void OnReadingConfirmed(object sender, EventArgs args)
        {
            if (!(sender is RepeatabilityTestReadingModel))
            {
                throw new InvalidOperationException();
            }

            LockSetup();
        }

        /// <summary>
        /// Reacts to any reading's value change. It needs the point editable, recalculates, locks
        /// the setup unless the reason is an ignore reason, and, when reading 1 changes while no
        /// other reading is confirmed, copies its value into the others.
        /// </summary>
        private void OnReadingValueChanged(
            object sender,
            ValueChangedEventArgs<(RangedNumeric Value, ValueSource Source, ValueChangeReason Reason)> args)
        {
            // Justification: single event handler handles all reading, we need information relevant to exact reading
            var reading = sender as RepeatabilityTestReadingModel;
            if (reading == null)
            {
                throw new InvalidOperationException($"Sender should be of type {nameof(RepeatabilityTestReadingModel)}");
            }

            // A locked point throws here, so readings cannot change a point after Lock.
            ValidateLocked();

            CalculateValues();

            // Non-ignore reasons lock the setup; ignore reasons leave it editable.
            if (!args.Value.Reason.IsValueChangeIgnoreReason())
            {
                LockSetup();
            }

            // Cancellation reasons stop here, so resetting readings never copies reading 1 over
            // the others.
            if (args.Value.Reason
                      .IsTestCancellationReason())
            {
                return;
            }

            // Justification: if preload was reloaded then updating first reading will reset other readings value
            if (reading.ReadingId.ReadingNo == 1 && Readings.Values.Where(x => x.ReadingId.ReadingNo != 1).All(y => !y.IsConfirmed))
            {
                // The keys are snapshotted before updating. Each copy uses reason ReadingCopy and
                // fires this handler again for readings 2 to 10, which recalculates but does not
                // copy again because those readings are not number 1.
                foreach (TestReadingId readingId in Readings.Keys.ToArray())
                {
                    if (readingId != reading.ReadingId)
                    {
                        Readings[readingId]
                            .UpdateValue((decimal)args.Value.Value, args.Value.Value.RangeId, Tare, args.Value.Source, ValueChangeReason.ReadingCopy);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the whole point read-only: CanEdit is cleared before validation runs, and all
        /// readings are locked.
        /// </summary>
        public void Lock()
        {
            CanEdit = false;
            _modelValidator.Validate(this).GetAwaiter().GetResult();

            if (CanEditSetup)
            {
                LockSetup();
            }
            LockReadings();
        }

        /// <summary>
        /// Locks tare, load and setup editing, validates the point, and dispatches the setup-locked
        /// event. It does nothing when the point is no longer editable.
        /// </summary>
        public void LockSetup()
        {
            if (!CanEdit)
            {
                return;
            }

            CanEditSetup = false;
            _modelValidator.Validate(this).GetAwaiter().GetResult();

            LockSetupLockables();

            // The fourth flag is true when the smallest net weight is not editable by settings.
            // The fifth is true when the owning test is finished or has a non-blank title.
            _dispatcher.Dispatch(
                new EpRepeatabilityTestPointSetupLocked(
                    PointId,
                    true,
                    true,
                    !CanEdit || !_technicianInfo.PharmaSettings.EditableSmallestNetWeight, 
                    _test.IsFinished || !string.IsNullOrWhiteSpace(_test.Title)
                    )
                );
        }

        /// <summary>
        /// Reopens the setup after the evaluating service approves, replacing tare and load with
        /// unlocked wrappers and dispatching the unlocked event.
        /// </summary>
        public void UnlockSetup(IUnlockSetupEvaluatingService<RepeatabilityTestPointModel> evaluatingService)
        {
            // Already unlocked returns before the null check, so a null service is accepted in
            // that case.
            if (CanEditSetup)
            {
                return;
            }

            if (evaluatingService == null)
            {
                throw new ArgumentNullException(nameof(evaluatingService));
            }

            // Throws when the evaluating service refuses. Tare and test load get unlocked
            // wrappers again, so UpdateTare and UpdateLoad work.
            evaluatingService.EvaluateUnlockableSetup(this).ThrowWhenFailed();

            CanEditSetup = true;
            _tare = new Lockable<RangedNumeric?>(Tare);
            _testLoad = new Lockable<ITestLoad?>(TestLoad);

            _dispatcher.Dispatch(new RepeatabilityPointTestSetupUnlockedEvent(PointId));
        }

        /// <summary>
        /// The true flag builds locked wrappers, so the Tare and TestLoad setters, UpdateTare and
        /// UpdateLoad throw until UnlockSetup.
        /// </summary>
        private void LockSetupLockables()
        {
            _tare = new Lockable<RangedNumeric?>(Tare, true);
            _testLoad = new Lockable<ITestLoad?>(TestLoad, true);
        }

        /// <summary>
        /// Locks each reading in turn.
        /// </summary>
        private void LockReadings()
        {
            foreach (RepeatabilityTestReadingModel reading in Readings.Values)
            {
                reading.Lock();
            }
        }

        /// <summary>
        /// Order matters: standard deviation feeds assessment and minimum weight, and the result
        /// reads both assessment and requirement, so those two must be computed first.
        /// </summary>
        private void CalculateValues()
        {
            CalculateStdDeviation();
            CalculateMean();
            CalculateAssessment();
            CalculateMinimumWeight();
            CalculateRequirement();
            CalculateResult();
        }

        /// <summary>
        /// Used as the whole-point guard by every change path.
        /// </summary>
        private void ValidateLocked()
        {
            if (!CanEdit)
            {
                throw new DomainValidationException($"Cannot modify repeatability test pointDto {PointId} after it has been locked");
            }
        }

        private void ValidateSetupLocked()
        {
            if (!CanEditSetup)
            {
                throw new DomainValidationException($"Cannot modify repeatability test pointDto {PointId} setup after it has been locked");
            }
        }

        /// <summary>
        /// Only cancellation reasons may reset readings.
        /// </summary>
        private void ValidateReadingsResetReason(ValueChangeReason reason)
        {
            if (!reason.IsTestCancellationReason())
            {
                throw new DomainValidationException($"Cannot reset readings of repeatability test pointDto {PointId} with the change reason {reason}");
            }
        }

        #region Calculations

        /// <summary>
        /// Each calculation stores and dispatches only when the new value differs from the current
        /// one, so a recalculation with no change sends no events.
        /// </summary>
        private void CalculateStdDeviation()
        {
            Numeric stdDeviation = _calculationService.CalculateStandardDeviation(Readings.Values.Select(x => x.Value).ToArray());
            if (StandardDeviation != stdDeviation)
            {
                StandardDeviation = stdDeviation;
                _dispatcher.Dispatch(
                    new RepeatabilityPointStdDevChangedEvent
                    {
                        PointId = PointId,
                        StdDev = StandardDeviation
                    });
            }
        }

        private void CalculateMean()
        {
            Numeric mean = _calculationService.CalculateMean(Readings.Values.Select(x => ((Numeric?)x.Value).Value).ToArray());
            if (Mean != mean)
            {
                Mean = mean;
                _dispatcher.Dispatch(
                    new RepeatabilityPointMeanChangedEvent
                    {
                        PointId = PointId,
                        Mean = Mean
                    });
            }
        }

        private void CalculateAssessment()
        {
            Numeric? assessment = null;
            bool isRule41DApplied = false;
            (assessment, isRule41DApplied) = _calculationService.CalculateAssessment(
                StandardDeviation, 
                SmallestNetWeight, 
                Readings.Values.Select(x => x.Value).ToArray()
                );
            
            // A single event carries both values, and it is sent when either the assessment or the
            // rule flag changes.
            if (Assessment != assessment || IsRule41dApplied != isRule41DApplied)
            {
                Assessment = assessment;
                IsRule41dApplied = isRule41DApplied;
                _dispatcher.Dispatch(
                    new RepeatabilityPointAssessmentChangedEvent
                    {
                        PointId = PointId,
                        Assessment = Assessment,
                        Rule41dApplied = IsRule41dApplied
                    });
            }
        }

        private void CalculateMinimumWeight()
        {
            Numeric minWeight = _calculationService.CalculateMinimumWeight(
                StandardDeviation, 
                Readings.Values.Select(x => x.Value).ToArray()
                );
            // The raw minimum weight is rounded in the context of tare and smallest net weight
            // before comparison, so the stored value and the event both carry the rounded figure.
            var newMinWeight = Numeric.Create(_roundingService.RoundValue((decimal)minWeight, (Tare.GetValueOrDefault().OriginalValue, SmallestNetWeight.GetValueOrDefault().OriginalValue), "GENERAL-MinimumWeight"));

            if (MinimumWeight != newMinWeight)
            {
                MinimumWeight = newMinWeight;
                _dispatcher.Dispatch(
                    new RepeatabilityPointMinWeightChangedEvent
                    {
                        PointId = PointId,
                        MinimumWeight = newMinWeight
                    });
            }
        }

        private void CalculateRequirement()
        {
            // Takes no input from this point, so it changes only if the service returns a
            // different figure.
            Numeric requirement = _calculationService.CalculateRequirement();
            if (requirement != Requirement)
            {
                Requirement = requirement;
                _dispatcher.Dispatch(
                    new RepeatabilityPointRequirementChangedEvent
                    {
                        PointId = PointId,
                        Requirement = Requirement
                    });
            }
        }

        private void CalculateResult()
        {
            // Uses Assessment and Requirement as just recalculated, which is why this step comes
            // last.
            TestResult result = _calculationService.CalculateResult(Assessment, Requirement);
            if (result != Result)
            {
                Result = result;
                _dispatcher.Dispatch(
                    new RepeatabilityPointResultChangedEvent
                    {
                        PointId = PointId,
                        Result = Result
                    });
            }
        }

        #endregion
    }
}
