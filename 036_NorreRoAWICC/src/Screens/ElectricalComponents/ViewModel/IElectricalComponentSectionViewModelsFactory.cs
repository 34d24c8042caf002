/*
 * Declares a factory that creates typed section view models, either empty or from a DTO, and takes
 * sections back through ReleaseSection.
 */
namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel
{
    public interface IElectricalComponentSectionViewModelsFactory
    {
        IElectricalComponentSectionViewModel<TDto> CreateSection<TDto>();

        IElectricalComponentSectionViewModel<TDto> CreateSection<TDto>(TDto dto);

        void ReleaseSection(IElectricalComponentSectionViewModel sectionViewModel);
    }
}
