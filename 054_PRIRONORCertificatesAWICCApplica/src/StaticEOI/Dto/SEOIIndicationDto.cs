/*
 * An immutable record for one static test indication: the shared indication fields plus its error,
 * optional MPE and test result.
 */
using System;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;

/// <summary>
/// MPE is nullable, so readers must handle its absence; Id, Value and Position go to IndicationDto.
/// </summary>
public sealed record SEOIIndicationDto(Guid Id,
                                       RangedNumeric Value,
                                       Int32 Position,
                                       Decimal Error,
                                       Decimal? MPE,
                                       TestResult Result)
 : IndicationDto(Id,
 Value,
 Position);
