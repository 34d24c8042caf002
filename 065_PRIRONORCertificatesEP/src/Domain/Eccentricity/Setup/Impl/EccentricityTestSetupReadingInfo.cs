using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;

/// <summary> Class that contains information regarding an eccentricity test set up reading </summary>
public class EccentricityTestSetupReadingInfo : IEccentricityTestSetupReadingInfo
{
    /// <inheritdoc/>
    public Numeric Value { get; init; }
    /// <inheritdoc/>
    public int PlatterLoc { get; init; }
}
