/*
 * Defines FluentValidation rules for AdditionalProceduresViewModel that fail when any of seven
 * procedure properties is null, and each failure carries its own message string.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.ALROLIA.Models;


namespace NorreRo.AlroLia.ViewModels
{
    public class AdditionalProceduresViewModelValidator : MiraCalBaseValidator<AdditionalProceduresViewModel>
    {
        public AdditionalProceduresViewModelValidator()
        {
            // Only nullness is checked, so any non-null value passes. The rules are independent,
            // so every null property adds its own failure rather than stopping at the first.
            RuleFor(x => x.VisualInspection)
                .NotNull()
                .WithMessage("VisualInspectionRequired");

            RuleFor(x => x.Discrimation)
                .NotNull()
                .WithMessage("DiscriminationRequired");

            RuleFor(x => x.TareSettings)
                .NotNull()
                .WithMessage("TareSettingsRequired");

            RuleFor(x => x.Blanking)
                .NotNull()
                .WithMessage("BlankingRequired");

            RuleFor(x => x.Price)
                .NotNull()
                .WithMessage("PriceRequired");

            RuleFor(x => x.Auxillary)
                .NotNull()
                .WithMessage("AuxillaryRequired");

            RuleFor(x => x.ZeroSetting)
                .NotNull()
                .WithMessage("ZeroSettingRequired");
        }
    }
}
