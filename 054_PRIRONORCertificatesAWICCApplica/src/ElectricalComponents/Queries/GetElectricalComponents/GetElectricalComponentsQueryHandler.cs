/*
 * Answers the electrical-components query by reading the stored read model, falling back to the
 * spec data service when the repository gives null, and mapping what is found to an
 * ElectricalComponentDto. The steps are chained on the Result that the repository returns, so a
 * failed read passes its validation state straight to the caller without reaching the fallback or
 * the mapper.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetElectricalComponents
{
public class GetElectricalComponentsQueryHandler : IRequestHandler<GetElectricalComponentsQuery, Result<ElectricalComponentDto, IValidationState>>
    {          
        private readonly IAwiccSpecDataService _specDataService;
        private readonly IElectricalComponentsReadModelRepository _electricalComponentsRepository;
        private readonly ITypeMapper _typeMapper;

        public GetElectricalComponentsQueryHandler(        
            IElectricalComponentsReadModelRepository electricalComponentsRepository,
            ITypeMapper typeMapper,
            IAwiccSpecDataService specDataService
            )
        {
            // Each dependency is required, so a missing one makes construction throw
            // ArgumentNullException instead of failing later during a query.
            _electricalComponentsRepository = electricalComponentsRepository ?? throw new ArgumentNullException(nameof(electricalComponentsRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _specDataService = specDataService ?? throw new ArgumentNullException(nameof(specDataService));
        }

        public async Task<Result<ElectricalComponentDto, IValidationState>> Handle(GetElectricalComponentsQuery request, CancellationToken cancellationToken)
        {
            // Only a null read model from the repository triggers the spec data lookup; a non-null
            // one is kept unchanged.
            var electricalComponent = await _electricalComponentsRepository
                .GetElectricalComponentsAsync(cancellationToken)
                .MapIf(
                    ec => ec == null,
                    _ => _specDataService.GetElectricalComponentsAsync(cancellationToken)
                )
                .Map(ec =>
                {
                    // When neither source has data, the result is still a success, carrying a null
                    // DTO rather than a failure.
                    if (ec == null)
                    {
                        return null;
                    }

                    return _typeMapper.Map<Domain.Context.ElectricalComponents.ReadModels.ElectricalComponentReadModel, ElectricalComponentDto>(ec);
                })
                .ConfigureAwait(continueOnCapturedContext: false);

            return electricalComponent;
        }
    }
}
