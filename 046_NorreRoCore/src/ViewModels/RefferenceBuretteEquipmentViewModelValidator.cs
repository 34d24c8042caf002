/*
 * Validates the reference burette's header fields. The burette type must not be blank. The volume
 * and the uncertainty must each have a value whose text is 1 to 10 and 1 to 15 characters long
 * respectively, so null fails both. Messages are given as keys such as BuretteTypeRequired.
 */
using FluentValidation;

namespace NorreRo.Core.ViewModels
{
    public class RefferenceBuretteEquipmentViewModelValidator : BaseTitratorEquipmentViewModelValidator<ReferenceBuretteViewModel>
    {
        public RefferenceBuretteEquipmentViewModelValidator()
        {
            RuleFor(x => x.BuretteType)
                .Must((vm, p) => !string.IsNullOrWhiteSpace(p))
                .WithMessage("BuretteTypeRequired");

            RuleFor(x => x.Volume)
                .Must((vm, p) => (p.HasValue ? p.Value.ToString() : "").Length >= 1
                    && (p.HasValue ? p.Value.ToString() : "").Length <= 10)
                .WithMessage("BuretteVolumeValidation");

            RuleFor(x => x.Uncertainty)
                .Must((vm, p) => (p.HasValue ? p.Value.ToString() : "").Length >= 1
                    && (p.HasValue ? p.Value.ToString() : "").Length <= 15)
                .WithMessage("BuretteUncertaintyValidation");
        }
    }
}
