/*
 * Declares FluentValidation rules for the device details view model; the constructor registers one
 * rule chain per property, and each failing rule reports its message key string. Some properties
 * are required, some only have a capped text length, and three rules apply only for certain
 * certificate flags on the model.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.AlroLia.ViewModels
{
    public class DeviceDetailsViewModelValidator : MiraCalBaseValidator<DeviceDetailsViewModel>
    {
        /// <summary>
        /// Rules are added after the base constructor runs, so any rules the base class registers
        /// are in place first.
        /// </summary>
        public DeviceDetailsViewModelValidator() : base()
        {
            // NotNull and Length are checked separately, and FluentValidation's length check skips
            // null. So a null value reports only the required message, while a 21-character value
            // reports only the length message.
            RuleFor(x => x.PlatformSize)
                .NotNull()
                .WithMessage("PlatformSizeRequired")
                .Length(0, 20)
                .WithMessage("PlatformSizeLength");

            RuleFor(x => x.PlatformUnitOfMeasure)
                .NotNull()
                .WithMessage("PlatformUnitOfMeasureRequired");

            RuleFor(x => x.CustomDeckMaterial)
                .NotNull()
                .WithMessage("DeckMaterialRequired")
                .Length(0, 25)
                .WithMessage("DeckMaterialLength");

            RuleFor(x => x.CustomApproachMaterial)
                .NotNull()
                .WithMessage("ApproachMaterialRequired")
                .Length(0, 25)
                .WithMessage("ApproachMaterialLength");

            RuleFor(x => x.FoundationType)
                .NotNull()
                .WithMessage("FoundationTypeRequired");

            // With no NotNull here, a null or empty value passes, and only values over 25
            // characters fail.
            RuleFor(x => x.ScaleBlanksAt)
                .Length(0, 25)
                .WithMessage("ScaleBlanksAtLength");

            RuleFor(x => x.MinimumWeight)
                .Length(0, 25)
                .WithMessage("MinimumWeightLength");

            // The When condition covers the NotNull before it, so Sealed is required unless the
            // model is a Mexico certificate.
            RuleFor(x => x.Sealed)
                .NotNull().When(vm => !vm.IsMexicoCertificate)
                .WithMessage("SealedRequired");

            RuleFor(x => x.RfiEmiTests)
                .NotNull().When(x => x.IsCanadaCertificate)
                .WithMessage("RFIEMIRequired");

            RuleFor(x => x.TrucksPerDay)
                .NotNull()
                .WithMessage("TrucksPerDayRequired");

            RuleFor(x => x.AgeOfScale)
                .NotNull()
                .WithMessage("AgeOfScaleRequired");

            // Only a true value passes; false reports the required message.
            RuleFor(x => x.EnvironmentalConditionSelected)
                .Equal(true)
                .WithMessage("EnvironmentalConditionRequired");

            // A null value also fails and gets the same range message. The bounds are inclusive,
            // so -999 and 999 pass while 1000 fails.
            RuleFor(x => x.ApproximateTemperature)
                .Must(x => x != null && x >= -999 && x <= 999)
                .WithMessage("ApproximateTemperatureBetween-999And999");

            RuleFor(x => x.ApproximateTemperatureUnitOfMeasure)
                .NotNull()
                .WithMessage("ApproximateTemperatureUnitOfMeasureRequired");

            // The length cap applies only to OIML certificates, and a null value passes it.
            RuleFor(x => x.AvailableStandardMasses)
                .Length(0, 20).When(x => x.IsOIMLCertificate)
                .WithMessage("AvailableStandardMassesLength");
        }
    }
}
