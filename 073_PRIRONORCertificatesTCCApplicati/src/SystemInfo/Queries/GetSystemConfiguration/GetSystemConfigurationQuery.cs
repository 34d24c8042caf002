using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemConfiguration;

/// <summary>
/// Query to params from current system configuration.
/// </summary>
public record GetSystemConfigurationQuery
    : IRequest<Result<GetSystemConfigurationResponse, IValidationState>>;
