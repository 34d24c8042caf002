/*
 * Uses FluentValidation to check a UniCondSensorMeasurementEntity: both its reference sensor and
 * its test sensor must hold a value.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement
{
    /// <summary>
    /// uni-cond校准验证
    /// </summary>
    public class UniCondSensorMeasurementEntityValidation : MiraCalBaseValidator<UniCondSensorMeasurementEntity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UniCondSensorMeasurementEntityValidation"/> class.
        /// </summary>
        public UniCondSensorMeasurementEntityValidation()
        {
            // HasValue is false when no reference sensor is chosen, and the rule then fails with
            // the key "Req_RefSensor".
            RuleFor(x => x.ReferenceSensor)
                    .Must((vm, prop) => prop.HasValue)
                    .WithMessage("Req_RefSensor");

            // Same check for the test sensor, failing with "Req_TestSensor".
            RuleFor(x => x.TestSensor)
                    .Must((vm, prop) => prop.HasValue)
                    .WithMessage("Req_TestSensor");
        }
    }
}
