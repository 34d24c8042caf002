/*
 * Declares loading the tests model for one certificate stage, with an optional cancellation token.
 * It also declares previewing a candidate reading from a repeatability, eccentricity or linearity
 * test as a ranged numeric.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Repositories
{
    public interface ITestsRepository
    {
        Task<TestsModel> GetTestsModel(CertificateStage stage, CancellationToken cancellationToken = default);
        /// <summary>
        /// The three preview overloads differ only in candidate type. Each yields a nullable ranged
        /// numeric, so a preview may produce no value.
        /// </summary>
        Task<RangedNumeric?> PreviewTestReading(RepeatabilityTestReadingCandidate reading, CancellationToken cancellationToken);
        Task<RangedNumeric?> PreviewTestReading(EccentricityTestReadingCandidate reading, CancellationToken cancellationToken);
        Task<RangedNumeric?> PreviewTestReading(LinearityTestPointReadingCandidate reading, CancellationToken cancellationToken);
    }
}
