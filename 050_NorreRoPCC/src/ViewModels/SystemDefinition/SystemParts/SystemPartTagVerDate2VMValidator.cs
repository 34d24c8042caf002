/*
 * Requires every identification field of a system part to be non-empty, but only when the part is
 * mandatory. An optional part passes all these rules. Each failure reports a message key rather
 * than display text.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartTagVerDate2VMValidator : MiraCalBaseValidator<SystemPartTagVerDate2VM>
    {
        public SystemPartTagVerDate2VMValidator()
        {
            // NotEmpty rejects null values and empty or whitespace strings. For value types it
            // also rejects the default value.
            RuleFor(x => x.PartNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_PartNumber");
            RuleFor(x => x.SerialNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_SerialNumber");
            RuleFor(x => x.SoftwareVersion).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_SoftwareVersion");
            // The tag key depends on the upper-cased device model. A model containing "TOC" gives
            // RuleReq_Tag, one containing "UNICOND" gives RuleReq_Tag3, and any other gives
            // RuleReq_Tag2. "TOC" is checked first, so a model containing both words gets
            // RuleReq_Tag. For example, "unicond 2250" becomes "UNICOND 2250" and gives
            // RuleReq_Tag3.
            RuleFor(x => x.Tag).NotEmpty().When(vm => vm.Mandatory).WithMessage("{0}",
                vm => vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC")
                    ? "RuleReq_Tag"
                    : vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("UNICOND")
                        ? "RuleReq_Tag3"
                        : "RuleReq_Tag2");
            RuleFor(x => x.LastCalibrated).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_LastCalibrated");
            RuleFor(x => x.CalibrationDue).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_CalibrationDue");
            RuleFor(x => x.ControlFirmwareVersion).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_ControlFirmwareVersion");
            RuleFor(x => x.CommFirmwareVersion).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_CommFirmwareVersion");
            RuleFor(x => x.TOCFirmwareVersion).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_TOCFirmwareVersion");
            RuleFor(x => x.TOCHardwareVersion).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_TOCHardwareVersion");
            RuleFor(x => x.DCSFirmwareVersion).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_DCSFirmwareVersion");
            RuleFor(x => x.USBFirmwareVersion).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_USBFirmwareVersion");
        }
    }
}
