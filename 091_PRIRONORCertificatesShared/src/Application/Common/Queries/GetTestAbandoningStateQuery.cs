/*
 * MediatR request naming a test by TestId; success yields a single TestCancellationStateResponse,
 * failure an IValidationState.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Application.Common.Queries;

public record GetTestAbandoningStateQuery : IRequest<Result<TestCancellationStateResponse, IValidationState>>
{
    public TestId TestId { get; init; }
}
