namespace PRIRONOR.Certificates.EP.Domain.Repeatability;

using System;
using System.Linq;
using MediatR;
using Shared;
using Shared.Application.Common.Events;
using Shared.Application.Repeatability.Dto;
using Shared.Application.Repeatability.Events;
using Shared.Domain.Services.Rounding;
using Shared.Enums;
using Shared.Types;
using DDD.Core.Domain.Exceptions;
using DDD.Core.Domain.Validation.Fluent;
using DDD.Core;
using DDD.Core.Infrastructure;
using Services.Rounding.Rules;
using EP.Domain.Setup;

/// <summary>
/// Holds one repeatability reading; it starts editable and, once locked, any value update or
/// confirm reset throws.
/// </summary>
public class RepeatabilityTestReadingModel : IEditable, ILockable
{
    private readonly IRoundingService _roundingService;
    private readonly IAnyEventDispatcher _dispatcher;
    private readonly IMachineTimeProvider _timeProvider;
    // Used to trigger set original value only when change was triggered by these reasons (the
    // same as a linearity reading's).
    private static ValueChangeReason[] _setOriginalValueReasons =
    {
        ValueChangeReason.NewReadingAddition, ValueChangeReason.Rounding, ValueChangeReason.ReadingExportConfirmation
    };

    // not readonly since it is updated after separation
    public TestReadingId ReadingId { get; private set; }

    /// <summary>
    /// Maximum capacity for range value scale factor
    /// </summary>
    public static readonly decimal MaximumCapacityRangeValueScaleFactor = 1.05M;

    /// <summary>
    /// Reading rounded according to source and weighing range settings
    /// </summary>
    public RangedNumeric Value { get; private set; }

    /// <summary>
    /// Baseline value that is set at construction and moved only by an unconfirmed update whose
    /// reason is in _setOriginalValueReasons.
    /// </summary>
    internal RangedNumeric OriginalValue { get; private set; }

    /// <summary>
    /// Time when reading has been changed or confirmed
    /// </summary>
    public DateTimeOffset TimeStamp { get; private set; }

    /// <summary>
    /// Determines if value of this reading can be modified
    /// </summary>
    public bool CanEdit { get; private set; } = true;

    /// <summary>
    /// Gets a value indicating whether this instance is confirmed.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is confirmed; otherwise, <c>false</c>.
    /// </value>
    public bool IsConfirmed { get; private set; }

    /// <summary>
    /// Value changed content.
    /// </summary>
    public event EventHandler<ValueChangedEventArgs<(RangedNumeric Value, ValueSource Source, ValueChangeReason
        ChangeReason)>> ValueChanged;

    /// <summary>
    /// Occurs when confirmed.
    /// </summary>
    public event EventHandler Confirmed;

    /// <summary>
    /// Rebuilds a stored reading; the reading number must be 1 to 10 and the test id non-empty.
    /// </summary>
    internal RepeatabilityTestReadingModel(RepeatabilityTestReadingDto readingDto,
        IRoundingService roundingService,
        IAnyEventDispatcher dispatcher,
        IMachineTimeProvider timeProvider)
    {
        if (readingDto == null)
        {
            throw new ArgumentNullException(nameof(readingDto));
        }

        this.ReadingId =
            TestReadingId.Create(
                readingDto.ReadingId.PointId.RequireArgument(nameof(readingDto.ReadingId.PointId))
                    .MustNot(x => x.TestId.Id == Guid.Empty, "Test id for reading cannot be empty"),
                (int)readingDto.ReadingId.ReadingNo.RequireArgument(nameof(readingDto.ReadingId.ReadingNo))
                    .GreaterThan(0)
                    .LessThanOrEqualTo(10)).Value;

        this._roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        this._dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        this._timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));

        // The null-forgiving operator throws no check; a missing Indication fails on .Value
        // instead of with ArgumentNullException.
        this.Value = readingDto.Indication!.Value;
        this.OriginalValue = this.Value;

        // A restored reading is read-only; it keeps its stored timestamp and is confirmed only if
        // that timestamp is set, and no confirmation is dispatched on load.
        this.CanEdit = false;
        this.TimeStamp = readingDto.TimeStamp;
        this.IsConfirmed = this.TimeStamp != default;
    }

    /// <summary>
    /// New editable reading that is never locked or confirmed here; the default of 0 is rounded
    /// with the given tare and no range.
    /// </summary>
    internal RepeatabilityTestReadingModel(TestPointId pointId,
        int position,
        RangedNumeric? tare,
        Numeric? defaultValue,
        IRoundingService roundingService,
        IAnyEventDispatcher dispatcher,
        IMachineTimeProvider timeProvider)
    {
        this.ReadingId = TestReadingId.Create(
            pointId.RequireArgument(nameof(pointId))
                .MustNot(x => x.TestId.Id == Guid.Empty, "Test id for reading cannot be empty"),
            (int)position.RequireArgument(nameof(position))
                .GreaterThan(0)
                .LessThanOrEqualTo(10)).Value;

        this._roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
        this._dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        this._timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));

        // With no tare the rounding gets default(RangedNumeric); the range is null because a new
        // reading has none yet.
        this.Value = this._roundingService.RoundValue((decimal?)defaultValue ?? 0M,
            new TaredIndicationParams(tare ?? default(RangedNumeric), null),
            "REPEATABILITY-Indications");

        this.OriginalValue = this.Value;
    }

    internal RepeatabilityTestReadingModel(TestPointId pointId,
        int position,
        Numeric? defaultValue,
        IRoundingService roundingService,
        IAnyEventDispatcher dispatcher,
        IMachineTimeProvider timeProvider) : this(pointId, position, null, defaultValue, roundingService, dispatcher,
        timeProvider)
    {
    }

    /// <summary>
    /// An imported reading is locked at once, so it gets the current time, is confirmed and
    /// dispatches a confirmation event.
    /// </summary>
    internal RepeatabilityTestReadingModel(TestPointId pointId,
        int position,
        ITestSetupReadingInfo importInfo,
        RangedNumeric? tare,
        IRoundingService roundingService,
        IAnyEventDispatcher dispatcher,
        IMachineTimeProvider timeProvider)
    {
        this.ReadingId = TestReadingId.Create(
            pointId.RequireArgument(nameof(pointId))
                .MustNot(x => x.TestId.Id == Guid.Empty, "Test id for reading cannot be empty"),
            (int)position.RequireArgument(nameof(position))
                .GreaterThan(0)
                .LessThanOrEqualTo(10)).Value;

        if (importInfo == null)
        {
            throw new ArgumentNullException(nameof(importInfo));
        }

        this._dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        this._timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        this._roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));

        // The import value is rounded first and then locked, so OriginalValue and Value start out
        // equal.
        this.Value = this._roundingService.RoundValue<TaredIndicationParams>((decimal)importInfo.Value, new TaredIndicationParams(tare ?? default(RangedNumeric), null), "REPEATABILITY-Indications");
        this.OriginalValue = this.Value;

        this.Lock();
    }

    /// <summary>
    /// Moves the reading to another point and keeps its number; only an As Left reading may move.
    /// </summary>
    internal void Separate(TestPointId id)
    {
        if (this.ReadingId.PointId.TestId.Stage != CertificateStage.AsLeft)
        {
            throw new DomainValidationException("Separation can be made only on As Left reading");
        }

        this.ReadingId = TestReadingId.Create(id, this.ReadingId.ReadingNo).Value;
    }

    /// <summary>
    /// Get preview of value after round
    /// </summary>
    /// <param name="value">Value to round</param>
    /// <param name="range">Value's weighing range</param>
    /// <param name="tare">Value's tare</param>
    /// <returns>Rounded value</returns>
    public RangedNumeric PreviewValue(decimal value, WeighingRangeId range, RangedNumeric? tare) =>
        this._roundingService.RoundValue<TaredIndicationParams>(value,
            new TaredIndicationParams(tare ?? default(RangedNumeric), range), "REPEATABILITY-Indications");

    /// <summary>
    /// Updates reading value
    /// </summary>
    /// <param name="value">New value</param>
    /// <param name="range">Value's weighing range</param>
    /// <param name="tare">Value's tare</param>
    /// <param name="source">Value source</param>
    /// <param name="changeReason">Value change reason</param>
    public void UpdateValue(decimal value,
        WeighingRangeId range,
        RangedNumeric? tare,
        ValueSource source,
        ValueChangeReason changeReason)
    {
        // A locked reading rejects every update, including one for an ignore or cancellation
        // reason.
        this.ValidateLocked();

        var updatedValue = this.PreviewValue(value, range, tare);

        var oldValue = this.Value;
        this.Value = updatedValue;

        // An unconfirmed reading changed for an ignore or cancellation reason stays unconfirmed;
        // any other change confirms it with the current time.
        DateTimeOffset? confirmTimeStamp =
            !this.IsConfirmed && (changeReason.IsValueChangeIgnoreReason() || changeReason.IsTestCancellationReason())
                ? null
                : this._timeProvider.GetCurrentDateTime();

        // The event carries the old TimeStamp and confirmed flag, because Confirm runs only after
        // the dispatch.
        this.DispatchReadingChangedEvent(source, changeReason, oldValue);

        ValueChanged?.Invoke(this, (Value, source, changeReason).CreateChangedEventArgs());

        // Only an update that does not confirm can move the baseline; a confirming update leaves
        // OriginalValue as it was.
        if (!confirmTimeStamp.HasValue && _setOriginalValueReasons.Contains(changeReason))
        {
            this.OriginalValue = this.Value;
        }

        // Confirm runs last, so the confirmation event and Confirmed handlers come after the
        // change notifications.
        if (confirmTimeStamp.HasValue)
        {
            this.Confirm(confirmTimeStamp.Value);
        }
    }

    /// <summary>
    /// Validate current editing state
    /// </summary>
    private void ValidateLocked()
    {
        if (!this.CanEdit)
        {
            throw new DomainValidationException(
                $"Cannot modify repeatability reading {this.ReadingId} after it has been locked");
        }
    }

    /// <summary>
    /// Lock reading to prevent editing
    /// </summary>
    public void Lock()
    {
        this.Lock(this._timeProvider.GetCurrentDateTime());
    }

    /// <summary>
    /// Lock reading to prevent editing and put timestamp
    /// </summary>
    /// <param name="stamp">Timestamp</param>
    private void Lock(DateTimeOffset stamp)
    {
        // Locking never clears confirmation; an already stamped reading keeps its earlier
        // timestamp and fires no second confirmation.
        this.CanEdit = false;

        // default(DateTimeOffset) means the reading has never been stamped.
        if (this.TimeStamp == default)
        {
            this.Confirm(stamp);
        }
    }

    /// <summary>
    /// Confirm reading
    /// </summary>
    public void Confirm()
    {
        Confirm(this._timeProvider.GetCurrentDateTime());
    }

    /// <summary>
    /// Confirm reading manually
    /// </summary>
    /// <param name="timeStamp">Reading lock time stamp</param>
    private void Confirm(DateTimeOffset timeStamp)
    {
        // Confirming again overwrites the timestamp and dispatches the event again; nothing here
        // stops a repeat confirm.
        this.IsConfirmed = true;
        this.TimeStamp = timeStamp;

        this._dispatcher.Dispatch(new TestIndicationConfirmedEvent
        {
            ReadingId = this.ReadingId,
            TimeStamp = this.TimeStamp
        });

        // Handlers get null event args rather than EventArgs.Empty.
        Confirmed?.Invoke(this, null);
    }

    /// <summary>
    /// Reset confirm to be able modify reading
    /// </summary>
    internal void ResetConfirm()
    {
        // confirm state is always modifiable when we can edit value in general
        this.ValidateLocked();
        // TimeStamp is kept, so a later Lock will not confirm the reading again.
        this.IsConfirmed = false;

        this._dispatcher.Dispatch(new TestIndicationConfirmResetEvent(this.ReadingId));
    }

    /// <summary>
    /// Dispatch reading changed event
    /// </summary>
    /// <param name="source">Event source</param>
    /// <param name="changeReason">Event change reason</param>
    /// <param name="oldValue">Previous value</param>
    private void DispatchReadingChangedEvent(ValueSource source, ValueChangeReason changeReason, RangedNumeric oldValue)
    {
        this._dispatcher.Dispatch(new RepeatabilityTestReadingChangedEvent
        {
            ReadingId = this.ReadingId,
            PreviousIndication = oldValue,
            Indication = this.Value,
            ChangeSource = source,
            ChangeReason = changeReason,
            Timestamp = this.TimeStamp,
            IsConfirmed = this.IsConfirmed
        });
    }
}
