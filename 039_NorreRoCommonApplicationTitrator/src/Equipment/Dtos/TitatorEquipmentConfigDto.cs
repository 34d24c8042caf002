using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.Common.Models;
using FinalEquipmentConfigDto = NorreRo.Common.Application.AdditionalEquipment.Dtos.EquipmentConfigDto;

namespace NorreRo.Common.Application.Titrators.Equipment.Dtos;

/// <summary>
/// Represents the streamlined configuration of a certain titrator equipment.
/// </summary>
public class TitatorEquipmentConfigDto : FinalEquipmentConfigDto
{
    /// <summary>
    /// Gets a read-only collection of tuples representing allowed component types grouped with their corresponding equipment types.
    /// </summary>
    /// <example>
    /// <code>
    /// var groupedAllowedTypes = new ReadOnlyCollection<(IReadOnlyCollection<ComponentType>, EquipmentType)>(new List<(IReadOnlyCollection<ComponentType>, EquipmentType)>
    /// {
    ///     (new List<ComponentType> { ComponentType1, ComponentType2 }, EquipmentTypeA),
    ///     (new List<ComponentType> { ComponentType3 }, EquipmentTypeB)
    /// });
    /// </code>
    /// </example>
    public ReadOnlyCollection<(IReadOnlyCollection<ComponentType> types, EquipmentType equipmentType)> GroupedAllowedTypes { get; init; } = null!;
}
