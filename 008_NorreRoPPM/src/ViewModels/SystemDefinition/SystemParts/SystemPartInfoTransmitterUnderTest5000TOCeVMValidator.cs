/*
 * Requires all seven transmitter fields of SystemPartInfoTransmitterUnderTest5000TOCeVM without
 * any condition, and caps each of the five text fields at 15 characters.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoTransmitterUnderTest5000TOCeVMValidator : MiraCalBaseValidator<SystemPartInfoTransmitterUnderTest5000TOCeVM>
    {
        public SystemPartInfoTransmitterUnderTest5000TOCeVMValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only text, while Length(0, 15) lets
            // those through. A blank value therefore reports only RuleReq_Model, and a
            // 16-character one only RuleMaxLen_Model.
            RuleFor(x => x.Model).NotEmpty().WithMessage("RuleReq_Model")
                .Length(0, 15).WithMessage("RuleMaxLen_Model");

            RuleFor(x => x.PartNumber).NotEmpty().WithMessage("RuleReq_PartNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_PartNumber");

            RuleFor(x => x.SerialNumber).NotEmpty().WithMessage("RuleReq_SerialNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");

            // For the nullable dates, NotEmpty fails on null and also on default(DateTime).
            RuleFor(x => x.LastCalibrated).NotEmpty().WithMessage("RuleReq_LastCalibrated");
            RuleFor(x => x.CalibrationDue).NotEmpty().WithMessage("RuleReq_CalibrationDue");

            RuleFor(x => x.Tag).NotEmpty().WithMessage("RuleReq_Tag")
                .Length(0, 15).WithMessage("RuleMaxLen_Tag");

            RuleFor(x => x.SoftwareVersion).NotEmpty().WithMessage("RuleReq_SoftwareVersion")
                .Length(0, 15).WithMessage("RuleMaxLen_SoftwareVersion");
        }
    }
}
