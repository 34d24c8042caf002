/*
 * Binds the shared-limit value-change audit to eccentricity readings, passing the reading item to
 * the base and adding no behaviour.
 */
using NorreRo.Acc.ViewModels.Tests;

namespace NorreRo.Acc.Models.DataIntegrity.Eccentricity
{
    internal sealed class EccValueChangeSharedLimitAudit : ValueChangeSharedLimitAudit<EccentricityTestViewModel>
    {
        public EccValueChangeSharedLimitAudit(EccentricityTestViewModel.ReadingItem readingVm)
            : base(readingVm)
        { }
    }
}
