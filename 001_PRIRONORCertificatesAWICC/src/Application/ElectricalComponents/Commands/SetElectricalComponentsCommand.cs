/*
 * A MediatR command with no result that carries the complete electrical-components DTO to be
 * applied.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Commands
{
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents;

    public class SetElectricalComponentsCommand : IRequest
    {
        public ElectricalComponentsDto ElectricalComponents { get; set; }
    }
}
