/*
 * Gives auditable test readings an eccentricity-specific record type that inherits every member
 * and adds none.
 */
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates
{
    public record AuditableEccentricityTestReadingCandidate : AuditableTestReadingCandidate;
}
