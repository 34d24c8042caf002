/*
 * Pairs a generic indication value-change result with its repeatability values, as
 * InStaticRepeatabilityContext builds it, so callers receive both together.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

public sealed record StaticRepeatabilityIndicationValuesChangeResultDto(
    IndicationValueChangeResultDto Indication,
    StaticRepeatabilityIndicationValuesDto Values
) : IndicationValueChangeResultDto(Indication);
