/*
 * Answers GetTerminalTypesQuery by passing the cancellation token to
 * IElectricalComponentsService.GetTerminalTypesAsync and returning its lists unchanged. The query
 * carries no data and is not read. The service comes in through the constructor, so the container
 * must be able to supply it.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetTerminalTypes
{
    public class GetTerminalTypesQueryHandler : IRequestHandler<GetTerminalTypesQuery, TerminalTypeListDto>
    {
        private readonly IElectricalComponentsService _electricalComponentsService;
        public GetTerminalTypesQueryHandler(IElectricalComponentsService electricalComponentsService)
        {
            _electricalComponentsService = electricalComponentsService;
        }
        public async Task<TerminalTypeListDto> Handle(GetTerminalTypesQuery request, CancellationToken cancellationToken)
        {
            return await _electricalComponentsService.GetTerminalTypesAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
