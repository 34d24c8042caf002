/*
 * Contract for opening one test of each kind, namely repeatability, eccentricity, linearity or
 * sensitivity, by its TestId. Each call is awaitable and takes an optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.EP.Screens.ProgressSummary.Services
{
    public interface ITestsProcessIntegrator
    {
        Task ShowRepeatabilityTest(TestId testNumber, CancellationToken cancellationToken = default);
        Task ShowEccentricityTest(TestId testNumber, CancellationToken cancellationToken = default);
        Task ShowLinearityTest(TestId testNumber, CancellationToken cancellationToken = default);
        Task ShowSensitivityTest(TestId testNumber, CancellationToken cancellationToken = default);
    }
}
