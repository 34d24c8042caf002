/*
 * An immutable result record for a confirmed indication in a static test: it extends the shared
 * value-change result with the indication's error, test outcome and reference weight.
 */
using System;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;

/// <summary>
/// The constructor passes seven of its parameters on to IndicationValueChangeResultDto; Error,
/// Result and ReferenceWeight are held only here, and Error is a Numeric, not the Decimal used in
/// SEOIIndicationDto.
/// </summary>
public sealed record SEOIIndicationConfirmResultDto(Guid Id,
                                                    RangedNumeric Value,
                                                    Int32 Position,
                                                    Numeric Error,
                                                    TestResult Result,
                                                    Decimal ReferenceWeight,
                                                    Boolean Confirmed,
                                                    DateTimeOffset Timestamp,
                                                    Boolean CanUseNextRangeReadability,
                                                    Boolean CanUsePreviousRangeReadability)
 : IndicationValueChangeResultDto(Id,
 Value,
 Position,
 Confirmed,
 Timestamp,
 CanUseNextRangeReadability,
 CanUsePreviousRangeReadability);
