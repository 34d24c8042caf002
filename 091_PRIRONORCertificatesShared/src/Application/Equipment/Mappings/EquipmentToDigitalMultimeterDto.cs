/*
 * Maps an ArmService Equipment to a DigitalMultimeterEquipmentDto by passing the source to the
 * inherited MapDigitalMultimeter; because Map is implemented explicitly, callers reach it only
 * through the ITypeMapper interface.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Mappings;

public class EquipmentToDigitalMultimeterDto : EquipmentToEquipmentDtoMapper, ITypeMapper<PRIRONOR.Certificates.Common.ArmService.Equipment, DigitalMultimeterEquipmentDto>
{
	DigitalMultimeterEquipmentDto ITypeMapper<PRIRONOR.Certificates.Common.ArmService.Equipment, DigitalMultimeterEquipmentDto>.Map(PRIRONOR.Certificates.Common.ArmService.Equipment source) => MapDigitalMultimeter(source);
}
