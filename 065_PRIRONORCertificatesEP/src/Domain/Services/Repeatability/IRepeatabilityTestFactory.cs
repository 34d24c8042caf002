/*
 * Declares asynchronous, cancellable creation of repeatability test models in three ways: from a
 * setup for a certificate stage, as a clone of an existing test, or as an additional test for a
 * stage.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.Shared.Enums;
namespace PRIRONOR.Certificates.EP.Domain.Services.Repeatability
{
    public interface IRepeatabilityTestFactory
    {
        Task<RepeatabilityTestModel> CreateTestFromSetup(IRepeatabilityTestSetupInfo testSetup, CertificateStage certificateStage, CancellationToken cancellationToken);

        Task<RepeatabilityTestModel> CloneTest(RepeatabilityTestModel test, CancellationToken cancellationToken);

        Task<RepeatabilityTestModel> CreateAdditionalTest(CertificateStage certificateStage, CancellationToken cancellationToken);
    }
}
