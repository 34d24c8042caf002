/*
 * Declares validation for the SystemPartTagLocationVM's five string fields: PartNumber,
 * SerialNumber, FirmwareSoftwareVersion, SensorTag and SensorLocation. Each field gets a pair of
 * rules: it must not be empty, and it may hold at most 15 characters. Every rule is gated on the
 * same condition, which checks the root parent of the view model being checked.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PSCR.ViewModels.Customer
    {
    public class SystemPartTagLocationVMValidator : MiraCalBaseValidator<SystemPartTagLocationVM>
        {
        public SystemPartTagLocationVMValidator ()
            {
            // The When guard casts the root parent to CustomerVM and reads its IsModelValid. If
            // the root is not a CustomerVM, the cast and the null-conditional give null and the ??
            // turns that into false. In that case the rule is skipped entirely and no error is
            // reported.
            RuleFor (x => x.PartNumber).NotEmpty ().When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleReq_PartNumber");
            // Length(0, 15) accepts 0 to 15 characters, so a 16-character part number fails with
            // this message. An empty value is left to the NotEmpty rule above.
            RuleFor (x => x.PartNumber).Length (0, 15).When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleMaxLen_PartNumber");
            RuleFor (x => x.SerialNumber).NotEmpty ().When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleReq_SerialNumber");
            RuleFor (x => x.SerialNumber).Length (0, 15).When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleMaxLen_SerialNumber");
            RuleFor (x => x.FirmwareSoftwareVersion).NotEmpty ().When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleReq_FirmwareSoftwareVersion");
            RuleFor (x => x.FirmwareSoftwareVersion).Length (0, 15).When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleMaxLen_FirmwareSoftwareVersion");
            RuleFor (x => x.SensorTag).NotEmpty ().When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleReq_SensorTag");
            RuleFor (x => x.SensorTag).Length (0, 15).When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleMaxLen_SensorTag");
            RuleFor (x => x.SensorLocation).NotEmpty ().When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleReq_SensorLocation");
            RuleFor (x => x.SensorLocation).Length (0, 15).When (vm => (vm.GetRootParent () as CustomerVM)?.IsModelValid ?? false).WithMessage ("RuleMaxLen_SensorLocation");
            }
        }
    }
