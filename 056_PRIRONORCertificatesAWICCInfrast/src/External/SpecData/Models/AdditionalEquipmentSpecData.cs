namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

/// <summary>
/// One piece of additional equipment in the specification data: its id, number and type name.
/// </summary>
[Serializable]
public sealed class AdditionalEquipmentSpecData
{
    public long Id { get; set; }

    public string? EquipmentNumber { get; set; }

    public string? EquipmentType { get; set; }
}
