using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

/// <summary>
/// Generator Interface Tester Equipment DTO
/// </summary>
public record GeneratorInterfaceTesterEquipmentDto : EquipmentDto
{
	/// <summary>
	/// Type property
	/// </summary>
	public override EquipmentType Type => EquipmentType.GeneratorInterfaceTester;
}
