using NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment
{
	/// <summary>
	///  An abstraction that observe changes of equipment selections.
	/// </summary>
	public interface IEquipmentObserver
	{
		/// <summary>
		///  Equipment selection has been changed.
		/// </summary>
		/// <param name="vm"> Final state of the view model</param>
		Task EquipmentSelectionChanged(EquipmentViewModel vm);

		/// <summary>
		///  Single equipment has been discarded.
		/// </summary>
		/// <param name="vm"> Final state of the view model.</param>
		/// <param name="discardedElement"> Equipment which has been discarded.</param>
		Task SingleEquipmentDiscarded(EquipmentViewModel vm, EquipmentDto discardedElement);
	}
}
