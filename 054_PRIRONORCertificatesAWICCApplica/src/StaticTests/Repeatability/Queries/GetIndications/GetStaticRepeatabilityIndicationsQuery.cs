/*
 * Lists every indication of a static repeatability test as a summary that also carries the
 * indication's own values. The handler builds the test id from the progress state and range
 * number, loads the test, and passes all its indications to the indication mappings to get
 * summaries for the state's conveyor. Each summary is paired with the indication at the same
 * position, and that indication's values are mapped in. The result is then copied into an array.
 * The first failing step stops the chain, and its error becomes the result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Mappings.Indications;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetIndications;

/// <summary>
/// RangeNo and the state together select one test, whose indications are all returned.
/// </summary>
public sealed record GetStaticRepeatabilityIndicationsQuery(
    StaticTestProgressStateDto State,
    int RangeNo) : IRequest<Result<IReadOnlyCollection<StaticRepeatabilityIndicationSummaryDto>, IValidationState>>;

public sealed class GetStaticRepeatabilityIndicationsQueryHandler
    : IRequestHandler<GetStaticRepeatabilityIndicationsQuery, Result<IReadOnlyCollection<StaticRepeatabilityIndicationSummaryDto>, IValidationState>>
{
    /// <summary>
    /// Dependencies are set once in the constructor and only read after that.
    /// </summary>
    private readonly IStaticRepeatabilityRepository _repository;
    private readonly ITypeMapper _mapper;
    private readonly AwiccIndicationMappings _indicationMappings;

    public GetStaticRepeatabilityIndicationsQueryHandler(
        IStaticRepeatabilityRepository repository,
        ITypeMapper mapper,
        AwiccIndicationMappings indicationMappings)
    {
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        _indicationMappings = indicationMappings ?? throw new ArgumentNullException(nameof(indicationMappings));
    }

    public Task<Result<IReadOnlyCollection<StaticRepeatabilityIndicationSummaryDto>, IValidationState>> Handle(
        GetStaticRepeatabilityIndicationsQuery request,
        CancellationToken cancellationToken)
    {
        // A null request throws, so it never becomes a failed Result.
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // The steps are nested rather than chained flat so the indications loaded from the
        // repository are still in scope when the summaries come back.
        return request
            .State
            .ToStaticRepeatabilityTestId(request.RangeNo)
            .Bind(testId => _repository
                .GetAsync(testId, cancellationToken)
                .Map((Func<StaticRepeatabilityTest, IReadOnlyCollection<StaticRepeatabilityIndication>>)(x => x.Execution.Indications))
                .Bind(indications => _indicationMappings
                    .MapSummary(indications, request.State.ConveyorNumber, cancellationToken)
                    .Map((Func<IEnumerable<IndicationSummaryDto>, IEnumerable<StaticRepeatabilityIndicationSummaryDto>>)(summaries => indications
                        .Zip(summaries, (indication, summary) => summary
                            .InStaticRepeatabilityContext(_mapper.Map<StaticRepeatabilityIndication, StaticRepeatabilityIndicationValuesDto>(indication)))))
                    .Map((Func<IEnumerable<StaticRepeatabilityIndicationSummaryDto>, IReadOnlyCollection<StaticRepeatabilityIndicationSummaryDto>>)(x => x.ToArray()))));
    }
}
