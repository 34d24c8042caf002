using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDetails;

/// <summary>
/// GetSystemDetails query.
/// </summary>
public record GetSystemDetailsQuery: IRequest<Result<SystemDevicesDetailsResponse, IValidationState>>;
