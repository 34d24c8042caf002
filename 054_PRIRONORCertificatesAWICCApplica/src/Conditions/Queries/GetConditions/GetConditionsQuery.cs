/*
 * A parameterless MediatR request whose handler returns either a conditions DTO or a validation
 * state on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetConditions
{
    public record GetConditionsQuery() : IRequest<Result<ConditionsDto, IValidationState>>;
}
