using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

/// <summary>
/// Получить самый огрубленный диапазон устройства
/// </summary>
public record GetDeviceCoarsestRangeQuery()
    : IRequest<Result<DeviceRangeResponse, IValidationState>>;
