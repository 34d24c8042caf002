/*
 * Asynchronously creates an indication view model from a repeatability reading. The reading can be
 * given as a plain DTO or wrapped in Lockable, and both overloads take a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

using NorreRo.CommonUi.ScreenElements.General;

using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.EP.Screens.Repeatability
{
    public interface IRepeatabilityIndicationViewModelFactory
    {
        Task<IIndicationViewModel> CreateRepeatabilityIndicationViewModel(RepeatabilityTestReadingDto dto, CancellationToken cancellationToken);
        Task<IIndicationViewModel> CreateRepeatabilityIndicationViewModel(Lockable<RepeatabilityTestReadingDto> dto, CancellationToken cancellationToken);
    }
}
