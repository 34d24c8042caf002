using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;

/// <summary>
/// Candidate exclusively for assigning values to the entity of type <see cref="AuditableAbandonTest"/>, 
/// will not have any validation whatsoever, any validation should be done in the entity itself.
/// </summary>
public record AuditableAbandonEccentricityTestCandidate : AuditableAbandonTestCandidate;
