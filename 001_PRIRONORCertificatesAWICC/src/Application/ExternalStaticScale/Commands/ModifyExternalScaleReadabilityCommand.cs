/*
 * Request that carries a new readability value for the external scale and is sent through MediatR.
 */
#nullable disable
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands
{
    using MediatR;

    public class ModifyExternalScaleReadabilityCommand : IRequest
    {
        public decimal Readability { get; set; }
    }
}
