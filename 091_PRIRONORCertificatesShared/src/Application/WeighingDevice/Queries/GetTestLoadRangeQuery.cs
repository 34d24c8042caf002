using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.General;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

/// <summary>
/// Получить диапазон нагрузки для поверки
/// </summary>
public record GetTestLoadRangeQuery()
    : IRequest<Result<TestLoadRangeDto, IValidationState>>;
