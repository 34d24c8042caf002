using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;

/// <summary>
/// The devices of the system the certificate's mode calls for (volumetric or coulometric).
/// </summary>
public record GetSystemDevicesQuery : IRequest<Result<GetSystemDevicesResponse, IValidationState>>;
