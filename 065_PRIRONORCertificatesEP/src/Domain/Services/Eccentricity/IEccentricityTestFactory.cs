/*
 * Asynchronously creates eccentricity test models for a certificate stage, either from a given
 * setup or without one.
 */
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.Shared.Enums;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Domain.Services.Eccentricity
{
    public interface IEccentricityTestFactory
    {
        Task<EccentricityTestModel> CreateTestFromSetup(IEccentricityTestSetupInfo setupInfo, CertificateStage certificateStage, CancellationToken cancellationToken);
        Task<EccentricityTestModel> CreateTest(CertificateStage certificateStage, CancellationToken cancellationToken);
    }
}
