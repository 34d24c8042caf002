/*
 * Describes one repeatability indication: the shared indication fields plus its computed values
 * and confirmation time.
 */
using System;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

/// <summary>
/// Base is handed on to the IndicationDto constructor.
/// </summary>
public record StaticRepeatabilityIndicationDto(
    IndicationDto Base,
    StaticRepeatabilityIndicationValuesDto Values,
    bool Confirmed,
    DateTimeOffset ConfirmTimestamp
) : IndicationDto(Base);
