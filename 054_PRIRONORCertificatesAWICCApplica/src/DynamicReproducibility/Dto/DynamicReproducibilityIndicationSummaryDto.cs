using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;

/// <summary>
/// Represent a summary of the reproducibility indication.
/// </summary>
public sealed record DynamicReproducibilityIndicationSummaryDto(DynamicReproducibilityTestIndicationDto Value, IndicationStateDto State);
