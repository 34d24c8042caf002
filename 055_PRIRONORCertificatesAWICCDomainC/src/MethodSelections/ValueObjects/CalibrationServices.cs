using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValidationErrors;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// Calibrations that may be performed: the dynamic calibration is required.
    /// </summary>
    public sealed class CalibrationServices : CalibrationServicesEssence
    {
        private CalibrationServices() { }

        private CalibrationServices(bool dynamicCalibration, bool staticCalibration)
            : base(dynamicCalibration, staticCalibration) { }

        public static Result<CalibrationServices, IValidationState> Create(CalibrationServicesEssence essence)
        {
            if (essence == null) throw new ArgumentNullException(nameof(essence));

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(!essence.DynamicCalibration.Value,
                    MethodSelectionErrors.DynamicCalibrationRequired(nameof(DynamicCalibration)))
                .Map(() => new CalibrationServices(essence.DynamicCalibration.Value, essence.StaticCalibration));
        }
    }
}
