/*
 * Checks device configuration detail view models with FluentValidation: type, chip ID and firmware
 * version are each checked only when the view model's matching Required flag is set, and pass
 * otherwise.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Titrator.ViewModels.Device
{
    public class BaseDeviceConfigurationDetailViewModelValidator<T> : BaseValidator<T>
        where T : BaseDeviceConfigurationDetailViewModel
    {
        public BaseDeviceConfigurationDetailViewModelValidator()
        {
            // The error text is the view model's own message key, inserted through the "{0}"
            // placeholder.
            RuleFor(x => x.SelectedType)
                .Must((vm, p) => vm.TypeRequired ? !string.IsNullOrWhiteSpace(p) : true).WithMessage("{0}",
                    vm => vm.SelectedTypeVaidationMessageKey);

            // Null counts as empty, so a required chip ID must be 1 to 20 characters long; 21
            // characters fail.
            RuleFor(x => x.ChipId)
                .Must((vm, p) => vm.ChipIdRequired ? (p ?? "").Length >= 1 && (p ?? "").Length <= 20 : true)
                .WithMessage("ChipIdValidation");

            // Null is turned into an empty string before IsVersionFormatValid runs.
            RuleFor(x => x.FirmwareVersion)
                .Must((vm, p) => vm.FirmwareVersionRequired ? (p ?? "").IsVersionFormatValid() : true)
                .WithMessage("FirmwareVersionValidation");
        }
    }
}
