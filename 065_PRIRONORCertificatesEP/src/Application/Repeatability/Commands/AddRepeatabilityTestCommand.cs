/*
 * Carries the stage for which a handler creates one more repeatability test.
 */
namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands
{
    using MediatR;

    using PRIRONOR.Certificates.Shared.Enums;

    public class AddRepeatabilityTestCommand : IRequest
    {
        public CertificateStage Stage { get; set; }
    }
}
