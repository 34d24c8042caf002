/*
 * MediatR request that carries a ConditionsDto to its handler, which answers with a Result of Unit
 * on success or an IValidationState failure.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.SetConditions
{
    public record SetConditionsCommand(ConditionsDto Conditions) : 
        IRequest<Result<Unit, IValidationState>>;
}
