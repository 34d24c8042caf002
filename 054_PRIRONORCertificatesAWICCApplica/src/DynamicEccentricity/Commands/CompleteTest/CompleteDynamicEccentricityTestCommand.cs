using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.CompleteTest
{
    /// <summary>
    /// Command used to complete a single eccentricity test.
    /// </summary>
    /// <param name="Candidate">The candidate for the test that is being completed.</param>
    public record CompleteDynamicEccentricityTestCommand(
        DynamicEccentricityTestCandidate Candidate) : IRequest<Result<Unit, IValidationState>>;
}
