/*
 * Reference burette record that adds type, volume, and certified volume and uncertainty at 10, 50
 * and 100, to the base equipment fields.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

public record ReferenceBuretteEquipmentDto : EquipmentDto
{
    public override EquipmentType Type => EquipmentType.ReferenceBurette;
    /// <summary>
    /// Unlike the init-only properties of the other equipment records, these use set and can change
    /// after construction.
    /// </summary>
    public string BuretteType { get; set; }
    public decimal? Volume { get; set; }
    public decimal? CertifiedVolumeAt10 { get; set; }
    public decimal? CertifiedVolumeAt50 { get; set; }
    public decimal? CertifiedVolumeAt100 { get; set; }
    public decimal? UncertaintyAt10 { get; set; }
    public decimal? UncertaintyAt50 { get; set; }
    public decimal? UncertaintyAt100 { get; set; }
}
