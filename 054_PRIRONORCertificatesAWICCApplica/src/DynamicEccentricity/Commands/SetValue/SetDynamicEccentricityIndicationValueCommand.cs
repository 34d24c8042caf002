using System;

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.SetValue;

/// <summary>
///     Команда для сохранения значения визуального эксцентриситета.
/// </summary>
/// <remarks>
///     <note type="note">
///         При этом рассчитываются промежуточные результаты определения массы изделия и определения эксцентриситета.
///     </note>
/// </remarks>
//
// Привязка:
//	+ Weighfixation.web/Pages/DynamicEccentric/Index.razor.cs,
//	  см. метод OnValueChanged.
public record SetDynamicEccentricityIndicationValueCommand(
    // Общие параметры:
    string Stage,
    string ArticleId,
    int ConveyorNumber,

    int LaneNumber,
    Guid IndicationId, // ID цифрового индикатора в указанной дорожке поста.

    // Специфические параметры:
    decimal Value)
: IRequest<Result<Unit, IValidationState>>;
