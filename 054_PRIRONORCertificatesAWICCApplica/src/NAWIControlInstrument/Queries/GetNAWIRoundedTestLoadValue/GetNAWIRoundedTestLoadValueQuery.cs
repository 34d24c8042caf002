/*
 * Request carrying the load value to round; though nullable, the handler requires it to be set.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIRoundedTestLoadValue
{
    public record GetNAWIRoundedTestLoadValueQuery(decimal? Value) : IRequest<Result<decimal, IValidationState>>;
}
