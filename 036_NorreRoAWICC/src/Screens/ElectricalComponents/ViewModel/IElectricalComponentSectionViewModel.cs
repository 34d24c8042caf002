/*
 * Declares a section view model with a changeable title and asynchronous initialization. Its
 * covariant generic form also converts the section back into a TDto.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel
{
    public interface IElectricalComponentSectionViewModel : IValidable, IChangeableElement, IDisposable
    {
        IChangeableString SectionTitle { get; }

        Task Initialize(CancellationToken cancellationToken);
    }

    public interface IElectricalComponentSectionViewModel<out TDto> :
        IElectricalComponentSectionViewModel
    {
        TDto ToDto();
    }
}
