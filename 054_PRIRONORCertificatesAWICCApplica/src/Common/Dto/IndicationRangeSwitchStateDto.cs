/*
 * An immutable record with two flags: whether the next or previous range readability may be used.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

public sealed record IndicationRangeSwitchStateDto(bool CanUseNextRangeReadability, bool CanUsePreviousRangeReadability);
