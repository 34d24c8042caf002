/*
 * Answers GetIpcTypesQuery by passing the cancellation token to
 * IElectricalComponentsService.GetIpcTypesAsync and returning its result unchanged. The query
 * carries no data and is not read. The service comes in through the constructor, so the container
 * must be able to supply it.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetIpcTypes
{
    public class GetIpcTypesQueryHandler: IRequestHandler<GetIpcTypesQuery, IpcTypeListDto>
    {
        private readonly IElectricalComponentsService _electricalComponentsService;
        public GetIpcTypesQueryHandler(IElectricalComponentsService electricalComponentsService)
        {
            _electricalComponentsService = electricalComponentsService;
        }

        public async Task<IpcTypeListDto> Handle(GetIpcTypesQuery request, CancellationToken cancellationToken)
        {
            return await _electricalComponentsService.GetIpcTypesAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
