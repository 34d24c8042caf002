/*
 * Declares validation for a SystemPartTagVM, with one not-empty rule and one maximum-length rule
 * each for PartNumber, SerialNumber, FirmwareSoftwareVersion and SensorTag. Unlike the
 * tag-location validator, it has no SensorLocation rules.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PSCR.ViewModels.Customer
    {
    public class SystemPartTagVMValidator : MiraCalBaseValidator<SystemPartTagVM>
        {
        public SystemPartTagVMValidator ()
            {
            // Each rule runs only when the root parent is a CustomerVM whose IsModelValid is true.
            // Any other root, including none, yields false and skips the rule.
            RuleFor (x => x.PartNumber).NotEmpty ().When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleReq_PartNumber");
            // A value of 15 characters passes and 16 fails. Null and empty strings are handled by
            // the NotEmpty rule above.
            RuleFor (x => x.PartNumber).Length (0, 15).When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleMaxLen_PartNumber");
            RuleFor (x => x.SerialNumber).NotEmpty ().When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleReq_SerialNumber");
            RuleFor (x => x.SerialNumber).Length (0, 15).When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleMaxLen_SerialNumber");
            RuleFor (x => x.FirmwareSoftwareVersion).NotEmpty ().When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleReq_FirmwareSoftwareVersion");
            RuleFor (x => x.FirmwareSoftwareVersion).Length (0, 15).When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleMaxLen_FirmwareSoftwareVersion");
            RuleFor (x => x.SensorTag).NotEmpty ().When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleReq_SensorTag");
            RuleFor (x => x.SensorTag).Length (0, 15).When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleMaxLen_SensorTag");
            }
        }
    }
