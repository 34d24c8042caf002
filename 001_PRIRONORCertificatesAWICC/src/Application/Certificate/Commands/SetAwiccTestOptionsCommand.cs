/*
 * Request carrying the certificate stages and the uncertainty-in-use flag to set, returning no
 * value.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands
{
    public class SetAwiccTestOptionsCommand : IRequest
    {
        public CertificateStages Stages { get; set; }

        public bool IncludeUncertaintyInUse { get; set; }
    }
}
