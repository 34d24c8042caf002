/*
 * Validates an additional device's view model, adding rules on top of the approval-number length
 * rule that the base validator's constructor has already registered. The serial number,
 * manufacturer and model must be non-blank and at most 50 characters, but only while
 * DeviceDetailsFieldsRequired is true. The other-device description has the same check, but only
 * for the Other type. The asset number gets only a length check. Each failing rule reports a
 * message key string.
 */
using FluentValidation;
using System;
using System.Linq.Expressions;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails
{
    public class AdditionalDeviceViewModelValidator : SystemComponentBaseViewModelValidator<AdditionalDeviceViewModel>
    {
        private const int ManufacturerMaxLength = 50;
        private const int ModelMaxLength = 50;
        private const int OtherDeviceTypeDescription = 50;
        private const int SerialNumberMaxLength = 50;
        private const int AssetNumberMaxLength = 50;

        public AdditionalDeviceViewModelValidator()
        {
            // The rule passes when the field is filled and short enough, or when the flag is
            // false. For example, serial "", manufacturer "M", model "X" makes the flag false, so
            // the blank serial passes.
            RuleFor(x => x.SerialNumber)
                .Must((vm, p) => (!String.IsNullOrWhiteSpace(p) && p.Length <= SerialNumberMaxLength) || !vm.DeviceDetailsFieldsRequired)
                .WithMessage("SystemDetailsSerialNumberRequiredValidation");

            RuleFor(x => x.Manufacturer)
                .Must((vm, p) => (!String.IsNullOrWhiteSpace(p) && p.Length <= ManufacturerMaxLength) || !vm.DeviceDetailsFieldsRequired)
                .WithMessage("SystemDetailsManufecturerRequiredValidation");

            RuleFor(x => x.Model)
                .Must((vm, p) => (!String.IsNullOrWhiteSpace(p) && p.Length <= ModelMaxLength) || !vm.DeviceDetailsFieldsRequired)
                .WithMessage("SystemDetailsModelRequiredValidation");

            // The 50-character limit here comes from the OtherDeviceTypeDescription constant. Any
            // type other than Other makes the rule pass, whatever the description holds.
            RuleFor(x => x.OtherDeviceDescription)
                .Must((vm, p) => (!String.IsNullOrWhiteSpace(p) && p.Length <= OtherDeviceTypeDescription) || vm.Type != PRIRONOR.Certificates.DIM.Models.AdditionalDeviceType.Other)
                .WithMessage("SystemDetailsOtherValidation");

            // A null asset number counts as length 0, so it is accepted; this field is never
            // required.
            RuleFor(x => x.AssetNumber)
                .Must((vm, p) => (p ?? "").Length <= AssetNumberMaxLength)
                .WithMessage("SystemDetailsAssetNumberLengthValidation");
        }
    }
}
