using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;

/// <summary>
/// Получить максимальную нагрузку устройства
/// </summary>
public record GetDeviceMaxCapacityQuery()
    : IRequest<Result<Numeric, IValidationState>>;
