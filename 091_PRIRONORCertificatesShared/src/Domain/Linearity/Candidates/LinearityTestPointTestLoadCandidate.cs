using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;

/// <summary>
/// Candidate exclusively for assigning values to the properties of the entity, will no have hardcoded validations whatsoever.
/// It will be having defaults and implicit conversions to primitive types.
/// </summary>
public record LinearityTestPointTestLoadCandidate : TaredLoadCandidate
{
    /// <summary>
    /// Id of the test point responsible for the capture of the load. 
    /// </summary>
    public TestPointId PointId { get; init; } = default!;
}
