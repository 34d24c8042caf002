/*
 * One pre-test indication, extending the common indication with confirmation, timestamp,
 * range-switch flags and deviation.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

/// <summary>
/// Id, Value and Position go to IndicationDto; IsEnabled defaults to true.
/// </summary>
public record class NAWIControlInstrumentPreTestIndicationDto(
    Guid Id,
    RangedNumeric Value,
    int Position,
    bool Confirmed,
    DateTimeOffset TimeStamp,
    bool CanUsePreviousRange,
    bool CanUseNextRange,
    decimal Deviation,
    bool IsEnabled = true) : IndicationDto(Id, Value, Position);
