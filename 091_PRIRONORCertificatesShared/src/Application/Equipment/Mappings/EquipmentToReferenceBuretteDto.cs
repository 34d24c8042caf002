/*
 * Typed mapper for reference burettes. Its explicit Map forwards to the inherited
 * MapReferenceBurette, so the same details XML and volume fraction rules apply.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Mappings;

using Common = PRIRONOR.Certificates.Common;

public class EquipmentToReferenceBuretteDto : EquipmentToEquipmentDtoMapper, ITypeMapper<Common.ArmService.Equipment, ReferenceBuretteEquipmentDto>
{
    ReferenceBuretteEquipmentDto ITypeMapper<Common.ArmService.Equipment, ReferenceBuretteEquipmentDto>.Map(Common.ArmService.Equipment source)
    {
        return MapReferenceBurette(source);
    }
}
