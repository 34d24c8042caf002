/*
 * Holds the eccentricity readings of one test point as a read-only dictionary keyed by reading id,
 * and keeps a rounded maximum deviation across them. Readings come from a stored DTO, from the
 * readings provider for a load, tare flag and platform shape, or from setup reading info anchored
 * on the center reading (reading number 1). Changes of tare, load or shape regenerate every
 * reading through the provider, while UpdateValue edits a single reading. Each value change
 * recomputes MaxDeviation, dispatches domain events and raises the local ValueChanged or Confirmed
 * events. Once Lock runs, editing methods throw, but Confirm still works.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Services.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity
{
    /// <summary>
    /// Enumeration, Count, lookups and the indexer all read the live Readings dictionary, so
    /// callers see every replacement made by updates and confirmations.
    /// </summary>
    public class EccentricityTestReadingsModel : IReadOnlyDictionary<TestReadingId, EccentricityTestReadingValue>, IEditable, ILockable
    {
        public static readonly decimal MinimumCapacityRangeValueScaleFactor = 0.05m;

        public static readonly decimal MaximumCapacityRangeValueScaleFactor = 1.05m;

        /// <summary>
        /// Id of reading number 1, the center reading. The tare rule and the center-copy rule in
        /// UpdateValue depend on it.
        /// </summary>
        private readonly TestReadingId _centerReadingId;

        private readonly TestPointId _pointId;

        private ITestLoad _load;

        /// <summary>
        /// Snapshot that ResetValue restores from. It is retaken on every assignment to Readings,
        /// so regeneration by tare, load or shape resets it. Per-reading edits through the
        /// dictionary indexer leave it untouched.
        /// </summary>
        private Dictionary<TestReadingId, EccentricityTestReadingValue> _originalReadings;

        private Dictionary<TestReadingId, EccentricityTestReadingValue> _readings;

        /// <summary>
        /// Rebuilds a stored point. Readings are taken from the DTO in reading-number order,
        /// MaxDeviation is copied rather than recalculated, and the model ends locked. Load, shape
        /// and readings provider are left unset.
        /// </summary>
        internal EccentricityTestReadingsModel(
            EccentricityTestPointDto pointDto,
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            IAnyEventDispatcher dispatcher,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider)
        {
            if (pointDto == null)
            {
                throw new ArgumentNullException(nameof(pointDto));
            }

            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            // The setter snapshots this empty dictionary, so the snapshot is taken again once the
            // readings have been added.
            Readings = new Dictionary<TestReadingId, EccentricityTestReadingValue>();

            _pointId = pointDto.PointId;
            _useTare = pointDto.UseTare;
            // Value throws if the center id cannot be created for this point.
            _centerReadingId = TestReadingId.Create(_pointId, 1).Value;

            foreach (var readingValue in pointDto.Readings.OrderBy(r => r.ReadingId.ReadingNo))
            {
                var r = new EccentricityTestReadingValue(
                    readingValue.ReadingId,
                    readingValue.Indication,
                    readingValue.Deviation,
                    readingValue.TimeStamp);
                Readings.Add(r.ReadingId, r);
            }

            _originalReadings = Readings.ToDictionary(x => x.Key, x => x.Value);
            MaxDeviation = pointDto.MaximumDeviation;

            // Confirms every reading that has no timestamp and makes the model read-only from here
            // on.
            Lock();
        }

        /// <summary>
        /// Generates a fresh point from the provider. MaxDeviation is computed without dispatching
        /// an event, and Lock is not called, so this model stays editable.
        /// </summary>
        internal EccentricityTestReadingsModel(
            TestPointId pointId,
            ITestLoad load,
            bool useTare,
            PlatformShape shape,
            IEccentricityReadingsProvider readingsProvider,
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            IAnyEventDispatcher dispatcher,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider)
        {
            _pointId = pointId.RequireArgument(nameof(pointId)).NotNull();
            _load = load ?? throw new ArgumentNullException(nameof(load));
            _useTare = useTare;
            _shape = shape;
            _readingsProvider = readingsProvider ?? throw new ArgumentNullException(nameof(readingsProvider));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _centerReadingId = TestReadingId.Create(pointId, 1).Value;
            var readings = _readingsProvider.CreateReadings(
                pointId,
                load,
                useTare,
                shape,
                _centerReadingId.ReadingNo);
            // Assigning through the setter also takes the reset snapshot.
            Readings = new Dictionary<TestReadingId, EccentricityTestReadingValue>(
                readings.ToDictionary(r => r.ReadingId, r => r));

            CalculateMaxDeviation(true);
        }

        /// <summary>
        /// Builds readings from setup info. Entries are ordered by platter location, and the entry
        /// at the center reading number supplies the reference value for all the others; a missing
        /// center entry throws. Shape is not set here and keeps its default.
        /// </summary>
        internal EccentricityTestReadingsModel(
            TestPointId pointId,
            ITestLoad load,
            bool useTare,
            IEccentricityReadingsProvider readingsProvider,
            IEnumerable<IEccentricityTestSetupReadingInfo> readingsInfo,
            IEccentricityCalculationService calculationService,
            IRoundingService roundingService,
            IAnyEventDispatcher dispatcher,
            ITypeMapper mapper,
            IMachineTimeProvider timeProvider)

        {
            if (readingsInfo == null) throw new ArgumentNullException(nameof(readingsInfo));
            _load = load ?? throw new ArgumentNullException(nameof(load));
            _readingsProvider = readingsProvider ?? throw new ArgumentNullException(nameof(readingsProvider));
            _pointId = pointId.RequireArgument(nameof(pointId)).NotNull();
            _useTare = useTare;
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _calculationService = calculationService ?? throw new ArgumentNullException(nameof(calculationService));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            Readings = new Dictionary<TestReadingId, EccentricityTestReadingValue>();

            _centerReadingId = TestReadingId.Create(pointId, 1).Value;
            var timestamp = _timeProvider.GetCurrentDateTime();
            var testSetupReadingsInfo = readingsInfo.OrderBy(x => x.PlatterLoc).ToArray();
            var centerIndicationInfo = testSetupReadingsInfo.FirstOrDefault(x => x.PlatterLoc == _centerReadingId.ReadingNo);

            if (centerIndicationInfo == null)
            {
                throw new DomainModelException("Eccentricity setup does not contain center indication value");
            }
            // With tare on, the load value is passed as tare for every created reading; otherwise
            // no tare is passed.
            var tare = _useTare ? (decimal?) _load.TestLoadValue : default(decimal?);
            foreach (var info in testSetupReadingsInfo)
            {
                // This is a reference comparison, so only the center entry that was found takes
                // the center path. Every other reading gets the center info value as its
                // reference. Add throws if two created readings share an id.
                var reading = info != centerIndicationInfo
                    ? _readingsProvider.CreateReadingFromInfo(info, tare, Numeric.Create((decimal)centerIndicationInfo.Value), _pointId, timestamp)
                    : _readingsProvider.CreateCenterReadingFromInfo(info, tare, _pointId, timestamp);
                Readings.Add(reading.ReadingId, reading);
            }

            _originalReadings = Readings.ToDictionary(x => x.Key, x => x.Value);
            // Computes max deviation silently, then Lock confirms readings still lacking a
            // timestamp.
            CalculateMaxDeviation(true);
            Lock();
        }

        private readonly IEccentricityCalculationService _calculationService;

        private readonly IRoundingService _roundingService;

        private bool _useTare;

        private PlatformShape _shape;

        private readonly IEccentricityReadingsProvider _readingsProvider;

        private readonly IAnyEventDispatcher _dispatcher;

        private readonly ITypeMapper _mapper;

        private readonly IMachineTimeProvider _timeProvider;

        /// <summary>
        /// Every assignment to this property replaces the reset snapshot with a copy of the new
        /// dictionary.
        /// </summary>
        private Dictionary<TestReadingId, EccentricityTestReadingValue> Readings
        {
            get => _readings;
            set
            {
                _readings = value;
                _originalReadings = _readings.ToDictionary(x => x.Key, x => x.Value);
            }
        }

        /// <summary>
        /// Regenerates every reading for the new tare flag, discarding edited values and the reset
        /// snapshot. The order is: one readings-changed event covering all readings, then a
        /// max-deviation event if the rounded maximum moved, then ValueChanged per reading in
        /// reading-number order. Returns early when the flag is unchanged.
        /// </summary>
        internal void UpdateTare(bool useTare)
        {
            ValidateLocked();

            if (_useTare == useTare)
            {
                return;
            }

            _useTare = useTare;
            Readings =
                new Dictionary<TestReadingId, EccentricityTestReadingValue>(
                    _readingsProvider.CreateReadings(
                        _pointId,
                        _load,
                        useTare,
                        _shape,
                        _centerReadingId.ReadingNo).ToDictionary(r => r.ReadingId, r => r));

            _dispatcher.Dispatch(new EccentricityTestReadingChangedEvent
            {
                PointId = _pointId,
                Readings = Readings.Values.Select(
                        r =>
                            new EccentricityTestReadingChangedDto
                            {
                                ReadingId = r.ReadingId,
                                Indication = r.Value,
                                Deviation = r.Deviation,
                                ChangeSource = ValueSource.System,
                                ChangeReason = ValueChangeReason.UpdatedBySetup
                            })
                    .ToList()
                    .AsReadOnly(),
                CurrentReadings = Readings.Values.Select(_mapper.Map<EccentricityTestReadingValue, EccentricityTestReadingDto>).ToList()
            });

            CalculateMaxDeviation();

            foreach (var key in Readings.Keys.OrderBy(r => r.ReadingNo))
            {
                ValueChanged?.Invoke(Readings[key], (Readings[key].Value, ValueSource.System, ValueChangeReason.UpdatedBySetup, ChangeType.Changed).CreateChangedEventArgs());
            }
        }

        /// <summary>
        /// Performs the same regeneration as UpdateTare, but for a new load, tagged with the
        /// caller's change reason. The early return compares references, so a different load object
        /// with equal content still regenerates. ValueChanged here follows dictionary order rather
        /// than reading number.
        /// </summary>
        internal void UpdateLoad(ITestLoad load, ValueChangeReason changeReason)
        {
            ValidateLocked();

            if (_load == load)
            {
                return;
            }

            _load = load;

            Readings =
                new Dictionary<TestReadingId, EccentricityTestReadingValue>(
                    _readingsProvider.CreateReadings(_pointId, load, _useTare, _shape, _centerReadingId.ReadingNo).ToDictionary(r => r.ReadingId, r => r));

            _dispatcher.Dispatch(new EccentricityTestReadingChangedEvent
            {
                PointId = _pointId,
                Readings = Readings.Values.Select(
                    r =>
                        new EccentricityTestReadingChangedDto
                        {
                            ReadingId = r.ReadingId,
                            Indication = r.Value,
                            Deviation = r.Deviation,
                            ChangeSource = ValueSource.System,
                            ChangeReason = changeReason
                        }).ToList().AsReadOnly(),
                CurrentReadings = Readings.Values.Select(_mapper.Map<EccentricityTestReadingValue, EccentricityTestReadingDto>).ToList()
            });

            CalculateMaxDeviation();

            foreach (var value in Readings.Values)
            {
                ValueChanged?.Invoke(value, (value.Value, ValueSource.System, changeReason, ChangeType.Changed).CreateChangedEventArgs());
            }
        }

        /// <summary>
        /// Regenerates the readings for the new shape and reports a full swap. Every old reading is
        /// listed as removed and every new one as added, even where ids stay the same. Returns
        /// early when the shape is unchanged.
        /// </summary>
        internal void UpdateShape(PlatformShape shape)
        {
            ValidateLocked();

            if (shape == _shape)
            {
                return;
            }

            _shape = shape;
            // Kept so the removal notifications can still carry the old values after Readings is
            // replaced.
            var oldReadings = Readings;

            Readings =
                new Dictionary<TestReadingId, EccentricityTestReadingValue>(
                    _readingsProvider.CreateReadings(
                        _pointId,
                        _load,
                        _useTare,
                        _shape,
                        _centerReadingId.ReadingNo).ToDictionary(r => r.ReadingId, r => r));

            var removedReadings = oldReadings.Keys.OrderBy(r => r.ReadingNo).Select(r => new EccentricityTestReadingRemovedDto
            {
                ReadingId = r,
                ChangeSource = ValueSource.System,
                ChangeReason = ValueChangeReason.ShapeChanged
            }).ToList();

            // Runs before the removed and added events, so any max-deviation event is dispatched
            // first. The removed event's CurrentReadings already shows the new set.
            CalculateMaxDeviation();

            if (removedReadings.Count > 0)
            {
                _dispatcher.Dispatch(new EccentricityTestReadingRemovedEvent
                {
                    PointId = _pointId,
                    Readings = removedReadings.AsReadOnly(),
                    CurrentReadings = Readings.Values.Select(_mapper.Map<EccentricityTestReadingValue, EccentricityTestReadingDto>).ToList()
                });

                foreach (var reading in removedReadings)
                {
                    // Removal notifications read the old dictionary because those ids may not
                    // exist in the new one.
                    ValueChanged?.Invoke(oldReadings[reading.ReadingId], (oldReadings[reading.ReadingId].Value, reading.ChangeSource, reading.ChangeReason, ChangeType.Removed).CreateChangedEventArgs());
                }
            }

            var addedReadings = Readings.Keys.OrderBy(r => r.ReadingNo).Select(r => new EccentricityTestReadingChangedDto
            {
                ReadingId = r,
                Indication = Readings[r].Value,
                Deviation = Readings[r].Deviation,
                ChangeSource = ValueSource.System,
                ChangeReason = ValueChangeReason.ShapeChanged
            }).ToList();

            if (addedReadings.Count > 0)
            {
                _dispatcher.Dispatch(new EccentricityTestReadingAddedEvent
                {
                    PointId = _pointId,
                    Readings = addedReadings.AsReadOnly(),
                    CurrentReadings = Readings.Values.Select(_mapper.Map<EccentricityTestReadingValue, EccentricityTestReadingDto>).ToList()
                });

                foreach (var reading in addedReadings)
                {
                    ValueChanged?.Invoke(Readings[reading.ReadingId], (Readings[reading.ReadingId].Value, reading.ChangeSource, reading.ChangeReason, ChangeType.Added).CreateChangedEventArgs());
                }
            }
        }

        /// <summary>
        /// Raised with the reading as sender, plus its value, source, reason and kind of change.
        /// For removals the sender is the reading being dropped.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<(RangedNumeric? Value, ValueSource ValueSource, ValueChangeReason ChangeReason, ChangeType ChangeType)>> ValueChanged;

        /// <summary>
        /// Rounded maximum of the reading deviations. It is set by the DTO constructor or by
        /// CalculateMaxDeviation.
        /// </summary>
        public Numeric? MaxDeviation { get; private set; }

        /// <summary>
        /// Starts true, and only Lock sets it false. Nothing in this class sets it back.
        /// </summary>
        public bool CanEdit { get; private set; } = true;

        /// <summary>
        /// Passes every reading's deviation to the calculation service, then rounds the result
        /// under the max-deviation rule, with the reading values as rounding context. The property
        /// and event change only when the rounded value differs, so recomputing an unchanged set
        /// dispatches nothing. Constructors pass true to stay silent.
        /// </summary>
        private void CalculateMaxDeviation(bool suppressEvent = false)
        {
            var max = _calculationService.CalculateMaxDeviation(Readings.Select(r => r.Value.Deviation).ToArray());
            var rounded = _roundingService.RoundValue((decimal)max, Readings.Values.Select(x => x.Value), "ECCENTRICITY-MaxDeviation");
            if (MaxDeviation != rounded)
            {
                MaxDeviation = rounded;

                if (!suppressEvent)
                {
                    _dispatcher.Dispatch(new EccentricityPointMaxDeviationChangedEvent { PointId = _pointId, MaxDeviation = rounded });
                }
            }
        }

        /// <summary>
        /// Does not check CanEdit, so it can run again. It confirms, with the current time, each
        /// reading whose timestamp is null or equal to DateTimeOffset.MinValue.
        /// </summary>
        public void Lock()
        {
            CanEdit = false;

            // Iterates over a copy because Confirm replaces entries in Readings during the loop.
            foreach (var reading in Readings.ToList())
            {
                if (!reading.Value.TimeStamp.HasValue || reading.Value.TimeStamp == DateTimeOffset.MinValue)
                {
                    Confirm(reading.Value.ReadingId, _timeProvider.GetCurrentDateTime());
                }
            }
        }

        private void ValidateLocked()
        {
            if (!CanEdit)
            {
                throw new DomainValidationException("Cannot modify eccentricity test readings after it has been locked");
            }
        }

        /// <summary>
        /// Rounds a candidate indication without storing anything, using the load value as tare
        /// when tare is on.
        /// </summary>
        public RangedNumeric PreviewValue(decimal value, WeighingRangeId range)
        {
            return PreviewValue(value, range, _useTare ? (RangedNumeric?)_load.TestLoadValue : null);
        }

        /// <summary>
        /// A null tare becomes the default RangedNumeric before rounding under the indications
        /// rule.
        /// </summary>
        public RangedNumeric PreviewValue(decimal value, WeighingRangeId range, RangedNumeric? tare)
        {
            return _roundingService.RoundValue(
                value, new TaredIndicationParams(tare.GetValueOrDefault(), range),
                "ECCENTRICITY-Indications");
        }

        /// <summary>
        /// Replaces one reading with a rounded value, re-creating it against the current center,
        /// and handles confirmation. An unconfirmed reading changed for an ignore, cancellation or
        /// shape-change reason stays unconfirmed. Any other change confirms the reading, or
        /// re-confirms it with a new time if it was already confirmed.
        /// </summary>
        public void UpdateValue(TestReadingId readingId, decimal value, WeighingRangeId rangeId, ValueSource source, ValueChangeReason changeReason)
        {
            ValidateLocked();
            if (readingId == null || !Readings.ContainsKey(readingId))
            {
                throw new DomainValidationException($"Eccentricity readings collection does not contain {readingId}");
            }

            // With tare on, reading number 1 may change only as part of a test cancellation.
            if (_useTare && readingId.ReadingNo == 1 && !changeReason.IsTestCancellationReason())
            {
                throw new DomainValidationException("While using tare, center point should be disabled");
            }

            var oldReading = Readings[readingId];

            var tare = _useTare ? (RangedNumeric?)_load.TestLoadValue : null;
            var rounded = PreviewValue(value, rangeId, tare);
            var confirmationTimeStamp = !IsConfirmed(readingId) && (changeReason.IsValueChangeIgnoreReason() || changeReason.IsTestCancellationReason() || changeReason == ValueChangeReason.ShapeChanged)
                ? (DateTimeOffset?)null
                : (DateTimeOffset?)_timeProvider.GetCurrentDateTime();

            // The center reading gets no reference value, while the others use the current center
            // value, which throws if the center has none. The old timestamp is carried over until
            // Confirm runs at the end.
            var reading =
                _readingsProvider.CreateNewReading(readingId, (decimal)rounded, rangeId, tare,
                    readingId.ReadingNo == 1 ? (Numeric?)null : GetCenterReadingValue(), oldReading.TimeStamp);
            Readings[readingId] = reading;
            CalculateMaxDeviation();

            ValueChanged?.Invoke(reading, (reading.Value, source, changeReason, ChangeType.Changed).CreateChangedEventArgs());

            if (!changeReason.IsTestCancellationReason())
            {
                // If the center value changes while no other reading has been confirmed yet, the
                // center value is copied into all the other readings. Each recursive call uses
                // ValueChangeReason.ReadingCopy, which is not a cancellation reason, so it can confirm
                // that reading.
                if (readingId == _centerReadingId && Keys.Where(x => x != _centerReadingId).All(y => !IsConfirmed(y)))
                {
                    // Iterates over a key array because each recursive call replaces entries. The
                    // all-unconfirmed check ran once before the loop, so every non-center reading
                    // is overwritten. For example, setting the center to 10.0 while readings 2 to
                    // 5 are unconfirmed copies 10.0 into 2 to 5. Each copy is created with the new
                    // center as its reference, and its events are dispatched before the center's
                    // own changed event.
                    foreach (var r in Keys.ToArray())
                    {
                        if (r != readingId)
                        {
                            UpdateValue(r, (decimal)reading.Value.Value, reading.Value.Value.RangeId, source, ValueChangeReason.ReadingCopy);
                        }
                    }
                }

                CalculateMaxDeviation();
            }

            // Dispatched before Confirm, so the event carries the timestamp and IsConfirmed state
            // from before this update's confirmation.
            DispatchReadingChangedEvent(readingId, source, changeReason, oldReading, reading);

            if (confirmationTimeStamp != null)
            {
                Confirm(reading.ReadingId, confirmationTimeStamp.Value);
            }
        }

        /// <summary>
        /// Restores the value from the snapshot taken at the last assignment to Readings, passing
        /// no range. Throws if the id is absent from the snapshot or the stored value is null.
        /// </summary>
        internal void ResetValue(TestReadingId readingId, ValueSource source, ValueChangeReason reason)
        {
            ValidateLocked();
            UpdateValue(readingId, (decimal)_originalReadings[readingId].Value.Value, null, source, reason);
        }

        public IEnumerator<KeyValuePair<TestReadingId, EccentricityTestReadingValue>> GetEnumerator()
        {
            return Readings.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count => Readings.Count;
        public bool ContainsKey(TestReadingId key)
        {
            return Readings.ContainsKey(key);
        }

        public bool TryGetValue(TestReadingId key, out EccentricityTestReadingValue value)
        {
            return Readings.TryGetValue(key, out value);
        }

        public EccentricityTestReadingValue this[TestReadingId key] => Readings[key];

        public IEnumerable<TestReadingId> Keys => Readings.Keys;

        public IEnumerable<EccentricityTestReadingValue> Values => Readings.Values;

        /// <summary>
        /// A reading counts as confirmed when it has any timestamp; unknown ids throw.
        /// </summary>
        public bool IsConfirmed(TestReadingId id)
        {
            if (!ContainsKey(id))
            {
                throw new DomainValidationException($"Eccentricity reading {id} not exists");
            }

            return Readings[id].TimeStamp != null;
        }

        public void Confirm(TestReadingId id)
        {
            Confirm(id, _timeProvider.GetCurrentDateTime());
        }

        /// <summary>
        /// Does not check CanEdit, so it also works on a locked model, which Lock relies on.
        /// Replaces the reading with the same value and deviation plus the timestamp, dispatches
        /// the confirmation event, then raises Confirmed. Repeating the call overwrites the time
        /// and notifies again.
        /// </summary>
        public void Confirm(TestReadingId id, DateTimeOffset timeStamp)
        {
            if (!ContainsKey(id))
            {
                throw new DomainValidationException($"Eccentricity reading {id} not exists");
            }

            var reading = Readings[id];
            Readings[id] = new EccentricityTestReadingValue(reading.ReadingId, reading.Value, reading.Deviation, timeStamp);

            _dispatcher.Dispatch(new TestIndicationConfirmedEvent
            {
                ReadingId = id,
                TimeStamp = timeStamp
            });

            Confirmed?.Invoke(Readings[id], id.CreateGenericEventArgs());
        }

        /// <summary>
        /// Clears the timestamp on an editable model. Only the dispatcher is notified: no local
        /// event is raised and MaxDeviation is not recomputed.
        /// </summary>
        internal void ResetConfirm(TestReadingId id)
        {
            ValidateLocked();

            if (!ContainsKey(id))
            {
                throw new DomainValidationException($"Eccentricity reading {id} does not exist");
            }

            var reading = Readings[id];
            var newReading = new EccentricityTestReadingValue(reading.ReadingId, reading.Value, reading.Deviation, null);
            Readings[id] = newReading;

            _dispatcher.Dispatch(new TestIndicationConfirmResetEvent(id));
        }

        /// <summary>
        /// Reference value for non-center readings. Throws if the center reading has no value.
        /// </summary>
        private RangedNumeric GetCenterReadingValue()
        {
            return Readings[_centerReadingId].Value ?? throw new DomainModelException("Eccentricity setup does not contain center indication value");
        }

        /// <summary>
        /// Reports a single reading change with its previous indication, plus a mapped copy of
        /// every current reading.
        /// </summary>
        private void DispatchReadingChangedEvent(TestReadingId readingId, ValueSource source, ValueChangeReason changeReason, EccentricityTestReadingValue oldReading, EccentricityTestReadingValue newReading)
        {
            var changedDtos = new List<EccentricityTestReadingChangedDto>
            {
                new EccentricityTestReadingChangedDto
                {
                    ReadingId = readingId,
                    Indication = newReading.Value,
                    Deviation = newReading.Deviation,
                    ChangeSource = source,
                    ChangeReason = changeReason,
                    TimeStamp = newReading.TimeStamp,
                    PreviousIndication = oldReading.Value,
                    IsConfirmed = IsConfirmed(readingId)
                }
            };

            _dispatcher.Dispatch(new EccentricityTestReadingChangedEvent
            {
                PointId = _pointId,
                Readings = changedDtos.AsReadOnly(),
                CurrentReadings = Readings.Values.Select(_mapper.Map<EccentricityTestReadingValue, EccentricityTestReadingDto>).ToList()
            });
        }

        /// <summary>
        /// Raised by Confirm after the confirmation event has been dispatched, with the confirmed
        /// reading as sender.
        /// </summary>
        public event EventHandler<GenericEventArgs<TestReadingId>> Confirmed;
    }
}
