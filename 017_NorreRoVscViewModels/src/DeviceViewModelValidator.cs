/*
 * Declares the FluentValidation rules for the device screen's view model. Each rule names a
 * property, the checks on it, and the message returned when a check fails. Load cell and indicator
 * identity fields must be non-null, while approval numbers and capacity are only length-capped.
 * Each peripheral slot is all-or-nothing: once any of its four fields is non-empty, the other
 * three become required. Every cap is 50 characters except the type fields at 20, and platform
 * verification is demanded only for Mexico certificates.
 */
namespace NorreRo.Vsc.ViewModels
{
    using FluentValidation;
    using NorreRo.Core.Common;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.VSC.Models;

    public class DeviceViewModelValidator : MiraCalBaseValidator<DeviceViewModel>
    {
        public DeviceViewModelValidator()
        {
            // Length(0, 50) lets null through in FluentValidation, so this field is optional and
            // only its size is checked; a 51-character value fails with
            // PlatformApprovalNumberLength.
            this.RuleFor(x => x.PlatformApprovalNumber)
                .Length(0, 50)
                .WithMessage("PlatformApprovalNumberLength");

            // NotNull rejects only null: an empty string passes it and also passes the 0 to 50
            // length check, so "required" here means assigned, not filled in.
            this.RuleFor(x => x.LoadCellManufacturer)
                .NotNull().WithMessage("LoadCellManufacturerRequired")
                .Length(0, 50).WithMessage("LoadCellManufacturerLength");

            this.RuleFor(x => x.LoadCellModel)
               .NotNull().WithMessage("LoadCellModelRequired")
               .Length(0, 50).WithMessage("LoadCellModelLength");

            // Type fields allow 20 characters, not the 50 used by the other length checks in this
            // validator.
            this.RuleFor(x => x.CustomLoadCellType)
                .NotNull().WithMessage("LoadCellTypeRequired")
                .Length(0, 20).WithMessage("LoadCellTypeLength");

            this.RuleFor(x => x.IndicatorSerialNumber)
               .NotNull().WithMessage("IndicatorSerialNumberRequired")
               .Length(0, 50).WithMessage("IndicatorSerialNumberLength");

            this.RuleFor(x => x.IndicatorManufacturer)
                .NotNull().WithMessage("IndicatorManufacturerRequired")
                .Length(0, 50).WithMessage("IndicatorManufacturerLength");

            this.RuleFor(x => x.IndicatorModel)
               .NotNull().WithMessage("IndicatorModelRequired")
               .Length(0, 50).WithMessage("IndicatorModelLength");

            this.RuleFor(x => x.IndicatorApprovalNumber)
                .Length(0, 50)
                .WithMessage("IndicatorApprovalNumberLength");

            this.RuleFor(x => x.IndicatorCapacity)
                .Length(0, 50)
                .WithMessage("IndicatorCapacityLength");

            // When is placed after NotNull, so the condition gates only the required check, and
            // Length still runs on every value. The condition tests the other three peripheral 1
            // fields with IsNullOrEmpty: with Model set to "A" and SerialNumber null, this fails
            // with Peripheral1SerialNumberRequired, while four null or empty fields pass.
            this.RuleFor(x => x.Peripheral1SerialNumber)
                .NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral1Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral1Model) || !string.IsNullOrEmpty(vm.CustomPeripheral1Type)).WithMessage("Peripheral1SerialNumberRequired")
                .Length(0, 50).WithMessage("Peripheral1SerialNumberLength");

            // Same all-or-nothing rule seen from the manufacturer; each of the four conditions
            // lists the other three fields of the slot, so filling any one field makes the rest
            // required.
            this.RuleFor(x => x.Peripheral1Manufacturer)
                .NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral1SerialNumber) || !string.IsNullOrEmpty(vm.Peripheral1Model) || !string.IsNullOrEmpty(vm.CustomPeripheral1Type)).WithMessage("Peripheral1ManufacturerRequired")
                .Length(0, 50).WithMessage("Peripheral1ManufacturerLength");

            this.RuleFor(x => x.Peripheral1Model)
                .NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral1Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral1SerialNumber) || !string.IsNullOrEmpty(vm.CustomPeripheral1Type)).WithMessage("Peripheral1ModelRequired")
                .Length(0, 50).WithMessage("Peripheral1ModelLength");

            this.RuleFor(x => x.CustomPeripheral1Type)
                .NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral1Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral1Model) || !string.IsNullOrEmpty(vm.Peripheral1SerialNumber)).WithMessage("Peripheral1TypeRequired")
                .Length(0, 20).WithMessage("Peripheral1TypeLength");

            // Peripheral 2 repeats the peripheral 1 rules against its own four fields; the two
            // slots do not affect each other's conditions.
            this.RuleFor(x => x.Peripheral2SerialNumber)
                .NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral2Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral2Model) || !string.IsNullOrEmpty(vm.CustomPeripheral2Type)).WithMessage("Peripheral2SerialNumberRequired")
                .Length(0, 50).WithMessage("Peripheral2SerialNumberLength");

            this.RuleFor(x => x.Peripheral2Manufacturer)
                .NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral2SerialNumber) || !string.IsNullOrEmpty(vm.Peripheral2Model) || !string.IsNullOrEmpty(vm.CustomPeripheral2Type)).WithMessage("Peripheral2ManufacturerRequired")
                .Length(0, 50).WithMessage("Peripheral2ManufacturerLength");

            this.RuleFor(x => x.Peripheral2Model)
                .NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral2Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral2SerialNumber) || !string.IsNullOrEmpty(vm.CustomPeripheral2Type)).WithMessage("Peripheral2ModelRequired")
                .Length(0, 50).WithMessage("Peripheral2ModelLength");

            this.RuleFor(x => x.CustomPeripheral2Type)
                .NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral2Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral2Model) || !string.IsNullOrEmpty(vm.Peripheral2SerialNumber)).WithMessage("Peripheral2TypeRequired")
                .Length(0, 20).WithMessage("Peripheral2TypeLength");

            // This rule reads the certificate rather than the device fields: verification may be
            // null unless the current certificate's type is Mexico.
            this.RuleFor(x => x.PlatformVerification)
                .NotNull().When(vm => vm.CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.Mexico).WithMessage("VerificationRequiredForMexico");
        }
    }
}
