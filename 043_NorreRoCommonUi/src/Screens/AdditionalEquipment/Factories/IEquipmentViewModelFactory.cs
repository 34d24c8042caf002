using System;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.Factories
{
	/// <summary>
	///  A factory notation that creates an EquipmentViewModel.
	/// </summary>
	public interface IEquipmentViewModelFactory
	{
		/// <summary>
		///  Creates a new equipment view model.
		/// </summary>
		/// <param name="equipmentType"> Type of an equipment.</param>
		/// <param name="isMultiSelection"> Determines whether the view model should allow multiple selections or only a single one.</param>
		/// <param name="observer"> A notation that encapsulates reaction to certain events that might be initiated inside the view model.</param>
		/// <returns> The view model with all created sub-elements.</returns>
		EquipmentViewModel CreateEquipment(EquipmentType equipmentType, Boolean isMultiSelection, IEquipmentObserver observer);
	}
}
