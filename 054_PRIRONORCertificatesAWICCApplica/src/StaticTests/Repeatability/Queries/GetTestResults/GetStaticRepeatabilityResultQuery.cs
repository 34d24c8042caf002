/*
 * Finds a static repeatability test from the caller's progress state and a range number, loads it
 * from the repository and maps it to a result DTO. Every step runs inside a Result chain, so the
 * first failure is returned as an IValidationState. The query record carries the inputs, and the
 * handler builds the test id, fetches the test, maps it and then rejects a null mapping, in that
 * order.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetTestResults;

public record GetStaticRepeatabilityResultQuery(
    StaticTestProgressStateDto State,
    int RangeNo) : IRequest<Result<StaticRepeatabilityTestResultDto, IValidationState>>;

public class GetStaticRepeatabilityResultQueryHandler : IRequestHandler<GetStaticRepeatabilityResultQuery, Result<StaticRepeatabilityTestResultDto, IValidationState>>
{
    private readonly IStaticRepeatabilityRepository _repository;
    private readonly ITypeMapper _mapper;

    public GetStaticRepeatabilityResultQueryHandler(IStaticRepeatabilityRepository repository, ITypeMapper mapper)
    {
        _repository = repository ?? throw new System.ArgumentNullException(nameof(repository));
        _mapper = mapper ?? throw new System.ArgumentNullException(nameof(mapper));
    }

    public Task<Result<StaticRepeatabilityTestResultDto, IValidationState>> Handle(GetStaticRepeatabilityResultQuery request,
        CancellationToken cancellationToken)
    {
        if (request is null) throw new System.ArgumentNullException(nameof(request));

        // Each step runs only if the one before it succeeded. If the mapper returns null,
        // EnsureNotNull turns the success into a failure that carries the error from
        // ValidationStateBuilder.Zero.
        return request.State.ToStaticRepeatabilityTestId(request.RangeNo)
            .Bind(testId => _repository.GetAsync(testId, cancellationToken))
            .Map(model => _mapper.Map<StaticRepeatabilityTest, StaticRepeatabilityTestResultDto>(model))
            .EnsureNotNull(ValidationStateBuilder.Zero<StaticRepeatabilityTestResultDto>().Error);
    }
}
