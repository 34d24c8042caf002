using System.Collections.Generic;

namespace NorreRo.CommonUi.Screens.SelectEquipment.Abstractions
{
	using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
	using NorreRo.CommonUi.Screens.SelectEquipment.Options;

	/// <summary>
	/// Provide interface for departed logic..
	/// </summary>
	public interface ISelectEquipmentService
	{
		/// <summary>
		/// Provide in modal operation for select equipment.
		/// </summary>
		/// <param name="options">Configurations.</param>
		/// <returns>Result of operation.</returns>
		IEnumerable<EquipmentDto> SelectEquipmentInModal(SelectEquipmentOptions options);
	}
}
