/*
 * Pairs a RangedNumeric value and its decimal readability with the range-switch flags record.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

public sealed record IndicationRangeSwitchSummaryDto(RangedNumeric Value, decimal Readability, IndicationRangeSwitchStateDto State);
