using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

/// <summary>
/// Получить режим отображения состояния весового устройства для web-клиента
/// </summary>
public record GetWeighingDeviceDisplayModeQuery()
    : IRequest<Result<WeighingDeviceDisplayModeResponse, IValidationState>>;
