/*
 * Validates the application details form of a dimensioning certificate with FluentValidation
 * rules. Text and numeric fields are capped by length, and the temperature unit is demanded only
 * when a temperature is given. Conveyor speed is checked against the device configuration, and the
 * software release date must fall within a fixed range. The length messages are built at
 * validation time from the view model's translations, with the limit inserted as the format
 * argument.
 */
using System;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.ViewModel.ApplicationDetails
{
    public class ApplicationDetailsViewModelValidator : BaseValidator<ApplicationDetailsViewModel>
    {
        private const int ApproximateTemperatureMaxLength = 10;
        private const int ConveyorSpeedMaxLength = 10;
        private const int FirmwareVersionMaxLength = 35;
        private const int SealedEventCounterMaxLength = 35;
        private const int SoftwareVersionMaxLength = 35;


        /// <summary>
        /// These are set once in the constructor, and IsSoftwareReleaseDateInRange treats both
        /// bounds as inclusive.
        /// </summary>
        private readonly DateTime SoftwareReleaseMaxDate;
        private readonly DateTime SoftwareReleaseMinDate;


        public ApplicationDetailsViewModelValidator()
        {
            SoftwareReleaseMaxDate = new DateTime(9999, 12, 31, 23, 59, 59);
            SoftwareReleaseMinDate = new DateTime(1753, 1, 1);

            // The length is taken from the value's ToString text, and a null temperature counts as
            // an empty string, so it passes.
            RuleFor(x => x.ApproximateTemperature).Must((vm, p) => (p == null ? "" : p.ToString()).Length <= ApproximateTemperatureMaxLength)
                .WithMessage("{0}", x => string.Format(x.Translations["ApproximateTemparetureValidation"], ApproximateTemperatureMaxLength));
            // The unit becomes required only once ApproximateTemperature has a value; with no
            // temperature, an empty unit passes.
            RuleFor(x => x.SelectedTemperatureUnitOfMeasure).Must((vm, p) => !vm.ApproximateTemperature.HasValue || !string.IsNullOrWhiteSpace(p)).WithMessage("TemperatureUnitOfMeasureMustBeSelected");
            RuleFor(x => x.SoftwareVersion).Must((vm, p) => (p ?? "").Length <= SoftwareVersionMaxLength).WithMessage("{0}",
                x => string.Format(x.Translations["SoftwareVersionValidation"], SoftwareVersionMaxLength));
            RuleFor(x => x.FirmwareVersion).Must((vm, p) => (p ?? "").Length <= FirmwareVersionMaxLength).WithMessage("{0}",
                x => string.Format(x.Translations["FirmwareVersionValidation"], FirmwareVersionMaxLength));
            // Three checks run on one value, and each must pass. The maximum check reads null as
            // 0, and the length check reads null as empty text.
            RuleFor(x => x.ConveyorSpeed).Must((vm, p) => p.GetValueOrDefault().LessThanOrAlmostEqual(vm.CurrentCertificate.Device.Configuration.MaxConveyorSpeed))
                .WithMessage("ConveyorSpeedCannotBeGreaterThanMaxConveyorSpeed")
                .Must((vm, p) => (p == null ? "" : p.ToString()).Length <= ConveyorSpeedMaxLength)
                .WithMessage("{0}", x => string.Format(x.Translations["ConveyorSpeedValidation"], ConveyorSpeedMaxLength))
                .Must((vm, p) => p == null && vm.CurrentCertificate.Device.Configuration.IsStaticDimensioner || p.GetValueOrDefault() > 0) //conveyor speed value must be greater than 0
                .WithMessage("ConveyorSpeedMinValueValidation");
            RuleFor(x => x.SealedEventCounter).Must((vm, p) => (p ?? "").Length <= SealedEventCounterMaxLength).WithMessage("{0}",
                x => string.Format(x.Translations["SealedEventCounterValidation"], SealedEventCounterMaxLength));

            // The message is built by a method so the bounds are formatted into the translated
            // text at validation time.
            RuleFor(x => x.SoftwareReleaseDate).Must(IsSoftwareReleaseDateInRange).WithMessage("{0}", GetSoftwareReleaseDateRangeMessage);
        }

        private bool IsSoftwareReleaseDateInRange(ApplicationDetailsViewModel vm, DateTime? p)
        {
            // A null date passes. Otherwise both ends count, so a date equal to
            // SoftwareReleaseMinDate passes and one a day earlier fails.
            return !p.HasValue || p.Value >= SoftwareReleaseMinDate && p.Value <= SoftwareReleaseMaxDate;
        }

        private object GetSoftwareReleaseDateRangeMessage(ApplicationDetailsViewModel vm)
        {
            // The two bounds are the format arguments, so the translated text decides how they are
            // shown.
            return string.Format(vm.Translations["SoftwareReleaseDateRangeValidation"], SoftwareReleaseMinDate, SoftwareReleaseMaxDate);
        }
    }
}
