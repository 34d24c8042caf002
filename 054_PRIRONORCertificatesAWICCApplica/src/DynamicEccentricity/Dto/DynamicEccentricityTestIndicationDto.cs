using System;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;

/// <summary>
///     Индикация эксцентриситета поста эксцентриситета на средней дорожке.
/// </summary>
public sealed record DynamicEccentricityTestIndicationDto(
    Guid Id,
    RangedNumeric Value,
    int Position,
    decimal Error,
    TestResult Result) : IndicationDto(Id, Value, Position);
