/*
 * A plain linearity setup point with a load and an optional tare. Its values are checked only when
 * a setup info runs the points validator.
 */
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl
{
    public class LinearityTestSetupPointInfo : ILinearityTestSetupPointInfo
    {
        public RangedNumeric Load { get; init; }
        public RangedNumeric? Tare { get; init; }
    }
}
