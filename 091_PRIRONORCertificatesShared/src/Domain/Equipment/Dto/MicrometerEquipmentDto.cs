/*
 * Micrometer record that adds model, tolerance, repeatability and adapter details to the base
 * equipment fields, with Type always reading Micrometer.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Domain.Equipment.Dto;

public record MicrometerEquipmentDto : EquipmentDto
{
    public override EquipmentType Type => EquipmentType.Micrometer;
    public string ModelType { get; init; }
    public decimal Tolerance { get; init; }
    public decimal Repeatability { get; init; }
    public string AdapterSerialNumber { get; init; }
    public string AdapterSupplier { get; init; }
}
