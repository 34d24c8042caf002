/*
 * MediatR request for a test by TestId whose success value pairs the abandoning and restarting
 * states in one overview response.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Application.Common.Queries;

public record GetTestCancellationStateQuery : IRequest<Result<TestCancellationStateOverviewResponse, IValidationState>>
{
    public TestId TestId { get; init; }
}
