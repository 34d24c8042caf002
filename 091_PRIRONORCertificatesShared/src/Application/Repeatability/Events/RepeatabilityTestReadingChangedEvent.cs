using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

/// <summary>
/// Domain notification, that some reading value has changed.
/// Should be treated with more storng caution then <see cref="TestReadingChangedEvent"/>,
/// as it affects repeatability test's result calculation.
/// </summary>
public record RepeatabilityTestReadingChangedEvent : IApplicationEvent
{
	/// <summary>
	/// Identifies the reading whose indication changed.
	/// </summary>
	public TestReadingId ReadingId { get; init; }

    /// <summary>
    /// Value after the change. PreviousIndication holds the value before it, so the two give the
    /// difference.
    /// </summary>
    public RangedNumeric Indication { get; init; }

    public ValueSource ChangeSource { get; init; }

    public ValueChangeReason ChangeReason { get; init; }

	/// <summary>
	/// Nullable, so the event may carry no time. Consumers must handle the missing value.
	/// </summary>
	public DateTimeOffset? Timestamp { get; init; }

	/// <summary>
	/// Indicates, if this <see cref="TestReadingChangedEvent"/> is a summary update for
	/// test, test point or test reading - confirmation.
	/// </summary>
	public bool IsConfirmed { get; init; }

    /// <summary>
    /// Provide indication value, that this event has changed, in order to reflect
    /// difference (diff) values.
    /// </summary>
    public RangedNumeric PreviousIndication { get; init; }
}
