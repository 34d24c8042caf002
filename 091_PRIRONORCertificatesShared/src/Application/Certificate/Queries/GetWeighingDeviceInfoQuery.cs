using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Certificate.Queries;

/// <summary>
/// Asks for the certificate's weighing device, locked when it may not be edited.
/// </summary>
public record GetWeighingDeviceInfoQuery()
    : IRequest<Result<Lockable<WeighingDeviceDto>, IValidationState>>;
