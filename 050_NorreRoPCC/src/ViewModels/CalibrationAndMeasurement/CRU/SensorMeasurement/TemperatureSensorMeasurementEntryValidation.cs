/*
 * Validation rules for the temperature row: both readings are required, and Req_RefSensor or
 * Req_TestSensor is reported when one is missing, the same rules as for the
 * conductivity/resistivity row.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement
{
    public class TemperatureSensorMeasurementEntryValidation : MiraCalBaseValidator<TemperatureSensorMeasurementEntry>
    {
        public TemperatureSensorMeasurementEntryValidation()
        {
            RuleFor(x => x.ReferenceSensor)
                .Must((vm, prop) => prop != null)
                .WithMessage("Req_RefSensor");

            RuleFor(x => x.TestSensor)
                .Must((vm, prop) => prop != null)
                .WithMessage("Req_TestSensor");
        }
    }
}
