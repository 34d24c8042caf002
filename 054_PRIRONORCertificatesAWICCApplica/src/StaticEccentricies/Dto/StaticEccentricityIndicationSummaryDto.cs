/*
 * Immutable summary of a static eccentricity indication that adds confirmation, timing,
 * readability, deviation and result data to a base indication.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

using System;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

/// <summary>
/// Id, Value and Position are passed to the IndicationDto base, and record equality also compares
/// the added fields.
/// </summary>
public record StaticEccentricityIndicationSummaryDto(
	Guid Id,
	RangedNumeric Value,
    int Position,
    bool Confirmed,
    DateTimeOffset Timestamp,
    bool CanUseNextRangeReadability,
    bool CanUsePreviousRangeReadability,
    decimal DeviationFromCenter,
    decimal ErrorFromLoad,
    TestResult Result
) : IndicationDto(Id, Value, Position);
