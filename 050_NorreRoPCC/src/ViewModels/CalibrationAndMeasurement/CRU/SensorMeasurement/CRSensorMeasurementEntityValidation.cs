/*
 * FluentValidation rules for a conductivity/resistivity row: both the reference and the test
 * reading must have a value, otherwise the message Req_RefSensor or Req_TestSensor is reported; a
 * reading of zero passes.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement
{
    public class CRSensorMeasurementEntityValidation : MiraCalBaseValidator<CRSensorMeasurementEntity>
    {
        public CRSensorMeasurementEntityValidation()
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
