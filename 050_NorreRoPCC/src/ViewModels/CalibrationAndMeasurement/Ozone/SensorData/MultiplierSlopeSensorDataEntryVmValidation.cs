/*
 * Makes the slope/multiplier entry require a value, with a translated message when it is empty.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone.SensorData
{
    public class MultiplierSlopeSensorDataEntryVmValidation : MiraCalBaseValidator<MultiplierSlopeSensorDataEntryVM>
    {
        public MultiplierSlopeSensorDataEntryVmValidation()
        {
            RuleFor(x => x.Value).Must((vm, val) => val.HasValue).WithMessage(x => x.Translations["RuleReq_AdderOffset_Value"]);
        }
    }
}
