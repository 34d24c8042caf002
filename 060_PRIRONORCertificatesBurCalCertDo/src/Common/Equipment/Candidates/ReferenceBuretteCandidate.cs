/*
 * Input record holding a reference burette's type, an optional volume, and certified volumes and
 * uncertainties at the 10, 50 and 100 points, plus Uncertainty95 kept as double while the others
 * are decimal.
 */
using NorreRo.Common.Domain.Titrators.Equipment.Candidates;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Candidates;

public record ReferenceBuretteCandidate : EquipmentCandidate
{
    public string BuretteType { get; init; }

    public decimal? Volume { get; init; }

    public decimal CertifiedVolumeAt10 { get; init; }

    public decimal CertifiedVolumeAt50 { get; init; }

    public decimal CertifiedVolumeAt100 { get; init; }

    public decimal UncertaintyAt10 { get; init; }

    public decimal UncertaintyAt50 { get; init; }

    public decimal UncertaintyAt100 { get; init; }

    public double Uncertainty95 { get; init; }
}
