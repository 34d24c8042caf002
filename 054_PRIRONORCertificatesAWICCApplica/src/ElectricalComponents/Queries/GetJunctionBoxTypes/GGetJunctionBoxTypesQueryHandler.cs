/*
 * Answers GetJunctionBoxTypesQuery by forwarding the cancellation token to
 * GetJunctionBoxTypesAsync on the electrical components service and returning its array unchanged.
 * The query carries no data and is not read. The service is injected through the constructor.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetJunctionBoxTypes
{
    public class GGetJunctionBoxTypesQueryHandler : IRequestHandler<GetJunctionBoxTypesQuery, string[]>
    {
        private readonly IElectricalComponentsService _electricalComponentsService;
        public GGetJunctionBoxTypesQueryHandler(IElectricalComponentsService electricalComponentsService)
        {
            _electricalComponentsService = electricalComponentsService;
        }

        public async Task<string[]> Handle(GetJunctionBoxTypesQuery request, CancellationToken cancellationToken)
        {
            return await _electricalComponentsService.GetJunctionBoxTypesAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
