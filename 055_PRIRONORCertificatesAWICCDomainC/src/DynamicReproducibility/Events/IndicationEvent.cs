using System;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Events
{
    /// <summary>
    /// Represents an indication event with value, range number, timestamp, position, and reason.
    /// </summary>
    /// <param name="Value">Gets the indication value.</param>
    /// <param name="RangeNo">Gets the range number associated with the indication.</param>
    /// <param name="Timestamp">Gets the timestamp of the indication.</param>
    /// <param name="Position">Gets the position index of the indication.</param>
    /// <param name="Reason">Gets the reason for the indication event.</param>
    public sealed record IndicationEvent(RangedNumeric Value, int RangeNo, DateTimeOffset Timestamp, int Position, string? Reason)
    {
    }
}
