/*
 * Declares lookups of dynamic test ids. The Ecc query pairs each id with a useOnBothConveyors
 * flag, while the Rep query returns bare ids.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Repositories
{
   public interface IDynamicTestsRepository
   {
      Task<IEnumerable<(DynamicTestId testId, bool useOnBothConveyors)>> GetEccTestsIdAndStatus(CancellationToken cancellationToken);
      Task<IEnumerable<DynamicTestId>> GetRepTestsIds(CancellationToken cancellationToken);
   }
}
