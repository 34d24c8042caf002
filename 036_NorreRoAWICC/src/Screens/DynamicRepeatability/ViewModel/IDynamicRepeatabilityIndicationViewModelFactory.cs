/*
 * Creates a dynamic repeatability indication view model from its DTO, indication state and unit of
 * measure. Release takes a created view model back.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;

namespace NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel
{
    public interface IDynamicRepeatabilityIndicationViewModelFactory
    {
        DynamicRepeatabilityIndicationViewModel CreateIndication(
            DynamicRepeatabilityTestIndicationDto dto, 
            IndicationStateDto state, 
            string unitOfMeasure);

        void Release(DynamicRepeatabilityIndicationViewModel dynamicRepeatabilityIndicationViewModel);
    }
}
