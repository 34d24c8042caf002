/*
 * Validates a BarcodeSystemDetailsViewModel with FluentValidation rules set up once in the
 * constructor. Each property gets either a presence check, a maximum-length check, or both.
 * Messages are either a fixed key or text built from the view model's Translations dictionary,
 * with the limit filled in. The software release date is range-checked only when it has a value.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;
using System;
using NorreRo.Barcode.Model;

namespace NorreRo.Barcode.ViewModel.BarcodeSystemDetails
{
    public class BarcodeSystemDetailsViewModelValidator : BaseValidator<BarcodeSystemDetailsViewModel>
    {
        /// <summary>
        /// Upper bound for SoftwareReleaseDate, used with SoftwareReleaseMinDate in the range rule
        /// and in its message.
        /// </summary>
        private readonly DateTime SoftwareReleaseMaxDate = new DateTime(9999, 12, 31, 23, 59, 59);
        // We need min date because the SQL Server datetime type does not support dates before year 1753.
        private readonly DateTime SoftwareReleaseMinDate = new DateTime(1753, 1, 1);
        private const int ApproximateTemperatureMaxLength = 10;
        private const int BeltSpeedMaxLength = 10;
        private const int BCFirmwareVersionMaxLength = 35;
        private const int BCSoftwareVersionMaxLength = 35;
        private const int LocationMaxLength = 20;
        private const int AssetNumberMaxLength = 20;
        private const int ApplicationSoftwareMaxLength = 40;
        private const int BarcodeSampleMaxLength = 40;

        public BarcodeSystemDetailsViewModelValidator()
        {
            // Length is measured on the number's string form, so a sign and decimal separator
            // count: 12345.6789 has 10 characters and passes. A null value formats as an empty
            // string and passes.
            RuleFor(x => x.ApproximateTemperature).Must((vm, p) => p.ToString().Length <= ApproximateTemperatureMaxLength).WithMessage("{0}", x => string.Format(((ObservableDictionary<string, string>)x.Translations)["ApproximateTemparetureValidation"], ApproximateTemperatureMaxLength));
            // The two checks are chained on one property. The `?? ""` keeps the length check from
            // throwing on null after the presence check has already rejected it.
            RuleFor(x => x.CustomApplicationSoftware).Must((vm, p) => !string.IsNullOrWhiteSpace(p)).WithMessage("ApplicationSoftwareMustBeSelected").Must((vm, p) => (p ?? "").Length <= ApplicationSoftwareMaxLength).WithMessage("{0}", x => string.Format(((ObservableDictionary<string, string>)x.Translations)["ApplicationSoftwareValidation"], ApplicationSoftwareMaxLength));
            RuleFor(x => x.CustomBarcodeSample).Must((vm, p) => !string.IsNullOrWhiteSpace(p)).WithMessage("BarcodeSampleMustBeSelected").Must((vm, p) => (p ?? "").Length <= BarcodeSampleMaxLength).WithMessage("{0}", x => string.Format(((ObservableDictionary<string, string>)x.Translations)["BarcodeSampleValidation"], BarcodeSampleMaxLength));
            // A unit is required only when a temperature was entered; with no temperature, any
            // unit value passes.
            RuleFor(x => x.SelectedTemperatureUnitOfMeasure).Must((vm, p) => !vm.ApproximateTemperature.HasValue || !string.IsNullOrWhiteSpace(p)).WithMessage("TemperatureUnitOfMeasureMustBeSelected");            
            RuleFor(x => x.SelectedResolution).Must((vm, p) => p != null).WithMessage("BarcodeResolutionMustBeSelected");
            RuleFor(x => x.BCSoftwareVersion).Must((vm, p) => (p ?? "").Length <= BCSoftwareVersionMaxLength).WithMessage("{0}", x => string.Format(((ObservableDictionary<string, string>)x.Translations)["SoftwareVersionValidation"], BCSoftwareVersionMaxLength));
            RuleFor(x => x.BCFirmwareVersion).Must((vm, p) => (p ?? "").Length <= BCFirmwareVersionMaxLength).WithMessage("{0}", x => string.Format(((ObservableDictionary<string, string>)x.Translations)["FirmwareVersionValidation"], BCFirmwareVersionMaxLength));
            RuleFor(x => x.Location).Must((vm, p) => !string.IsNullOrWhiteSpace(p)).WithMessage("LocationMustBeFilledValidation").Must((vm, p) => (p ?? "").Length <= LocationMaxLength).WithMessage("{0}", x => string.Format(((ObservableDictionary<string, string>)x.Translations)["LocationValidation"], LocationMaxLength));
            RuleFor(x => x.AssetNumber).Must((vm, p) => (p ?? "").Length <= AssetNumberMaxLength).WithMessage("{0}", x => string.Format(((ObservableDictionary<string, string>)x.Translations)["AssetNumberValidation"], AssetNumberMaxLength));
            // The second check also rejects null, so belt speed is effectively required. For
            // example, 0 and -1 fail, and 0.5 passes.
            RuleFor(x => x.BeltSpeed).Must((vm, p) => p.ToString().Length <= BeltSpeedMaxLength).WithMessage("{0}", x => string.Format(((ObservableDictionary<string, string>)x.Translations)["BeltSpeedValidation"], BeltSpeedMaxLength)).Must((vm, p) => p.HasValue && p.Value > 0).WithMessage("BeltSpeedMinValueValidation");
            // Unlike the temperature unit, this unit is required whether or not a belt speed is
            // present.
            RuleFor(x => x.SelectedBeltSpeedUnitOfMeasure).Must((vm, p) => !string.IsNullOrWhiteSpace(p)).WithMessage("BeltSpeedUnitOfMeasureMustBeSelected");
            // The When guard means `p.Value` below is read only for a non-null date; a null date
            // raises no error.
            When(x => x.SoftwareReleaseDate.HasValue, () =>
            {
                // The message receives both bounds as format arguments, so the translated text can
                // show the allowed range.
                RuleFor(x => x.SoftwareReleaseDate).Must((vm, p) => p.Value >= SoftwareReleaseMinDate && p.Value <= SoftwareReleaseMaxDate).WithMessage("{0}", x => string.Format(((ObservableDictionary<string, string>)x.Translations)["SoftwareReleaseDateRangeValidation"], SoftwareReleaseMinDate, SoftwareReleaseMaxDate));
            });
        }
    }
}
