/*
 * Builds the value-change view of one indication from a static repeatability test. The handler
 * turns the progress state and range number into a test id, loads the test, and finds the
 * indication whose id matches the query. It then asks the indication mappings for that
 * indication's value change, using the state's conveyor number. Finally it attaches the
 * indication's own values to the result. Each step runs only if the one before succeeded, so the
 * first failure is passed straight to the caller.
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
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetIndicationChanges;

/// <summary>
/// State and RangeNo together pick the test, and Id is compared against each indication's Id.Id.
/// </summary>
public sealed record GetStaticRepeatabilityIndicationChangesQuery(
    StaticTestProgressStateDto State,
    int RangeNo,
    Guid Id) : IRequest<Result<StaticRepeatabilityIndicationValuesChangeResultDto, IValidationState>>;

public sealed class GetStaticRepeatabilityIndicationChangesQueryHandler
    : IRequestHandler<GetStaticRepeatabilityIndicationChangesQuery, Result<StaticRepeatabilityIndicationValuesChangeResultDto, IValidationState>>
{
    /// <summary>
    /// Injected collaborators; the handler keeps no state of its own between requests.
    /// </summary>
    private readonly IStaticRepeatabilityRepository _repository;
    private readonly ITypeMapper _mapper;
    private readonly AwiccIndicationMappings _indicationMappings;

    public GetStaticRepeatabilityIndicationChangesQueryHandler(
        IStaticRepeatabilityRepository repository,
        ITypeMapper mapper,
        AwiccIndicationMappings indicationMappings)
    {
        // Each dependency is checked when the handler is built, so a missing one fails at
        // construction rather than partway through a query.
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        _indicationMappings = indicationMappings ?? throw new ArgumentNullException(nameof(indicationMappings));
    }

    public Task<Result<StaticRepeatabilityIndicationValuesChangeResultDto, IValidationState>> Handle(
        GetStaticRepeatabilityIndicationChangesQuery request,
        CancellationToken cancellationToken)
    {
        // A null request is a caller error and throws; the Result type carries only validation and
        // lookup failures.
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // Bind runs the next step only when the previous Result succeeded, and Map transforms a
        // successful value, so any failure skips the remaining steps.
        return request
            .State
            .ToStaticRepeatabilityTestId(request.RangeNo)
            .Bind(x => _repository.GetAsync(x, cancellationToken))
            .Map(x => x.Execution.Indications)
            .Map(x => x.First(i => i.Id.Id == request.Id))
            .Bind(x => _indicationMappings
                .MapValueChange(x, request.State.ConveyorNumber, cancellationToken)
                .Map(change => change.InStaticRepeatabilityContext(_mapper.Map<StaticRepeatabilityIndication, StaticRepeatabilityIndicationValuesDto>(x))));
    }
}
