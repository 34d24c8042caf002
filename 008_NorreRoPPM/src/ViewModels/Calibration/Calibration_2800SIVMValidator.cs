/*
 * Validator for the calibration view model; its constructor adds no rules.
 */
using NorreRo.Core.Common;

namespace NorreRo.PPM.ViewModels.Calibration
{
    public class Calibration_2800SIVMValidator : MiraCalBaseValidator<Calibration_2800SIVM>
    {
        public Calibration_2800SIVMValidator()
        {
        }
    }
}
