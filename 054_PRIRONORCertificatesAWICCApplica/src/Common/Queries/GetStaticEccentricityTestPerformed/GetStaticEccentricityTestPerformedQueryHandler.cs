/*
 * Answers the query with true or false by asking the static eccentricity read-model repository
 * whether any test exists. The query carries no data, so the handler only forwards the
 * cancellation token and returns the repository's answer unchanged.
 */
using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetStaticEccentricityTestPerformed;

/// <summary>
/// Query Handler
/// </summary>
public record GetStaticEccentricityTestPerformedQueryHandler
    : IRequestHandler<GetStaticEccentricityTestPerformedQuery, bool>
{
    /// <summary>
    /// Read-model repository whose AnyTestExists result is the whole answer to the query.
    /// </summary>
    private readonly IStaticEccentricityReadModelRepository _entityRepository;

    /// <summary>
    /// Query Handler
    /// </summary>
    /// <param name="entityRepository">entity Repository</param>
    public GetStaticEccentricityTestPerformedQueryHandler(IStaticEccentricityReadModelRepository entityRepository)
    {
        // A null repository fails here with ArgumentNullException at construction, not later when
        // the query is handled.
        _entityRepository =
                    entityRepository ?? throw new ArgumentNullException(nameof(entityRepository));
    }
    
    /// <summary>
    /// Handle
    /// </summary>
    /// <param name="request">request</param>
    /// <param name="cancellationToken">cancellationToken</param>
    /// <returns></returns>
    public async Task<bool> Handle(GetStaticEccentricityTestPerformedQuery request, CancellationToken cancellationToken)
        => await _entityRepository.AnyTestExists(cancellationToken)
                        .ConfigureAwait(false);
}
