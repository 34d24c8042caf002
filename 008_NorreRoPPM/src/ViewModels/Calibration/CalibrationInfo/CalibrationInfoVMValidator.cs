/*
 * Rejects calibration info view models whose calibration value is empty.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PPM.ViewModels.Calibration.CalibrationInfo
{
    public class CalibrationInfoVMValidator : MiraCalBaseValidator<CalibrationInfoVM>
    {
        public CalibrationInfoVMValidator()
        {
            // Error text appends each instance's Name to a fixed prefix.
            RuleFor(x => x.CalibrationValue).NotEmpty().WithMessage("{0}", vm => "RuleReq_Value_" + vm.Name);
        }


    }
}
