using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Common.Attributes;

using Resx = NorreRo.Localization.PPM.Resources;
using NorreRo.Models.PPM;




namespace NorreRo.PPM.ViewModels.Calibration
{
    public class CalibrationConductivity_5000TOCeVMValidator : MiraCalBaseValidator<CalibrationConductivity_5000TOCeVM>
    {
        public CalibrationConductivity_5000TOCeVMValidator()
        {
            // Each rule is checked on its own, so one save attempt can show several messages at
            // once, one per missing field.
            RuleFor(x => x.NextCalibration).NotEmpty().WithMessage(Resx.COMMON.RuleReq_NextCalibration);

            RuleFor(x => x.TestResult).NotEmpty().WithMessage(Resx.COMMON.RuleReq_TestResult);

            // NotEmpty also rejects a type's default value, so if these fields are numeric, a real
            // entry of zero fails the rule the same way a blank does.
            RuleFor(x => x.TOCCalibrationMultM1Value).NotEmpty().WithMessage(Resx.COMMON.RuleReq_TOCCalibrationMultM1Value);
            RuleFor(x => x.TOCCalibrationMultM2Value).NotEmpty().WithMessage(Resx.COMMON.RuleReq_TOCCalibrationMultM2Value);
            RuleFor(x => x.TOCCalibrationAdderA1Value).NotEmpty().WithMessage(Resx.COMMON.RuleReq_TOCCalibrationAdderA1Value);
            RuleFor(x => x.TOCCalibrationAdderA2Value).NotEmpty().WithMessage(Resx.COMMON.RuleReq_TOCCalibrationAdderA2Value);

            // The verification values need the same four checks as the calibration values.
            RuleFor(x => x.TOCVerificationMultM1Value).NotEmpty().WithMessage(Resx.COMMON.RuleReq_TOCVerificationMultM1Value);
            RuleFor(x => x.TOCVerificationMultM2Value).NotEmpty().WithMessage(Resx.COMMON.RuleReq_TOCVerificationMultM2Value);
            RuleFor(x => x.TOCVerificationAdderA1Value).NotEmpty().WithMessage(Resx.COMMON.RuleReq_TOCVerificationAdderA1Value);
            RuleFor(x => x.TOCVerificationAdderA2Value).NotEmpty().WithMessage(Resx.COMMON.RuleReq_TOCVerificationAdderA2Value);

        }
    }
}
