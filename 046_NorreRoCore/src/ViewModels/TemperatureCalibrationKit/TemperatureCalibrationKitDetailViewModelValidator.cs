/*
 * FluentValidation rules for one calibration row. Each rule reads the row's own bounds and, for
 * the count and uniqueness checks, the parent's Details list, so one row's result can change when
 * its sibling rows change.
 */
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels.TemperatureCalibrationKit
{
    public class TemperatureCalibrationKitDetailViewModelValidator : MiraCalBaseEquipmentDetailValidator<TemperatureCalibrationKitDetail>
    {
        public TemperatureCalibrationKitDetailViewModelValidator()
        {
            // The count check reads the parent's whole list, so once a fourth row exists, every
            // row with a nominal fails it.
            RuleFor(x => x.Nominal)
                .NotNull()
                .WithMessage("TemperatureCalibrationKitNominalRequired")
                .NotEmpty()
                .WithMessage("TemperatureCalibrationKitNominalRequired")
                .Must((vm, x) => vm.IsValueInRange(x, vm.RangeMinValue))
                .WithMessage("TemperatureCalibrationKitNominalMustBeInRange")
                .Must((vm, x) => ((TemperatureCalibrationKitViewModel)vm.ParentViewModel).Details.Count <= 3)
                .WithMessage("TemperatureCalibrationKitMaxCountExceeded");

            RuleFor(x => x.Conventional)
                .NotNull()
                .WithMessage("TemperatureCalibrationKitConventionalRequired")
                .NotEmpty()
                .WithMessage("TemperatureCalibrationKitConventionalRequired")
                .Must((vm, x) => vm.IsValueInRange(x, vm.RangeMinValue))
                .WithMessage("TemperatureCalibrationKitConventionalMustBeInRange");

            // Uncertainty and Deviation have no required check. A null value is read as 0 and
            // passes both range rules.
            RuleFor(x => x.Uncertainty)
                .Must((vm, x) => vm.IsValueInRange(x, vm.UncertaintyMinValue))
                .WithMessage("TemperatureCalibrationKitUncertanityMustBeInRange");

            RuleFor(x => x.Deviation)
                .Must((vm, x) => vm.IsValueInRange(x, vm.RangeMinValue))
                .WithMessage("TemperatureCalibrationKitDeviationMustBeInRange");

            // The count includes this row itself, so 1 is the normal result. If two rows have
            // nominals that are almost equal, both rows fail.
            RuleFor(x => x.Nominal)
                .Must((vm, x) => ((TemperatureCalibrationKitViewModel)vm.ParentViewModel).Details.Count(d => d.Nominal.AlmostEqual(x)) <= 1)
                .WithMessage("TemperatureCalibrationKitNominalUnique");
        }
    }
}
