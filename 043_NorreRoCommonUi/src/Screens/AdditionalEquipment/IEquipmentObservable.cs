/*
 * Lets an equipment observer be attached and later detached.
 */
namespace NorreRo.CommonUi.Screens.AdditionalEquipment
{
	public interface IEquipmentObservable
	{
		void AttachObserver(IEquipmentObserver indicationObserver);

		void DetachObserver();
	}
}
