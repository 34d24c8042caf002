/*
 * Setup point with a ranged load and a tare flag, both set only during initialization.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;

public class EccentricityTestSetupPointInfo: IEccentricityTestSetupPointInfo
{
    public RangedNumeric Load { get; init; }
    public bool UseTare { get; init; }
}
