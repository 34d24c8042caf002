using MediatR;

using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands
{
    /// <summary>
    /// Command that creates the eccentricity test for one certificate stage, when that test is
    /// selected.
    /// </summary>
    public class SetupEccentricityTestCommand : IRequest
    {
        public CertificateStage Stage { get; init; }
    }
}
