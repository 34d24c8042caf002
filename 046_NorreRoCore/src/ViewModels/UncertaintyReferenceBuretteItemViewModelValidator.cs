/*
 * Checks the certified volume of uncertainty reference burette items, using a message taken from
 * the item's translations.
 */
using NorreRo.Core.Common;
using FluentValidation;

namespace NorreRo.Core.ViewModels
{
    public class UncertaintyReferenceBuretteItemViewModelValidator :
        MiraCalBaseChildViewModelValidator<UncertaintyReferenceBuretteItemViewModel>
    {
        public UncertaintyReferenceBuretteItemViewModelValidator()
        {
            // Null, 0 or negative values fail, and so does anything above 999999999999999. The
            // translated text gets VolumePercentageFormatted in its {0} placeholder.
            RuleFor(item => item.CertifiedVolume)
                .Must((vm, volume) => volume.HasValue && volume > 0 && volume <= 999999999999999L)
                .WithMessage("{0}", vm => string.Format(vm.Translations["UncertaintyCertifiedVolumeValidation"], vm.VolumePercentageFormatted));
        }
    }
}
