// ReSharper disable once CheckNamespace

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

/// <summary>
/// Adds an IsEnabled flag to an indication, which is handed on to the base record's constructor.
/// </summary>
public sealed record StaticRepeatabilityIndicationStateDto(
    bool IsEnabled,
    StaticRepeatabilityIndicationDto Indication
) : StaticRepeatabilityIndicationDto(Indication);
