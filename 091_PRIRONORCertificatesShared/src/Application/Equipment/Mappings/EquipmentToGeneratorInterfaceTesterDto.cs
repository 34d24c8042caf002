/*
 * Exposes generator interface tester mapping as its own typed mapper. The explicit interface Map
 * forwards to the inherited MapGeneratorInterfaceTesterEquipment, and the inherited general Map
 * stays available through the EquipmentDto mapper interface.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Mappings;

using Common = PRIRONOR.Certificates.Common;

public class EquipmentToGeneratorInterfaceTesterDto : EquipmentToEquipmentDtoMapper, ITypeMapper<Common.ArmService.Equipment, GeneratorInterfaceTesterEquipmentDto>
{
    GeneratorInterfaceTesterEquipmentDto ITypeMapper<Common.ArmService.Equipment, GeneratorInterfaceTesterEquipmentDto>.Map(Common.ArmService.Equipment source)
    {
        return MapGeneratorInterfaceTesterEquipment(source);
    }
}
