/*
 * Describes equipment selection: whether several items may be chosen, and which equipment types
 * are allowed (null when not set).
 */
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Common.Application.AdditionalEquipment.Dtos;

public class EquipmentConfigDto
{
    public bool IsMultiSelection { get; init; }

    public ReadOnlyCollection<EquipmentType>? AllowedTypes { get; init; }
}
