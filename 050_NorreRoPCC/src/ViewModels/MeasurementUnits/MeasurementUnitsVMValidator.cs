/*
 * Declares the FluentValidation rule for MeasurementUnitsVM: a calibration due value is required
 * only while IsCalibrationDate is set.
 */
using FluentValidation;
using FluentValidation.Results;
using NorreRo.Core.Common;
using NorreRo.PCC.ViewModels.MeasurementUnits.Parts;

namespace NorreRo.PCC.ViewModels.MeasurementUnits
{
    public class MeasurementUnitsVMValidator : MiraCalBaseValidator<MeasurementUnitsVM>
    {
        public MeasurementUnitsVMValidator()
        {
            // When IsCalibrationDate is false, this rule is skipped entirely.
            RuleFor(x => x.CalibrationDue)
                .NotEmpty()
                .When(vm => vm.IsCalibrationDate)
                .WithMessage("RuleReq_CalibrationDue");
        }
    }
}
