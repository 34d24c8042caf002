/*
 * FluentValidation rules for SystemPartTagDate2VM. Every rule applies only while Mandatory is
 * true, and an empty or whitespace string or a null date fails.
 */
using System.Linq;

using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartTagDate2VMValidator : MiraCalBaseValidator<SystemPartTagDate2VM>
    {
        public SystemPartTagDate2VMValidator()
            : base()
        {
            RuleFor(x => x.PartNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_PartNumber");
            RuleFor(x => x.SerialNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_SerialNumber");
            // Uses the same device-model choice as the soft-tag validator: TOC is checked before
            // UNICOND, otherwise the message is RuleReq_Tag2.
            RuleFor(x => x.Tag).NotEmpty().When(vm => vm.Mandatory).WithMessage("{0}", vm => (
                vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC")) ? "RuleReq_Tag" : (
                vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("UNICOND")) ? "RuleReq_Tag3" : "RuleReq_Tag2");
            // For these DateTime? properties NotEmpty fails on null, so both calibration dates
            // must be set when the part is mandatory.
            RuleFor(x => x.LastCalibrated).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_LastCalibrated");
            RuleFor(x => x.CalibrationDue).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_CalibrationDue");
        }

    }
}
