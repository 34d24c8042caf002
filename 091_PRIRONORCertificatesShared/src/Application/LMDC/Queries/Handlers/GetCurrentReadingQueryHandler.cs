/*
 * Answers the current-reading query by awaiting the proxy's current-indication call and returning
 * what it yields as the query's Result. Unlike the sibling handlers, this one is async. It awaits
 * with ConfigureAwait(false), so the continuation does not resume on a captured synchronization
 * context. A null proxy or a null request raises ArgumentNullException rather than producing a
 * failed Result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Services.LMDC;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Queries.Handlers;

public class GetCurrentReadingQueryHandler : IRequestHandler<GetCurrentReadingQuery, Result<DirectConnectionResultDto<IndicationValueDto>, IValidationState>>
{
    private readonly IDirectConnectionProxy _directConnection;

    public GetCurrentReadingQueryHandler(IDirectConnectionProxy directConnection)
    {
        _directConnection = directConnection ?? throw new ArgumentNullException(nameof(directConnection));
    }

    public async Task<Result<DirectConnectionResultDto<IndicationValueDto>, IValidationState>> Handle(GetCurrentReadingQuery request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));
        
        // The handler adds no failure of its own; any validation state in the Result comes from
        // what the proxy call returns.
        return await _directConnection.GetCurrentIndication(cancellationToken)
            .ConfigureAwait(false);
    }
} 
