using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;

namespace PRIRONOR.Certificates.EP.Application.WeightSets.Queries;

/// <summary>
/// Pharma version of <see cref="GetCmvConfigurationQuery"/>.
/// </summary>
public record GetPharmaCmvConfigurationQuery : GetCmvConfigurationQuery
{
    /// <summary>
    /// Set to true to skip the early return that otherwise applies when imported weight sets are
    /// stored.
    /// </summary>
    public bool ImportCheck { get; init; }
}
