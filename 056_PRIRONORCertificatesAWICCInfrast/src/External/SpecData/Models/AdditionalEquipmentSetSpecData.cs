using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

/// <summary>
/// The additional equipment of a certificate as its specification data keeps it.
/// </summary>
[Serializable]
public sealed class AdditionalEquipmentSetSpecData
{
    public Collection<AdditionalEquipmentSpecData> EquipmentSet { get; set; } = new Collection<AdditionalEquipmentSpecData>();
}
