/*
 * Declares a parameterless MediatR request whose Result carries either a ServicesToPerformDto on
 * success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetServicesToPerform;

public record GetServicesToPerformQuery : IRequest<Result<ServicesToPerformDto, IValidationState>>;
