/*
 * FluentValidation rules for SystemPartInfoTransmitterUnderTest5000TOCVM. The five text fields
 * must all be filled and be at most 15 characters long. The two calibration dates are only
 * required to be set. Each failure reports its own message key.
 */
using FluentValidation;
#region Using directives


using NorreRo.Core;
using NorreRo.Core.Common;

using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Factories;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;

using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PPM;

using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.Common.Models;

#endregion

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    // SystemPartInfoTransmitterUnderTest5000TOCVM
    public class SystemPartInfoTransmitterUnderTest5000TOCVMValidator : MiraCalBaseValidator<SystemPartInfoTransmitterUnderTest5000TOCVM>
    {
        public SystemPartInfoTransmitterUnderTest5000TOCVMValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only text, and Length(0, 15) caps the
            // length; for example, a 16-character model fails with RuleMaxLen_Model.
            RuleFor(x => x.Model).NotEmpty().WithMessage("RuleReq_Model").Length(0, 15).WithMessage("RuleMaxLen_Model");
            RuleFor(x => x.PartNumber).NotEmpty().WithMessage("RuleReq_PartNumber").Length(0, 15).WithMessage("RuleMaxLen_PartNumber");
            RuleFor(x => x.SerialNumber).NotEmpty().WithMessage("RuleReq_SerialNumber").Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");

            // For a non-text value, NotEmpty also fails when it equals its type's default, so an
            // unset date is rejected.
            RuleFor(x => x.LastCalibrated)
                .NotEmpty().WithMessage("RuleReq_LastCalibrated");

            RuleFor(x => x.CalibrationDue)
                .NotEmpty().WithMessage("RuleReq_CalibrationDue");

            RuleFor(x => x.Tag).NotEmpty().WithMessage("RuleReq_Tag").Length(0, 15).WithMessage("RuleMaxLen_Tag");
            RuleFor(x => x.SoftwareVersion).NotEmpty().WithMessage("RuleReq_SoftwareVersion").Length(0, 15).WithMessage("RuleMaxLen_SoftwareVersion");
        }
    }
}
