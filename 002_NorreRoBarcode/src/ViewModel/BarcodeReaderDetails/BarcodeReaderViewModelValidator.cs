/*
 * Declares FluentValidation rules for the barcode reader details view model. Manufacturer, model
 * and serial number must be non-blank and within their length limits. Position is required, and so
 * is at least one marked barcode position. A barcode type is required unless a custom type is
 * typed. Messages are either resource keys or texts formatted from the view model's Translations
 * with the limit filled in.
 */
using FluentValidation;
using NorreRo.Barcode.Model;
using NorreRo.Core.Common;
using System.Linq;

namespace NorreRo.Barcode.ViewModel.BarcodeReaderDetails
{
    public class BarcodeReaderViewModelValidator
        : BaseValidator<BarcodeReaderViewModel>
    {
        /// <summary>
        /// Limits count characters: a 20-character manufacturer passes and 21 fails; model and
        /// serial number allow 40.
        /// </summary>
        private const int ManufacturerMaxLength = 20;
        private const int ModelMaxLength = 40;
        private const int SerialNumberMaxLength = 40;

        public BarcodeReaderViewModelValidator()
            : base()
        {
            RuleFor(x => x.Manufacturer).Must(
                (vm, p) => !string.IsNullOrWhiteSpace(p)
            ).WithMessage("ManufacturerMustBeFilledValidation")
             .Must((vm, p) => (p ?? "").Length <= BarcodeReaderViewModelValidator.ManufacturerMaxLength)
             .WithMessage("{0}", x => string.Format(x.Translations["ManufacturerValidation"], BarcodeReaderViewModelValidator.ManufacturerMaxLength));

            RuleFor(x => x.Model).Must(
                (vm, p) => !string.IsNullOrWhiteSpace(p)
            ).WithMessage("ModelMustBeFilledValidation")
             .Must((vm, p) => (p ?? "").Length <= ModelMaxLength)
             .WithMessage("{0}", x => string.Format(x.Translations["ModelValidation"], ModelMaxLength));

            RuleFor(x => x.SerialNumber).Must(
                (vm, p) => !string.IsNullOrWhiteSpace(p)
            ).WithMessage("SerialNumberMustBeFilledValidation")
             .Must((vm, p) => (p ?? "").Length <= SerialNumberMaxLength)
             .WithMessage("{0}", x => string.Format(x.Translations["SerialNumberValidation"], SerialNumberMaxLength));

            RuleFor(x => x.Position)
                .NotNull().WithMessage("PositionRequired");

            // A selected BarcodeType or a filled CustomBarcodeType satisfies the rule.
            RuleFor(x => x.BarcodeType)
                .Must((vm, p) => p != null || !string.IsNullOrWhiteSpace(vm.CustomBarcodeType))
                .WithMessage("BarcodeTypeRequired");

            // Passes when any entry's value is true; an empty or all-false dictionary fails.
            RuleFor(x => x.BarcodePositionsDictionary)
                .Must((vm, p) => p.Any(v => v.Value)).WithMessage("BarcodePositionRequired");
        }
    }
}
