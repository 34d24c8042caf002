using NorreRo.Core.Common;
using FluentValidation;

namespace NorreRo.Titrator.ViewModels.MeasuredOvenTemperature
{
    public class MeasuredOvenTemperaturesTestPointValidator : BaseValidator<MeasuredOvenTemperaturesTestPointVM>
    {
        public MeasuredOvenTemperaturesTestPointValidator()
        {
            // Each field has two rule pairs, one for Stromboli and one for the standard wording;
            // exactly one of each pair can fail, so only the message matching IsStromboli is
            // shown.
            RuleFor(x => x.DisplayValue).Must((vm, p) => (p.HasValue || !vm.IsStromboli)).WithMessage(Translations["RuleStromboliDisplayValueReq"])
                .Must((vm, p) => (p.HasValue || vm.IsStromboli)).WithMessage(Translations["RuleDisplayValueReq"])
                .Must((vm, p) => (!p.HasValue || (p.Value >= -999 && p.Value <= 999) || !vm.IsStromboli)).WithMessage(Translations["RuleStromboliDisplayValueRange"])
                .Must((vm, p) => (!p.HasValue || (p.Value >= -999 && p.Value <= 999) || vm.IsStromboli)).WithMessage(Translations["RuleDisplayValueRange"]);

            RuleFor(x => x.ActualValue).Must((vm, p) => (p.HasValue || !vm.IsStromboli)).WithMessage(Translations["RuleStromboliActualValueReq"])
                .Must((vm, p) => (p.HasValue || vm.IsStromboli)).WithMessage(Translations["RuleActualValueReq"])
                .Must((vm, p) => (!p.HasValue || (p.Value >= -999.9 && p.Value <= 999.9) || !vm.IsStromboli)).WithMessage(Translations["RuleStromboliActualValueRange"])
                    .Must((vm, p) => (!p.HasValue || (p.Value >= -999.9 && p.Value <= 999.9) || vm.IsStromboli)).WithMessage(Translations["RuleActualValueRange"]);
        }
    }
}
