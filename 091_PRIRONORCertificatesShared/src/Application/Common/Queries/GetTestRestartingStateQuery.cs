using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Common.Queries;

/// <summary>
/// Covers restarting only, like GetTestAbandoningStateQuery covers abandoning; each test kind
/// derives its own type so that its own handler answers.
/// </summary>
public record GetTestRestartingStateQuery : IRequest<Result<TestCancellationStateResponse, IValidationState>>
{
    public TestId TestId { get; init; }
}
