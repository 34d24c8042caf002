using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

/// <summary>
/// Получить выделенные для предприятия весовые устройства
/// </summary>
public record GetSelectedWeighingDevicesQuery
    : IRequest<Result<GetSelectedWeighingDevicesResponse, IValidationState>>
{
    /// <summary>
    /// Идентификатор предприятия
    /// </summary>
    public string CustomerId { get; init; }

    /// <summary>
    /// Тип устройства
    /// </summary>
    public DeviceType? Type { get; init; }
}
