/*
 * A parameterless request for every device test, answered with a response or a validation failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Queries
{
    public sealed record GetTestsQuery() : IRequest<Result<GetTestsQueryResponse, IValidationState>>;
}
