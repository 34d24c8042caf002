/*
 * Handles the results query by resolving the test id from the progress state, loading the stored
 * static eccentricity record and mapping it to the results DTO through the type mapper. Unlike the
 * completion check, a missing record here ends as a failure, not an empty success.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetResults
{
    public sealed class GetStaticEccentricityResultsQueryHandler : IRequestHandler<
        GetStaticEccentricityResultsQuery,
        Result<StaticEccentricityTestResultsDto, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _repository;
        private readonly ITypeMapper _mapper;

        public GetStaticEccentricityResultsQueryHandler(
            IStaticEccentricityRepository repository,
            ITypeMapper mapper)
        {
            this._repository =
                repository ?? throw new ArgumentNullException(nameof(repository));
            this._mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<StaticEccentricityTestResultsDto, IValidationState>> Handle(
            GetStaticEccentricityResultsQuery request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            // When the repository finds no record, Match yields null, and EnsureNotNull then turns
            // that success into a failure carrying the error from ValidationStateBuilder.Zero for
            // the DTO type. A null returned by the mapper ends the same way, while earlier
            // failures from ToTestId or the repository pass through unchanged.
            return request.State.ToTestId()
                .Bind(testId => _repository.GetStaticEccentricityAsync(testId, cancellationToken))
                .Map(result => result.Match(model => _mapper.Map<StaticEccentricityEssence, StaticEccentricityTestResultsDto>(model), () => null))
                .EnsureNotNull(ValidationStateBuilder.Zero<StaticEccentricityTestResultsDto>().Error);
        }
    }
}
