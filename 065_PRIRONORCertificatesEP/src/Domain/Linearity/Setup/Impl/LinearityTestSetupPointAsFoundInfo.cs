/*
 * A linearity setup point that also lists the ids of the weights used. The list defaults to empty
 * when an initializer does not set it.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl
{
    public class LinearityTestSetupPointAsFoundInfo : LinearityTestSetupPointInfo, ILinearityTestSetupPointAsFoundInfo
    {
        public IReadOnlyCollection<WeightId> UsedWeightIds { get; init; } = Enumerable.Empty<WeightId>().ToList()
            .AsReadOnly();
    }
}
