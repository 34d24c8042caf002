/*
 * Contract for creating an equipment view model from a type and an observer, and for releasing it
 * afterwards.
 */
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel
{
    public interface IEquipmentViewModelFactory
    {
        EquipmentViewModel CreateEquipment(EquipmentType equipmentType, IEquipmentObserver observer);
        void Release(EquipmentViewModel equipmentViewModel);
    }
}
