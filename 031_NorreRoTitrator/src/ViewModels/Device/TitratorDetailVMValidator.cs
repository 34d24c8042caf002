/*
 * Checks the titrator detail fields. Type, firmware version and serial number are required unless
 * the titrator fields are read-only. The burette drive is required only when burette fields are
 * enabled and not read-only.
 */
using FluentValidation;
using NorreRo.Core.Common;
using System;

namespace NorreRo.Titrator.ViewModels.Device
{
	public class TitratorDetailVMValidator : BaseValidator<TitratorDetailVM>
	{
		public TitratorDetailVMValidator()
		{
			RuleFor(x => x.TitratorType).Must((vm, p) => ! String.IsNullOrEmpty(p) || vm.IsTitratorFieldsReadOnly).WithMessage("RuleTitratorTypeReq");
			// The 50-character limit is checked apart from the required check, so an overlong
			// value fails even when the fields are read-only.
			RuleFor(x => x.FirmwareVersion).Must((vm, p) => ! String.IsNullOrEmpty(p) || vm.IsTitratorFieldsReadOnly).WithMessage("RuleSoftwareVersionReq").Length(0, 50).WithMessage("RuleSoftwareVersionMaxLength");
		    RuleFor(x => x.SerialNumber).Must((vm, p) => !String.IsNullOrEmpty(p) || vm.IsTitratorFieldsReadOnly).WithMessage("RuleTitratorSerialNumberReq").Length(0, 50).WithMessage("RuleTitratorSerialNumberMaxLength");
		    RuleFor(x => x.BuretteDrive).Must((vm, p) => !String.IsNullOrEmpty(p) || !vm.IsBuretteFieldsEnabled || vm.IsTitratorFieldsReadOnly).WithMessage("RuleBuretteDriveReq").Length(0, 50).WithMessage("RuleBuretteDriveMaxLength");
		    RuleFor(x => x.CertificateNumber).Length(0, 50).WithMessage("RuleCertificateNumberMaxLength");
		}
	}
}
