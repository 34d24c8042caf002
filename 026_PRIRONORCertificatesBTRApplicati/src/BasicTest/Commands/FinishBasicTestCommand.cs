/*
 * A MediatR request record carrying the basic test finish candidate, answered with Unit on success
 * or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands
{
    public record FinishBasicTestCommand : IRequest<Result<Unit, IValidationState>>
    {
        public BasicTestFinishCandidate Finish { get; init; }
    }
}
