/*
 * Reference burette item with no added members. Both constructors pass straight to
 * ReferenceBuretteItemViewModel, one wrapping a stored detail and the other building an item from
 * order, volume percentage and unit.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    public class UncertaintyReferenceBuretteItemViewModel : ReferenceBuretteItemViewModel
    {
        public UncertaintyReferenceBuretteItemViewModel(ReferenceBuretteViewModel viewModel, ReferenceBuretteEquipmentDetail equipmentDetail) : base(viewModel, equipmentDetail)
        {
        }

        public UncertaintyReferenceBuretteItemViewModel(ReferenceBuretteViewModel viewModel, int order, double volumePercentage, VolumeUnit volumeUnitOfMeasure) : base(viewModel, order, volumePercentage, volumeUnitOfMeasure)
        {
        }
    }
}
