/*
 * Parameterless MediatR requests: one asks for the ElectricalComponentsDto and five ask for the
 * attribute-value sets of load cells, motors, IPCs, RTCs and terminals. They carry no data, so the
 * request type alone selects the handler.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents;

namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries
{
    public class GetElectricalComponentsQuery : IRequest<ElectricalComponentsDto>
    {
    }

    public class GetLoadcellAttributeValuesQuery : IRequest<LoadcellAttributeValues>
    {
    }

    public class GetMotorAttributeValuesQuery : IRequest<MotorAttributeValues>
    {
    }

    public class GetIpcAttributeValuesQuery : IRequest<IpcAttributeValues>
    {
    }

    public class GetRtcAttributeValuesQuery : IRequest<RtcAttributeValues>
    {
    }
	public class GetTerminalAttributeValuesQuery : IRequest<TerminalAttributeValues>
	{
	}
}
