using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

/// <summary>
/// Получить следующий диапазон
/// </summary>
public record GetNextRangeQuery
    : IRequest<Result<WeighingRangeDto, IValidationState>>
{
    /// <summary>
    /// Идентификатор диапазона
    /// </summary>
    public WeighingRangeId RangeId { get; init; }

    /// <summary>
    /// Значение нагрузки
    /// </summary>
    public decimal? Value { get; init; }
}
