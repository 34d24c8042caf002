/*
 * Requires all three colorimeter readings and the transmitter reading to have values before the
 * verification view model counts as valid.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone
{
    public class OzoneCalibrationVerificationVmValidation : MiraCalBaseValidator<OzoneCalibrationVerificationVM>
    {
        public OzoneCalibrationVerificationVmValidation()
        {
            // Each rule only checks that a value is present, not its range. The failure text is
            // looked up in the view model's Translations when the message is built.
            RuleFor(x => x.ColorimeterReading1).Must((vm, val) => val.HasValue).WithMessage(x => x.Translations["RuleReq_ColorimeterReading1"]);
            RuleFor(x => x.ColorimeterReading2).Must((vm, val) => val.HasValue).WithMessage(x => x.Translations["RuleReq_ColorimeterReading2"]);
            RuleFor(x => x.ColorimeterReading3).Must((vm, val) => val.HasValue).WithMessage(x => x.Translations["RuleReq_ColorimeterReading3"]);
            RuleFor(x => x.TransmitterReading).Must((vm, val) => val.HasValue).WithMessage(x => x.Translations["RuleReq_TransmitterReading"]);
        }
    }
}
