using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

/// <summary>
/// Получить самый точный диапазон устройства
/// </summary>
public record GetDeviceFinestRangeQuery()
    : IRequest<Result<DeviceRangeResponse, IValidationState>>;
