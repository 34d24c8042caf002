/*
 * Declares FluentValidation rules for SystemPartSoftTagVM. Each of the five text fields must be
 * non-empty, but only while the view model's Mandatory flag is true.
 */
using System.Linq;

using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartSoftTagVMValidator : MiraCalBaseValidator<SystemPartSoftTagVM>
    {
        public SystemPartSoftTagVMValidator()
            : base()
        {
            RuleFor(x => x.Model).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_Model");
            RuleFor(x => x.PartNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_PartNumber");
            RuleFor(x => x.SerialNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_SerialNumber");
            RuleFor(x => x.SoftwareVersion).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_SoftwareVersion");
            // The Tag message depends on the certificate's device model, upper-cased invariantly.
            // If it contains TOC the message is RuleReq_Tag, else if it contains UNICOND it is
            // RuleReq_Tag3, else RuleReq_Tag2. Because TOC is tested first, "toc-unicond" gives
            // RuleReq_Tag.
            RuleFor(x => x.Tag).NotEmpty().When(vm => vm.Mandatory).WithMessage("{0}", vm => (
                vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC")) ? "RuleReq_Tag" : (
                vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("UNICOND")) ? "RuleReq_Tag3" : "RuleReq_Tag2");
        }

    }
}
