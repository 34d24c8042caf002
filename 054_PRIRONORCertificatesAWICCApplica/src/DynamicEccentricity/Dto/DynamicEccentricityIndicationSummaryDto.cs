/*
 * Pairs a dynamic eccentricity test indication with its indication state as one positional record.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;

public record DynamicEccentricityIndicationSummaryDto(DynamicEccentricityTestIndicationDto Value,
    IndicationStateDto State)
{
}
