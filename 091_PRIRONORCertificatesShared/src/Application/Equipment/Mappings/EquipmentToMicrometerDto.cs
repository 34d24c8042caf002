/*
 * Typed mapper for micrometers. Its explicit Map, reachable only through the interface, forwards
 * to the inherited MapMicrometer, which needs details XML in the source.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Mappings;

using Common = PRIRONOR.Certificates.Common;

public class EquipmentToMicrometerDto : EquipmentToEquipmentDtoMapper, ITypeMapper<Common.ArmService.Equipment, MicrometerEquipmentDto>
{
    MicrometerEquipmentDto ITypeMapper<Common.ArmService.Equipment, MicrometerEquipmentDto>.Map(Common.ArmService.Equipment source)
    {
        return MapMicrometer(source);
    }
}
