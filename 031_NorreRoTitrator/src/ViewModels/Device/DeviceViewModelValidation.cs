/*
 * Defines the FluentValidation rules for DeviceViewModel, and every failure reports a message key
 * rather than literal text. Some rules apply only when the view model raises a flag, such as the
 * burette combo being visible, the specified volume being enabled or serial-on-glass being
 * enabled. A hidden or disabled field is therefore not checked. The other rules cover required
 * values, maximum lengths, the firmware version format and the certificate's list of allowed
 * models.
 */
using FluentValidation;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Titrator.LookupFiles;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.Device
{
    public class DeviceViewModelValidation : MiraCalBaseValidator<DeviceViewModel>
    {
        public DeviceViewModelValidation()
        {
            // The serial number must be marked as on the glass only when the checkbox is enabled
            // and the titrator settings require it for this model and burette type.
            RuleFor(x => x.IsSerialNoOnGlass).Equal(true).When(x =>
            {
                return x.IsSerialNoOnGlassEnabled && TitratorSettings.IsSettingEnabled(TitratorSettingName.SerialNumberOnGlassRequired, x.Model, x.BuretteType);
            })
            .WithMessage("SerialNoOnGlassDispenSixReq");

            RuleFor(x => x.BuretteType).NotNull().When(x => x.IsBuretteTypeComboVisible)
            .WithMessage("BuretteTypeReq");

            RuleFor(x => x.SpecifiedVolume).NotNull().When(x => x.IsSpecifiedVolumeEnabled)
            .WithMessage("RuleSpecifiedVolumeReq");

            RuleFor(x => x.CurrentCertificate.Device.Model).Must((vm, p) =>
            {
                // The rule passes if any allowed model matches, so an empty allowed list rejects
                // every model.
                return vm.CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x => x.IsModelNameMatch(p));
            }).WithMessage("TitratorModelValidation");

            RuleFor(x => x.WorkOrderNumber).NotEmpty().WithMessage("WorkorderNumberReq")
            .Must((vm, p) =>
            {
                // Null counts as length 0 here, so a missing value is left to the NotEmpty check
                // before it.
                return (p ?? "").Length <= 20;
            }).WithMessage("WorkorderNumberValidation");

            RuleFor(x => x.InstrumentFirmwareVersion).NotEmpty().WithMessage("FirmwareVersionReq")
            .Must((vm, p) =>
            {
                // Null is replaced with an empty string so that IsVersionFormatValid is never
                // called on null.
                return (p ?? "").IsVersionFormatValid();
            }).WithMessage("FirmwareVersionValidation");

            RuleFor(x => x.InterchangeableBoardDetails).Must((vm, p) =>
            {
                // The rule passes when the section is disabled. Otherwise at least one board must
                // have a non-blank SelectedType, which is what Selected checks.
                return !vm.InterchangeableBoardDetailsEnabled || p.Any(x => x.Selected);
            }).WithMessage("AtLeastOneInterchangeableBoardDetailsMustBeSelected");

            RuleFor(x => x.ContactName).Must((vm, p) =>
            {
                return (p ?? "").Length <= 20;
            }).WithMessage("ContactNameValidation");

            RuleFor(x => x.ContactEmail).Must((vm, p) =>
            {
                return (p ?? "").Length <= 50;
            }).WithMessage("ContactEmailValidation");

            RuleFor(x => x.ContactPhone).Must((vm, p) =>
            {
                return (p ?? "").Length <= 15;
            }).WithMessage("ContactPhoneValidation");

            RuleFor(x => x.Memo).Must((vm, p) =>
            {
                return (p ?? "").Length <= 500;
            }).WithMessage("MemoValidation");
        }
    }
}
