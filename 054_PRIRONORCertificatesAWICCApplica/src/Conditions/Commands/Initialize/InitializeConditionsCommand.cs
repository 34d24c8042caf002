/*
 * An empty MediatR request with no fields, whose handler replies with either Unit on success or an
 * IValidationState on failure.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using CSharpFunctionalExtensions;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.Initialize
{
    public record InitializeConditionsCommand : IRequest<Result<Unit, IValidationState>>
    {
    }
}
