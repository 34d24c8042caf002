using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

public record DigitalMultimeterEquipmentDto : EquipmentDto
{
    /// <summary>
    /// Type is pinned here. Unset decimals below read as zero, not null.
    /// </summary>
    public override EquipmentType Type => EquipmentType.DigitalMultimeter;
    public string ModelType { get; init; } 
    public decimal VoltageValue { get; init; } 
    public decimal AccuracySpecification { get; init; }
}
