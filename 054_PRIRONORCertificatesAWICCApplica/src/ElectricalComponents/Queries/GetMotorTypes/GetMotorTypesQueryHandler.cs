/*
 * Answers GetMotorTypesQuery by passing the cancellation token to
 * IElectricalComponentsService.GetMotorTypesAsync and returning its result unchanged. The query
 * carries no data and is not read. The service comes in through the constructor, so the container
 * must be able to supply it.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetMotorTypes
{
    public class GetMotorTypesQueryHandler: IRequestHandler<GetMotorTypesQuery, MotorTypeListDto>
    {
        private readonly IElectricalComponentsService _electricalComponentsService;
        public GetMotorTypesQueryHandler(IElectricalComponentsService electricalComponentsService)
        {
            _electricalComponentsService = electricalComponentsService;
        }

        public async Task<MotorTypeListDto> Handle(GetMotorTypesQuery request, CancellationToken cancellationToken)
        {
            return await _electricalComponentsService.GetMotorTypesAsync(cancellationToken).ConfigureAwait(false);
        }
    }
}
