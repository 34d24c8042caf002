/*
 * Validates a measured oven temperature point's display and actual readings. Both readings are
 * required and range-limited, and every rule exists twice so that the message key matches whether
 * or not the device is a Stromboli.
 */
using NorreRo.Core.Common;
using FluentValidation;

namespace NorreRo.Titrator.ViewModels.MeasuredOvenTemperature
{
    public class MeasuredOvenTemperaturesTestPointValidator : BaseValidator<MeasuredOvenTemperaturesTestPointVM>
    {
        public MeasuredOvenTemperaturesTestPointValidator()
        {
            // The IsStromboli term makes each pair of rules mutually exclusive, so only one
            // message fires per failure. A null value passes both range rules and is reported by
            // the required rules only. Example: a display value of 999.5 is out of range, while
            // -999 and 999 are allowed.
            RuleFor(x => x.DisplayValue).Must((vm, p) => (p.HasValue || !vm.IsStromboli)).WithMessage(LocalizedMessage("RuleStromboliDisplayValueReq"))
                .Must((vm, p) => (p.HasValue || vm.IsStromboli)).WithMessage(LocalizedMessage("RuleDisplayValueReq"))
                .Must((vm, p) => (!p.HasValue || (p.Value >= -999 && p.Value <= 999) || !vm.IsStromboli)).WithMessage(LocalizedMessage("RuleStromboliDisplayValueRange"))
                .Must((vm, p) => (!p.HasValue || (p.Value >= -999 && p.Value <= 999) || vm.IsStromboli)).WithMessage(LocalizedMessage("RuleDisplayValueRange"));

            // Same pattern for the actual value, but with the wider range of ±999.9, so an actual
            // reading of 999.5 passes where the same display reading fails.
            RuleFor(x => x.ActualValue).Must((vm, p) => (p.HasValue || !vm.IsStromboli)).WithMessage(LocalizedMessage("RuleStromboliActualValueReq"))
                .Must((vm, p) => (p.HasValue || vm.IsStromboli)).WithMessage(LocalizedMessage("RuleActualValueReq"))
                .Must((vm, p) => (!p.HasValue || (p.Value >= -999.9 && p.Value <= 999.9) || !vm.IsStromboli)).WithMessage(LocalizedMessage("RuleStromboliActualValueRange"))
                    .Must((vm, p) => (!p.HasValue || (p.Value >= -999.9 && p.Value <= 999.9) || vm.IsStromboli)).WithMessage(LocalizedMessage("RuleActualValueRange"));
        }
    }
}
