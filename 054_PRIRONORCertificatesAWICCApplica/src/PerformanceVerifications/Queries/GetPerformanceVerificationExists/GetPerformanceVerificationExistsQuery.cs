using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Contracts;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Queries.GetPerformanceVerificationExists;

/// <summary>
/// Represents a query to check if a performance verification exists.
/// </summary>
public sealed record GetPerformanceVerificationExistsQuery : IRequest<bool>
{
}

/// <summary>
/// Handles the check whether a performance verification exists.
/// </summary>
public sealed class GetPerformanceVerificationExistsQueryHandler : IRequestHandler<GetPerformanceVerificationExistsQuery, bool>
{
    /// <summary>
    /// The only dependency; existence is answered entirely by the repository.
    /// </summary>
    private readonly IPerformanceVerificationRepository _repository;

    /// <summary>
    /// Initializes a new instance of the <see cref="GetPerformanceVerificationExistsQueryHandler"/> class.
    /// </summary>
    /// <param name="repository">The repository for accessing performance verification data.<see cref="IPerformanceVerificationRepository"/></param>
    public GetPerformanceVerificationExistsQueryHandler(IPerformanceVerificationRepository repository)
    {
        // Fails at construction so a missing registration surfaces before any request.
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
    }

    /// <summary>
    /// Handles the check whether a performance verification exists.
    /// </summary>
    /// <param name="request">The request containing the query parameters.<see cref="GetPerformanceVerificationExistsQuery"/></param>
    /// <param name="cancellationToken">A cancellation token for cancelling the operation.<see cref="CancellationToken"/></param>
    /// <returns>A task representing the asynchronous operation.<see cref="Task{Result}"/></returns>
    public async Task<bool> Handle(GetPerformanceVerificationExistsQuery request,
        CancellationToken cancellationToken) =>
        await _repository.ExistsAsync(cancellationToken)
            .Finally(result => result.IsSuccess && result.Value)
            .ConfigureAwait(false);
}
