using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;

/// <summary>
/// Candidate exclusively for assigning values to the entity of type <see cref="AuditableRestartTest"/>, 
/// will not have any validation whatsoever, any validation should be done in the entity itself.
/// </summary>
public record AuditableRestartLinearityTestCandidate : AuditableRestartTestCandidate;
