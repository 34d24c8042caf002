/*
 * Request carrying the AWICC services, the standard tolerance and the custom-tolerance flag to
 * set; it returns no value to the sender.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands
{
    public class SetAwiccServicesAndTolerancesCommand : IRequest
    {
        public AwiccServices Services { get; set; }

        public AwiccStandardTolerance StandardTolerance { get; set; }

        public bool UseCustomTolerance { get; set; }
    }
}
