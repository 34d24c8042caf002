/*
 * Validates a SystemPartInfoSensorUnderTest4000TOCeVM with the same six rules and messages as the
 * validator for SystemPartInfoSensorUnderTest4000TOCVM. Every field is required, and part number,
 * serial number, tag and software version may hold at most 15 characters.
 */
namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    using FluentValidation;
    using NorreRo.Core.Common;

    public class SystemPartInfoSensorUnderTest4000TOCeVMValidator : MiraCalBaseValidator<SystemPartInfoSensorUnderTest4000TOCeVM>
    {
        public SystemPartInfoSensorUnderTest4000TOCeVMValidator()
        {
            RuleFor(x => x.PartNumber)
                .NotEmpty().WithMessage("RuleReq_PartNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_PartNumber");

            RuleFor(x => x.SerialNumber)
                .NotEmpty().WithMessage("RuleReq_SerialNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");

            RuleFor(x => x.Tag)
                .NotEmpty().WithMessage("RuleReq_Tag")
                .Length(0, 15).WithMessage("RuleMaxLen_Tag");

            // Only presence is checked for the two dates, and nothing here compares them, so a due
            // date before the last calibration still passes.
            RuleFor(x => x.LastCalibrated)
                .NotEmpty().WithMessage("RuleReq_LastCalibrated");

            RuleFor(x => x.CalibrationDue)
                .NotEmpty().WithMessage("RuleReq_CalibrationDue");

            RuleFor(x => x.SoftwareVersion)
                .NotEmpty().WithMessage("RuleReq_SoftwareVersion")
                .Length(0, 15).WithMessage("RuleMaxLen_SoftwareVersion");
        }
    }
}
