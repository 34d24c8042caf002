/*
 * Requires a certified volume on each burette item: null turns into empty text and fails, and the
 * number's text must be 1 to 10 characters long. The error uses a translated template filled with
 * the item's percentage, such as 10%.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Core.ViewModels
{
    public class ReferenceBuretteItemViewModelValidator : MiraCalBaseChildViewModelValidator<ReferenceBuretteItemViewModel>
    {
        public ReferenceBuretteItemViewModelValidator()
        {
            RuleFor(x => x.CertifiedVolume)
                .Must((vm, p) => (p.HasValue ? p.Value.ToString() : "").Length >= 1
                    && (p.HasValue ? p.Value.ToString() : "").Length <= 10)
                .WithMessage("{0}", vm => string.Format(vm.Translations[ "CertifiedVolumeValidation" ], vm.VolumePercentageFormatted));
        }
    }
}
