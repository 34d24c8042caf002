/*
 * Validates the part and serial numbers of a system part, and makes them strict only when the root
 * parent is a CustomerVM whose IsModelValid is true. Otherwise an empty or over-long part number
 * still fails, but under a message key picked by whether the device model is 3000CS, ignoring
 * case.
 */
using System;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.PSCR.Models;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemPartVMValidator : MiraCalBaseValidator<SystemPartVM>
    {
        public SystemPartVMValidator()
        {
            // An empty value fails both rules under a model-valid root; otherwise a 3000CS device
            // gets RuleReq_PartNumber and other models get RuleReq_Model, so a non-CustomerVM root
            // with "3000cs" fails only the first rule.
            RuleFor(x => x.PartNumber)
                .Must((vm, p) => !string.IsNullOrEmpty(p) || (!((vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false)
                                                              && !string.Equals(vm.CurrentCertificate.Device.Model, "3000CS",
                                                                  StringComparison.CurrentCultureIgnoreCase))).WithMessage("RuleReq_PartNumber")
                .Must((vm, p) => !string.IsNullOrEmpty(p) || (!((vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false)
                                                              && string.Equals(vm.CurrentCertificate.Device.Model, "3000CS",
                                                                  StringComparison.CurrentCultureIgnoreCase))).WithMessage("RuleReq_Model")
                .Length(0, 15)
                .Must((vm, p) => p == null || p.Length <= 15 || (!((vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false)
                                                                 && !string.Equals(vm.CurrentCertificate.Device.Model, "3000CS",
                                                                     StringComparison.CurrentCultureIgnoreCase))).WithMessage("RuleMaxLen_PartNumber")
                .Must((vm, p) => p == null || p.Length <= 15 || (!((vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false)
                                                                 && string.Equals(vm.CurrentCertificate.Device.Model, "3000CS",
                                                                     StringComparison.CurrentCultureIgnoreCase))).WithMessage("RuleMaxLen_Model");

            // Both serial number checks run only under a model-valid CustomerVM root; a null root
            // or another parent type skips them.
            RuleFor(x => x.SerialNumber).NotEmpty().When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).WithMessage("RuleReq_SerialNumber")
                .Length(0, 15).When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).WithMessage("RuleMaxLen_SerialNumber");
        }
    }
}
