using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

public record ReferenceBuretteEquipmentDto : EquipmentDto
{
    public override EquipmentType Type => EquipmentType.ReferenceBurette;
    public string BuretteType { get; init; }
    /// <summary>
    /// All volumes and uncertainties are nullable, so null separates an unrecorded value from zero.
    /// </summary>
    public decimal? Volume { get; init; }
    public decimal? CertifiedVolumeAt10 { get; init; }
    public decimal? CertifiedVolumeAt50 { get; init; }
    public decimal? CertifiedVolumeAt100 { get; init; }
    public decimal? UncertaintyAt10 { get; init; }
    public decimal? UncertaintyAt50 { get; init; }
    public decimal? UncertaintyAt100 { get; init; }
}
