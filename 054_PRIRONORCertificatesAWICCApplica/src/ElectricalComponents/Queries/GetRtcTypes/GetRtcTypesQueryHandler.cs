/*
 * Answers GetRtcTypesQuery by forwarding the cancellation token to
 * IElectricalComponentsService.GetRtcTypesAsync and returning its array unchanged. The query
 * carries no data and is not read. The service is injected through the constructor and is the only
 * dependency.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetRtcTypes
{
    public class GetRtcTypesQueryHandler : IRequestHandler<GetRtcTypesQuery, string[]>
    {
        private readonly IElectricalComponentsService _electricalComponentsService;
        public GetRtcTypesQueryHandler(
            IElectricalComponentsService electricalComponentsService
           )
        {
            _electricalComponentsService = electricalComponentsService;
        }

        public async Task<string[]> Handle(GetRtcTypesQuery request, CancellationToken cancellationToken)
        {
            return await _electricalComponentsService.GetRtcTypesAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
