/*
 * Models one linearity test reading at position 1 of a test point: its rounded indication, the
 * value it started from, a confirmation timestamp, and editable and confirmed flags. Three
 * constructors restore a saved reading as read-only, create an editable one with an optional
 * rounded default, or import a value and lock it at once. UpdateValue rounds through PreviewValue,
 * dispatches a reading-changed event and raises ValueChanged. It then either confirms with the
 * current time or, for the listed reasons, resets OriginalValue. Lock and Confirm both end in the
 * private Confirm, which stamps the time, dispatches a confirmed event and raises Confirmed.
 */
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules;
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Exceptions;
using PRIRONOR.Certificates.Shared.Types;

using System;
using System.Linq;

namespace PRIRONOR.Certificates.EP.Domain.Linearity
{
    /// <summary>
    /// UpdateValue, TareUpdated and ResetConfirm throw once CanEdit is false, while Lock and
    /// Confirm still run on a locked reading.
    /// </summary>
    public class LinearityTestReadingModel : IEditable, ILockable
    {
        /// <summary>
        /// Test points indications are allowed within 105% of maximum device capacity.
        /// </summary>
        public const decimal MaximumCapacityRangeValueScaleFactor = 1.05m;

        /// <summary>
        /// Services for rounding every stored value, dispatching domain events and supplying the
        /// confirmation time.
        /// </summary>
        private readonly IRoundingService _roundingService;
        private readonly IAnyEventDispatcher _dispatcher;
        private readonly IMachineTimeProvider _timeProvider;

        // Used to trigger set original value only when change was triggered by this reasons
        private static ValueChangeReason[] _setOriginalValueReasons =
        {
            ValueChangeReason.NewReadingAddition, ValueChangeReason.Rounding, ValueChangeReason.ReadingExportConfirmation
        };

        public TestReadingId ReadingId  { get; }

        public RangedNumeric Value { get; private set; }

        /// <summary>
        /// Equals Value at construction, and afterwards only after an unstamped update for one of
        /// the listed reasons.
        /// </summary>
        internal RangedNumeric OriginalValue { get; private set; }

        /// <summary>
        /// Set by the restoring constructor and by Confirm; stays default until the reading is
        /// first confirmed.
        /// </summary>
        public DateTimeOffset TimeStamp { get; private set; }

        /// <summary>
        /// Starts true and is set false by Lock and the restoring constructor; nothing sets it back
        /// to true.
        /// </summary>
        public bool CanEdit { get; private set; } = true;

        public bool IsConfirmed { get; private set; }

        /// <summary>
        /// Restores a saved reading; the point id must be non-null and the reading number exactly
        /// 1, or creation fails.
        /// </summary>
        internal LinearityTestReadingModel(
            LinearityTestReadingDto readingDto,
            IRoundingService roundingService,
            IAnyEventDispatcher dispatcher,
            IMachineTimeProvider timeProvider)
        {
            if (readingDto == null)
            {
                throw new ArgumentNullException(nameof(readingDto));
            }

            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));

            ReadingId = TestReadingId.Create(readingDto.ReadingId.PointId.RequireArgument(nameof(readingDto.ReadingId.PointId))
                                                 .NotNull(),
                                             readingDto.ReadingId.ReadingNo.RequireArgument(nameof(readingDto.ReadingId.ReadingNo))
                                                 .Equal(1)).Value;
            Value = readingDto.Value;
            OriginalValue = Value;

            // A restored reading is always read-only; it keeps its stored timestamp and is
            // confirmed only if that timestamp is set.
            CanEdit = false;
            TimeStamp = readingDto.TimeStamp;
            IsConfirmed = TimeStamp != default;
        }

        /// <summary>
        /// Creates an editable, unconfirmed reading; without a default value, Value and
        /// OriginalValue keep their type's default.
        /// </summary>
        internal LinearityTestReadingModel(
            TestPointId pointId,
            int position,
            Numeric? defaultValue,
            RangedNumeric? tare,
            IRoundingService roundingService,
            IAnyEventDispatcher dispatcher,
            IMachineTimeProvider timeProvider)
        {
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));

            ReadingId = TestReadingId.Create(pointId.RequireArgument(nameof(pointId))
                                                 .NotNull(),
                                             position.RequireArgument(nameof(position))
                                                 .Equal(1)).Value;

            if (defaultValue != null)
            {
                // The default is rounded twice: first by the general rule named here, then by the
                // linearity indication rule with the tare and no weighing range.
                var rounded = _roundingService.RoundValue(defaultValue.Value, "GENERAL-105%DeviceMaxCapacity");
                Value = _roundingService.RoundValue(rounded, new TaredIndicationParams(tare, null), "LINEARITY-Indications");
                OriginalValue = Value;
            }
        }

        /// <summary>
        /// Builds a reading from imported setup info; unlike the default path, only the indication
        /// rule with the tare is applied.
        /// </summary>
        internal LinearityTestReadingModel(
            TestPointId pointId,
            int position,
            ITestSetupReadingInfo importInfo,
            RangedNumeric? tare,
            IRoundingService roundingService,
            IAnyEventDispatcher dispatcher,
            IMachineTimeProvider timeProvider)
        {
            if (importInfo == null)
            {
                throw new ArgumentNullException(nameof(importInfo));
            }

            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));

            ReadingId = TestReadingId.Create(pointId.RequireArgument(nameof(pointId))
                                                 .NotNull(),
                                             position.RequireArgument(nameof(position))
                                                 .Equal(1)).Value;

            Value = _roundingService.RoundValue(importInfo.Value, new TaredIndicationParams(tare, null), "LINEARITY-Indications");
            OriginalValue = Value;
            // Lock sees the default TimeStamp and confirms at the current time, so an imported
            // reading starts both read-only and confirmed.
            Lock();
        }

        /// <summary>
        /// Rounds without changing any state; a null tare becomes the default RangedNumeric.
        /// UpdateValue stores exactly this result, so a preview matches what an update would store.
        /// </summary>
        public RangedNumeric PreviewValue(decimal value, WeighingRangeId range, RangedNumeric? tare)
        {
            var rounded = _roundingService.RoundValue(value, new TaredIndicationParams(tare.GetValueOrDefault(), range), "LINEARITY-Indications");

            return rounded;
        }

        public event EventHandler<ValueChangedEventArgs<(RangedNumeric, ValueSource, ValueChangeReason)>> ValueChanged;

        public event EventHandler Confirmed;

        public void UpdateValue(decimal value, WeighingRangeId range, RangedNumeric? tare, ValueSource source, ValueChangeReason changeReason)
        {
            ValidateLocked();

            var newRoundedValue = PreviewValue(value, range, tare);

            var prevValue = Value;

            Value = newRoundedValue;

            // An unconfirmed reading whose change is an ignore or cancellation reason gets no
            // stamp; any other change, and every change to an already confirmed reading, confirms
            // at the current time.
            var stamp = !IsConfirmed && (changeReason.IsValueChangeIgnoreReason() || changeReason.IsTestCancellationReason())
                ? null
                : (DateTimeOffset?)_timeProvider.GetCurrentDateTime();

            // Runs before Confirm, so the event carries the new and previous indication but the
            // TimeStamp and IsConfirmed from before this update.
            DispatchReadingChangedEvent(source, changeReason, prevValue);

            ValueChanged?.Invoke(this, (Value, source, changeReason).CreateChangedEventArgs());

            // If new reading is being added OR rounding was triggered
            // setting OriginalValue eq to new value
            if (stamp == null && _setOriginalValueReasons.Contains(changeReason))
            {
                OriginalValue = Value;
            }

            if (stamp != null)
            {
                Confirm(stamp.Value);
            }
        }

        /// <summary>
        /// Re-rounds the current value against the new tare with no weighing range through
        /// UpdateValue; refused for a locked or confirmed reading.
        /// </summary>
        internal void TareUpdated(RangedNumeric? tare, ValueSource source = ValueSource.System, ValueChangeReason changeReason = ValueChangeReason.TareChanged)
        {
            ValidateLocked();

            if (IsConfirmed)
            {
                throw new DDD.Core.Domain.Exceptions.DomainValidationException("Tare could not be modified after reading confirmation");
            }

            UpdateValue(Value, null, tare, source, changeReason);
        }

        private void ValidateLocked()
        {
            if (!CanEdit)
            {
                throw new DDD.Core.Domain.Exceptions.DomainValidationException($"Cannot modify linearity reading {ReadingId} after it has been locked");
            }
        }

        public void Lock()
        {
            Lock(_timeProvider.GetCurrentDateTime());
        }

        /// <summary>
        /// The first stamp is kept: if TimeStamp is already set, locking doesn't confirm again. It
        /// doesn't check CanEdit, so repeated calls are harmless.
        /// </summary>
        private void Lock(DateTimeOffset stamp)
        {
            CanEdit = false;

            if (TimeStamp == default)
            {
                Confirm(stamp);
            }
        }

        public void Confirm()
        {
            Confirm(_timeProvider.GetCurrentDateTime());
        }

        /// <summary>
        /// Shared by UpdateValue, Lock and the public Confirm; it overwrites TimeStamp on each call
        /// and dispatches the confirmed event before raising Confirmed.
        /// </summary>
        private void Confirm(DateTimeOffset stamp)
        {
            IsConfirmed = true;

            TimeStamp = stamp;

            _dispatcher.Dispatch(new TestIndicationConfirmedEvent
            {
                ReadingId = ReadingId,
                TimeStamp = stamp
            });

            Confirmed?.Invoke(this, null);
        }

        internal void ResetConfirm()
        {
            ValidateLocked();

            // TimeStamp is left unchanged, so a later Lock sees a non-default stamp and won't
            // confirm again.
            IsConfirmed = false;

            _dispatcher.Dispatch(new TestIndicationConfirmResetEvent(ReadingId));
        }

        /// <summary>
        /// Reads the current Value, TimeStamp and IsConfirmed, so it must run after Value is
        /// assigned.
        /// </summary>
        private void DispatchReadingChangedEvent(ValueSource source, ValueChangeReason changeReason, RangedNumeric oldValue)
        {
            _dispatcher.Dispatch(new LinearityTestReadingChangedEvent
            {
                ReadingId = ReadingId,
                Indication = Value,
                Source = source,
                ChangeReason = changeReason,
                Timestamp = TimeStamp,
                IsConfirmed = IsConfirmed,
                PreviousIndication = oldValue
            });
        }
    }
}
