/*
 * Validates a DeviceViewModel with FluentValidation rules registered once in the constructor.
 * Platform, indicator and load cell text fields must be non-null and within length caps. Once any
 * of a peripheral's four fields is non-empty, the other three must be non-null. For OIML
 * certificates only, load cell capacity and one E value per configured range are required, and
 * each E must equal its D.
 */
using System.Windows;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Extensions;
using NorreRo.Core.ViewModels;
using NorreRo.AlroLia.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models;
using FV = FluentValidation;

namespace NorreRo.AlroLia.ViewModels
{
	public class DeviceViewModelValidator : MiraCalBaseValidator<DeviceViewModel>
	{
		public DeviceViewModelValidator()
		{
			// NotNull lets an empty string through and Length has a minimum of 0, so these rules
			// reject only null or text over 50 characters. Required here means non-null, not
			// non-empty.
			RuleFor(x => x.PlatformApprovalNumber).NotNull().WithMessage("PlatformApprovalRequired")
				.Length(0, 50).WithMessage("PlatformApprovalNumberLength");
			RuleFor(x => x.LoadCellManufacturer).NotNull().WithMessage("LoadCellManufacturerRequired")
				.Length(0, 50).WithMessage("LoadCellManufacturerLength");

			RuleFor(x => x.LoadCellModel).NotNull().WithMessage("LoadCellModelRequired")
				.Length(0, 50).WithMessage("LoadCellModelLength");

			// Type fields, here and for both peripherals, are capped at 20 characters rather than
			// 50.
			RuleFor(x => x.CustomLoadCellType).NotNull().WithMessage("LoadCellTypeRequired")
				.Length(0, 20).WithMessage("LoadCellTypeLength");

			RuleFor(x => x.IndicatorSerialNumber).NotNull().WithMessage("IndicatorSerialNumberRequired")
				.Length(0, 50).WithMessage("IndicatorSerialNumberLength");

			RuleFor(x => x.IndicatorManufacturer).NotNull().WithMessage("IndicatorManufacturerRequired")
				.Length(0, 50).WithMessage("IndicatorManufacturerLength");

			RuleFor(x => x.IndicatorModel).NotNull().WithMessage("IndicatorModelRequired")
				.Length(0, 50).WithMessage("IndicatorModelLength");

			RuleFor(x => x.IndicatorApprovalNumber).NotNull().WithMessage("IndicatorApprovalRequired")
				.Length(0, 50).WithMessage("IndicatorApprovalNumberLength");

			// With no NotNull rule, a null capacity passes and only text over 50 characters fails.
			RuleFor(x => x.IndicatorCapacity).Length(0, 50).WithMessage("IndicatorCapacityLength");

			// Each peripheral field's When tests the other three. For example, if only
			// Peripheral1Model is filled, serial, manufacturer and type must be non-null, while
			// Model's own condition sees three empty fields and skips. The Length check after When
			// is not conditioned.
			RuleFor(x => x.Peripheral1SerialNumber)
				.NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral1Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral1Model) || !string.IsNullOrEmpty(vm.CustomPeripheral1Type)).WithMessage("Peripheral1SerialNumberRequired")
				.Length(0, 50).WithMessage("Peripheral1SerialNumberLength");

			RuleFor(x => x.Peripheral1Manufacturer)
				.NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral1SerialNumber) || !string.IsNullOrEmpty(vm.Peripheral1Model) || !string.IsNullOrEmpty(vm.CustomPeripheral1Type)).WithMessage("Peripheral1ManufacturerRequired")
				.Length(0, 50).WithMessage("Peripheral1ManufacturerLength");

			RuleFor(x => x.Peripheral1Model)
				.NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral1Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral1SerialNumber) || !string.IsNullOrEmpty(vm.CustomPeripheral1Type)).WithMessage("Peripheral1ModelRequired")
				.Length(0, 50).WithMessage("Peripheral1ModelLength");

			RuleFor(x => x.CustomPeripheral1Type)
				.NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral1Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral1Model) || !string.IsNullOrEmpty(vm.Peripheral1SerialNumber)).WithMessage("Peripheral1TypeRequired")
				.Length(0, 20).WithMessage("Peripheral1TypeLength");

			// Peripheral 2 repeats the same pattern on its own, so filling peripheral 1 never
			// makes peripheral 2 fields required.
			RuleFor(x => x.Peripheral2SerialNumber)
				.NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral2Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral2Model) || !string.IsNullOrEmpty(vm.CustomPeripheral2Type)).WithMessage("Peripheral2SerialNumberRequired")
				.Length(0, 50).WithMessage("Peripheral2SerialNumberLength");

			RuleFor(x => x.Peripheral2Manufacturer)
				.NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral2SerialNumber) || !string.IsNullOrEmpty(vm.Peripheral2Model) || !string.IsNullOrEmpty(vm.CustomPeripheral2Type)).WithMessage("Peripheral2ManufacturerRequired")
				.Length(0, 50).WithMessage("Peripheral2ManufacturerLength");

			RuleFor(x => x.Peripheral2Model)
				.NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral2Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral2SerialNumber) || !string.IsNullOrEmpty(vm.CustomPeripheral2Type)).WithMessage("Peripheral2ModelRequired")
				.Length(0, 50).WithMessage("Peripheral2ModelLength");

			RuleFor(x => x.CustomPeripheral2Type)
				.NotNull().When(vm => !string.IsNullOrEmpty(vm.Peripheral2Manufacturer) || !string.IsNullOrEmpty(vm.Peripheral2Model) || !string.IsNullOrEmpty(vm.Peripheral2SerialNumber)).WithMessage("Peripheral2TypeRequired")
				.Length(0, 20).WithMessage("Peripheral2TypeLength");
			
			// Must rejects both null and empty, which is stricter than NotNull, but only for OIML
			// certificates. The length cap after it holds for every certificate.
			RuleFor(x => x.LoadCellCapacity)

				.Must((model, val) => !string.IsNullOrEmpty(val)).When(x => x.IsOIMLCertificate).WithMessage("LoadCellCapacityRequired")
				.Length(0, 50).WithMessage("LoadCellCapacityLength");

			// Here When follows Length, so the 50-character cap is checked only for OIML
			// certificates.
			RuleFor(x => x.LoadCellApprovalNumber)
				.Length(0, 50).When(x => x.IsOIMLCertificate).WithMessage("LoadCellApprovalNumberLength");
				
			// The template {0} is filled by formatting the translated text with the range number,
			// so any {0} in that text receives "1".
			RuleFor(x => x.E1)
				.NotNull().When(x => x.IsOIMLCertificate).WithMessage("{0}", y => string.Format(y.Translations["EValueRequired"], "1"));

            // This rule runs only when E1 is non-null, so a missing E1 produces the required
            // message alone.
            RuleFor(x => x.E1)
				.Must((model, val) => model.E1 == model.D1).When(y => y.IsOIMLCertificate && y.E1 != null).WithMessage("{0}", y => string.Format(y.Translations["EValueMustEqualD"], "1"));

				// IsOIMLCertificate is tested first, so CurrentCertificate.Device is read only for
				// OIML certificates. With NumberOfRanges 3, E1 to E3 are required and checked
				// against D1 to D3, and the E4 rules are skipped.
				RuleFor(x => x.E2)
                .NotNull().When(x => x.IsOIMLCertificate && x.CurrentCertificate.Device.NumberOfRanges > 1).WithMessage("{0}", y => string.Format(y.Translations["EValueRequired"], "2"));

            RuleFor(x => x.E2)
	            .Must((model, val) => model.E2 == model.D2).When(y => y.IsOIMLCertificate && (y.E2 != null) && y.CurrentCertificate.Device.NumberOfRanges > 1).WithMessage("{0}", y => string.Format(y.Translations["EValueMustEqualD"], "2"));

            RuleFor(x => x.E3)
	            .NotNull().When(x => x.IsOIMLCertificate && x.CurrentCertificate.Device.NumberOfRanges > 2).WithMessage("{0}", y => string.Format(y.Translations["EValueRequired"], "3"));

            RuleFor(x => x.E3)
	            .Must((model, val) => model.E3 == model.D3).When(y => y.IsOIMLCertificate && (y.E3 != null) && y.CurrentCertificate.Device.NumberOfRanges > 2).WithMessage("{0}", y => string.Format(y.Translations["EValueMustEqualD"], "3"));

            RuleFor(x => x.E4)
	            .NotNull().When(x => x.IsOIMLCertificate && x.CurrentCertificate.Device.NumberOfRanges > 3).WithMessage("{0}", y => string.Format(y.Translations["EValueRequired"], "4"));

            // Range 4 rules apply only when NumberOfRanges is 4 or more.
            RuleFor(x => x.E4)
	            .Must((model, val) => model.E4 == model.D4).When(y => y.IsOIMLCertificate && (y.E4 != null) && y.CurrentCertificate.Device.NumberOfRanges > 3).WithMessage("{0}", y => string.Format(y.Translations["EValueMustEqualD"], "4"));


		}
	}
}
