/*
 * Immutable record of one audited indication: value, range number, timestamp, position and reason.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

public record class NAWIAuditIndicationDto(decimal Value, int RangeNo, DateTimeOffset TimeStamp, int Position, string Reason);
