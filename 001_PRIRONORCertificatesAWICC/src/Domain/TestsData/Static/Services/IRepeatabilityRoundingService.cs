/*
 * Declares asynchronous, cancellable rounding of a repeatability test's standard deviation, range
 * and indication values. Each call takes the raw decimal and the static test id and returns a
 * Numeric.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services
{
   public interface IRepeatabilityRoundingService
   {
      Task<Numeric> RoundStdDev(decimal value, StaticTestId testId, CancellationToken cancellationToken);
      Task<Numeric> RoundRange(decimal value, StaticTestId testId, CancellationToken cancellationToken);
      Task<Numeric> RoundIndication(decimal value, StaticTestId testId, CancellationToken cancellationToken);
   }
}
