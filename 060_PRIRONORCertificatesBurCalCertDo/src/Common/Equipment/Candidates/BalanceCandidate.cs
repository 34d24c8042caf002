/*
 * Input record carrying a balance's model type alongside the shared equipment candidate data.
 */
using NorreRo.Common.Domain.Titrators.Equipment.Candidates;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Candidates;

public record BalanceCandidate : EquipmentCandidate
{
    public string ModelType { get; init; }
}
