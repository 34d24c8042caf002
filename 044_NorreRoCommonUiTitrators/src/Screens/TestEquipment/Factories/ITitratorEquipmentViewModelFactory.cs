/*
 * Creates an EquipmentViewModel for one equipment type from the given component types, with single
 * or multiple selection and an observer to report to.
 */
using PRIRONOR.Certificates.Common.Models;
using NorreRo.CommonUi.Screens.AdditionalEquipment;
using NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using System.Collections.Generic;

namespace NorreRo.CommonUi.Titrators.Screens.TestEquipment.Factories
{
    public interface ITitratorEquipmentViewModelFactory
    {
        EquipmentViewModel CreateEquipment(
           EquipmentType equipmentType,
           IReadOnlyCollection<ComponentType> componentTypes,
           bool isMultiSelection,
           IEquipmentObserver observer);
    }
}
