/*
 * Pairs one dynamic repeatability indication with its indication state in an immutable record that
 * has value equality.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto
{
    public record DynamicRepeatabilityIndicationSummaryDto(
        DynamicRepeatabilityTestIndicationDto Value,
        IndicationStateDto State);
}
