/*
 * MediatR request carrying a nullable decimal, a test type string and a conveyor number, answered
 * with a nullable decimal or an IValidationState failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetRoundedTestLoadValue
{
    public record GetRoundedTestLoadValueQuery(decimal? Value, string AwiccTestType, int ConveyorNumber) : IRequest<Result<decimal?, IValidationState>>;
}
