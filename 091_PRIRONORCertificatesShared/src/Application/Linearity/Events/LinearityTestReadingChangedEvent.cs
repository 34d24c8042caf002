/*
 * Event describing a change to one linearity reading: the new and previous indications, where the
 * value came from, why it changed, and whether it is confirmed.
 */
namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events
{
    using System;
    using DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Types;

    public record LinearityTestReadingChangedEvent
        : IApplicationEvent
    {
        public TestReadingId ReadingId { get; init; }

        public RangedNumeric Indication { get; init; }

        public Enums.ValueSource Source { get; init; }

        public Enums.ValueChangeReason ChangeReason { get; init; }

        public DateTimeOffset? Timestamp { get; init; }

        public bool IsConfirmed { get; init; }

        /// <summary>
        /// Value before the change, so a handler can compare it with Indication.
        /// </summary>
        public RangedNumeric PreviousIndication { get; init; }
    }
}
