/*
 * Reports whether an SEOI test is stored for a given stage, conveyor and lane. The handler builds
 * a StaticTestId from the request, and only if that succeeds asks the repository whether a test
 * with that id exists. An invalid id therefore comes back as a failure rather than as false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetTestExists;

/// <summary>
/// The positional order here is stage, conveyor, lane, unlike the lane-before-conveyor order
/// StaticTestId.Create takes, so positional construction must keep conveyor second.
/// </summary>
public record GetSEOITestExistsQuery (
        string Stage,
        int ConveyorNumber,
        int LaneNumber)
    : IRequest<Result<bool, IValidationState>>;

public class GetSEOITestExistsQueryHandler(
        ISEOITestRepository seoiRepository,
        ITypeMapper typeMapper
    ) : IRequestHandler<GetSEOITestExistsQuery, Result<bool, IValidationState>>
{

    private readonly ISEOITestRepository _seoiRepository = seoiRepository
                        ?? throw new ArgumentNullException(nameof(seoiRepository));

    private readonly ITypeMapper _mapper = typeMapper
                        ?? throw new ArgumentNullException(nameof(typeMapper));

    public Task<Result<bool, IValidationState>> Handle(GetSEOITestExistsQuery request,
        CancellationToken cancellationToken)
    {
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // The values are read by property name, so the record's parameter order does not change
        // which number becomes lane or conveyor in the id.
        return StaticTestId
               .Create(request.Stage, request.LaneNumber, request.ConveyorNumber)
               .Bind(testId => _seoiRepository.ExistsAsync(testId, cancellationToken));
    }
}
