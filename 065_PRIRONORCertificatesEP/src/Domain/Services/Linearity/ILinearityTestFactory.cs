/*
 * Declares asynchronous creation of linearity and sensitivity test models for one certificate
 * stage. Each model is either built from a setup or created without one. Every method takes a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.Shared.Enums;
namespace PRIRONOR.Certificates.EP.Domain.Services.Linearity
{
    public interface ILinearityTestFactory
    {
        Task<LinearityTestModel> CreateLinearityTestFromSetup(ILinearityTestSetupInfo testSetup, CertificateStage certificateStage, CancellationToken cancellationToken);
        /// <summary>
        /// Sensitivity tests have two setup overloads, one for a linearity setup and one for a
        /// sensitivity setup. The compiler picks between them by the static type of the setup
        /// argument.
        /// </summary>
        Task<SensitivityTestModel> CreateSensitivityTestFromSetup(ILinearityTestSetupInfo testSetup, CertificateStage certificateStage, CancellationToken cancellationToken);
        Task<SensitivityTestModel> CreateSensitivityTestFromSetup(ISensitivityTestSetupInfo testSetup, CertificateStage certificateStage, CancellationToken cancellationToken);

        Task<LinearityTestModel> CreateLinearityTest(CertificateStage certificateStage, CancellationToken cancellationToken);
        Task<SensitivityTestModel> CreateSensitivityTest(CertificateStage certificateStage, CancellationToken cancellationToken);

    }
}
