/*
 * Parameterless MediatR request for the motor and VFD choice lists.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetMotorTypes
{
    public class GetMotorTypesQuery : IRequest<MotorTypeListDto>
    {
    
    }
}
