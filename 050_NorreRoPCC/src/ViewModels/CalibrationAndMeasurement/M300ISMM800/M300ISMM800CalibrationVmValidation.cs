/*
 * Requires the M300ISMM800 output count to be entered, and reports the RuleReq_NumberOfOutputs key
 * while it is null.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800
{
    public class M300ISMM800CalibrationVmValidation : MiraCalBaseValidator<M300ISMM800CalibrationVM>
    {
        public M300ISMM800CalibrationVmValidation()
        {
            RuleFor(x => x.NumberOfOutputs)
                .Must((vm, val) => val.HasValue)
                .WithMessage("RuleReq_NumberOfOutputs");
        }
    }
}
