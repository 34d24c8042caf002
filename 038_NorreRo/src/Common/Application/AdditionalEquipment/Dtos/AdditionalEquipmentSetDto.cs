/*
 * Holds an optional equipment set and a flag saying whether to keep it for the next certificate.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

namespace NorreRo.Common.Application.AdditionalEquipment.Dtos;

public class AdditionalEquipmentSetDto
{
    public IReadOnlyCollection<EquipmentDto>? EquipmentSet { get; set; }

    public bool StoreForNextCertificate { get; set; }
}
