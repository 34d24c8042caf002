/*
 * Defines FluentValidation rules for a device details view model, all registered in the
 * constructor. Each rule attaches its own message string, and two rules run only for particular
 * certificate kinds flagged on the model.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Models.Device;

namespace NorreRo.Vsc.ViewModels
{
	public class DeviceDetailsViewModelValidator: MiraCalBaseValidator<DeviceDetailsViewModel>
	{
		public DeviceDetailsViewModelValidator()
		{
			// Null fails NotNull, but an empty string passes, since Length allows zero characters.
			RuleFor(x => x.PlatformSize).NotNull().WithMessage("PlatformSizeRequired").Length(0, 20).WithMessage("PlatformSizeLength");
			RuleFor(x => x.PlatformUnitOfMeasure).NotNull().WithMessage("PlatformUnitOfMeasureRequired");
			RuleFor(x => x.CustomDeckMaterial).NotNull().WithMessage("DeckMaterialRequired").Length(0, 25).WithMessage("DeckMaterialLength");
			RuleFor(x => x.CustomApproachMaterial).NotNull().WithMessage("ApproachMaterialRequired").Length(0, 25).WithMessage("ApproachMaterialLength");
			RuleFor(x => x.FoundationType).NotNull().WithMessage("FoundationTypeRequired");
			// No NotNull here, so a null value passes because FluentValidation's length check
			// skips nulls.
			RuleFor(x => x.ScaleBlanksAt).Length(0, 25).WithMessage("ScaleBlanksAtLength");
			RuleFor(x => x.MinimumWeight).Length(0, 25).WithMessage("MinimumWeightLength");
			// Sealed must be set unless the certificate is for Mexico.
			RuleFor(x => x.Sealed).NotNull().When(vm => !vm.IsMexicoCertificate).WithMessage("SealedRequired");
			RuleFor(x => x.RfiEmiTests).NotNull().When(x => x.IsCanadaCertificate).WithMessage("RFIEMIRequired");
			RuleFor(x => x.TrucksPerDay).NotNull().WithMessage("TrucksPerDayRequired");
			RuleFor(x => x.AgeOfScale).NotNull().WithMessage("AgeOfScaleRequired");
			// Only true passes; an unselected condition fails.
			RuleFor(x => x.EnvironmentalConditionSelected).Equal(true).WithMessage("EnvironmentalConditionRequired");
			// Null fails; bounds are inclusive, so -999 passes and 1000 fails.
			RuleFor(x => x.ApproximateTemperature).Must(x => x.HasValue && x >= -999 && x <= 999)
				.WithMessage("ApproximateTemperatureBetween-999And999");
			RuleFor(x => x.ApproximateTemperatureUnitOfMeasure).NotNull().WithMessage("ApproximateTemperatureUnitOfMeasureRequired");
		}
		
	}
}
