/*
 * Answers GetLoadcellTypesQuery by passing the cancellation token to
 * IElectricalComponentsService.GetLoadcellTypesAsync and returning the resulting lists unchanged.
 * The query carries no data and is not read. The service is injected through the constructor and
 * is the only dependency.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetLoadcellTypes
{
    public class GetLoadcellTypesQueryHandler : IRequestHandler<GetLoadcellTypesQuery, LoadcellTypeListDto>
    {
        private readonly IElectricalComponentsService _electricalComponentsService;
        public GetLoadcellTypesQueryHandler(IElectricalComponentsService electricalComponentsService)
        {
            _electricalComponentsService = electricalComponentsService;
        }

        public async Task<LoadcellTypeListDto> Handle(GetLoadcellTypesQuery request, CancellationToken cancellationToken)
        {
            return await _electricalComponentsService.GetLoadcellTypesAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
