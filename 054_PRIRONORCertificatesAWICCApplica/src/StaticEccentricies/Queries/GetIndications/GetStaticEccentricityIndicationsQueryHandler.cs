/*
 * Answers the indications query in four stages: it turns the progress state into a test id, loads
 * that test's indications from the repository, maps them to summaries for the state's conveyor
 * number, and attaches each indication's own static eccentricity values to its summary. Each stage
 * runs only if the one before succeeded. The first failing stage's validation state becomes the
 * result, so a partial list is never returned.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Mappings.Indications;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetIndications
{
    public sealed class GetStaticEccentricityIndicationsQueryHandler : IRequestHandler<
        GetStaticEccentricityIndicationsQuery,
        Result<IReadOnlyCollection<StaticEccentricityIndicationSummaryDto>, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _repository;
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Builds the shared indication summaries, and the type mapper adds the static eccentricity
        /// values on top of them.
        /// </summary>
        private readonly AwiccIndicationMappings _indicationMappings;

        public GetStaticEccentricityIndicationsQueryHandler(
            IStaticEccentricityRepository repository,
            ITypeMapper mapper,
            AwiccIndicationMappings indicationMappings)
        {
            this._repository =
                // ReSharper disable once ConstantNullCoalescingCondition
                repository ?? throw new ArgumentNullException(nameof(repository));
            this._mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            this._indicationMappings = indicationMappings ??
                                       throw new ArgumentNullException(
                                           nameof(indicationMappings));
        }

        public Task<Result<IReadOnlyCollection<StaticEccentricityIndicationSummaryDto>, IValidationState>>
            Handle(GetStaticEccentricityIndicationsQuery request,
                CancellationToken cancellationToken)
        {
            // A null request throws at once instead of returning a failed Result, and every later
            // error comes back inside the Result.
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Zip pairs each indication with the summary at the same position, so MapSummary has
            // to keep the input order. If it returns fewer summaries, the extra indications are
            // dropped because Zip stops at the shorter sequence. ToArray then materializes the
            // lazy Zip so the returned collection is fixed before it leaves the handler.
            return request.State.ToTestId()
                .Bind(testId =>
                    _repository.GetIndicationsAsync(testId, cancellationToken)
                        .Bind(indications => _indicationMappings
                            .MapSummary(indications, request.State.ConveyorNumber, cancellationToken)
                            .Map(summaries => indications.Zip(summaries,
                                    (indication, summary) => summary
                                        .InStaticEccentricityContext(
                                            _mapper.Map<StaticEccentricityIndicationEssence,
                                                StaticEccentricityIndicationValuesDto>(
                                                indication))))
                            .Map(x => (IReadOnlyCollection<StaticEccentricityIndicationSummaryDto>)x.ToArray())));
        }
    }
}
