/*
 * Answers GetSystemControlTypesQuery by forwarding the cancellation token to
 * GetSystemControlTypesAsync and returning its array unchanged. The state manager acts only on the
 * exact strings "Terminal" and "IPC/RTC" in SystemControl.Type; any other value gets the default
 * lock state.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetSystemControlTypes
{
    public class GetSystemControlTypesQueryHandler: IRequestHandler<GetSystemControlTypesQuery, string[]>
    {
        private readonly IElectricalComponentsService _electricalComponentsService;
        public GetSystemControlTypesQueryHandler(IElectricalComponentsService electricalComponentsService)
        {
            _electricalComponentsService = electricalComponentsService;
        }

        public async Task<string[]> Handle(GetSystemControlTypesQuery request, CancellationToken cancellationToken)
        {
            return await _electricalComponentsService.GetSystemControlTypesAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
