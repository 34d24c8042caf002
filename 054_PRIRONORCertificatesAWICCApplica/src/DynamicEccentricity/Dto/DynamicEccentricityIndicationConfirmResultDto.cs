using System;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;

/// <summary>
///     Результат подтверждения значения эксцентриситета и КРП.
/// </summary>
//
// Привязка:
//	+ Weighfixation.web/Pages/DynamicEccentric/Index.razor.cs,
//	  см. метод OnConfirm (и связанные с ним).
public sealed record DynamicEccentricityIndicationConfirmResultDto(
    Guid Id,
    RangedNumeric Value,
    int Position,
    Numeric Error,
    TestResult Result,
    decimal ReferenceWeight,
    bool Confirmed,
    DateTimeOffset Timestamp,
    bool CanUseNextRangeReadability,
    bool CanUsePreviousRangeReadability) : IndicationValueChangeResultDto(Id,
    Value,
    Position,
    Confirmed,
    Timestamp,
    CanUseNextRangeReadability,
    CanUsePreviousRangeReadability);
