/*
 * Immutable record holding one indication's ranged value, range number, timestamp, position and
 * reason text.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Events;

public record IndicationEventData(RangedNumeric Value, int RangeNo, DateTimeOffset Timestamp, int Position, string Reason);
