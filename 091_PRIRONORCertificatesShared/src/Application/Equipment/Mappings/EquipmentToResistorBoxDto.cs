/*
 * Typed mapper for resistor boxes. Its explicit interface Map forwards to the inherited
 * MapResistorBox and takes on that method's null check and details XML parsing.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Mappings;

using Common = PRIRONOR.Certificates.Common;

public class EquipmentToResistorBoxDto : EquipmentToEquipmentDtoMapper, ITypeMapper<Common.ArmService.Equipment, ResistorBoxEquipmentDto>
{
    ResistorBoxEquipmentDto ITypeMapper<Common.ArmService.Equipment, ResistorBoxEquipmentDto>.Map(Common.ArmService.Equipment source)
    {
        return MapResistorBox(source);
    }
}
