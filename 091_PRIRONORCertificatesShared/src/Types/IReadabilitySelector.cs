/*
 * Declares how to choose a position among (Capacity, D) pairs for a given load.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Types
{
    public interface IReadabilitySelector
    {
        int GetReadabilityIndex(IEnumerable<(decimal Capacity, decimal D)> collection, decimal load);
    }
}
