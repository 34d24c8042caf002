/*
 * Maps an ArmService Equipment to a BalanceEquipmentDto by handing the source to the inherited
 * MapBalance; because Map is implemented explicitly, it can only be called through an ITypeMapper
 * reference.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Mappings;

public class EquipmentToBalanceDto : EquipmentToEquipmentDtoMapper, ITypeMapper<PRIRONOR.Certificates.Common.ArmService.Equipment, BalanceEquipmentDto>
{
	BalanceEquipmentDto ITypeMapper<PRIRONOR.Certificates.Common.ArmService.Equipment, BalanceEquipmentDto>.Map(PRIRONOR.Certificates.Common.ArmService.Equipment source) => MapBalance(source);
}
