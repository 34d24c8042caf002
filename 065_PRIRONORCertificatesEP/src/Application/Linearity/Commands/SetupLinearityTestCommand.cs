/*
 * Request to set up a linearity test for the given certificate stage.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands
{
    public class SetupLinearityTestCommand: IRequest
    {
        public CertificateStage Stage { get; init; }
    }
}
