/*
 * MediatR request carrying a stage string, answered with a bool or an IValidationState failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetAnyTestExists
{
    public record GetAnyTestExistsQuery(string Stage) : IRequest<Result<bool, IValidationState>>;
}
