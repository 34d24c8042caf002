using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup.Impl;

/// <summary> Class that contains information regarding an as-found eccentricity test set up point </summary>
public class EccentricityTestSetupPointAsFoundInfo : EccentricityTestSetupPointInfo, IEccentricityTestSetupPointAsFoundInfo
{
    /// <inheritdoc/>
    public IReadOnlyCollection<WeightId> UsedWeightIds { get; init; } = new List<WeightId>().AsReadOnly();
}
