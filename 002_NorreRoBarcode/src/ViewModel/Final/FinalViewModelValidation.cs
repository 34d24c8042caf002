/*
 * Defines the rules for FinalViewModel: length caps on the remarks and customer fields, ordering
 * rules for the two calibration dates, and an email format check.
 */
using System;
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Barcode.ViewModel.Final
{
    public class FinalViewModelValidation : BaseValidator<FinalViewModel>
    {
        private const int CustomerEmailMaxLength = 30;
        private const int CustomerPhoneMaxLength = 30;
        private const int CustomerContactNameMaxLength = 30;
        /// <summary>
        /// This constant is public because FinalViewModel uses it to compute the
        /// remaining-characters text.
        /// </summary>
        public const int RemarksMaxLength = 500;

        public FinalViewModelValidation()
        {
            // The "{0}" template makes the message the translated text with the limit filled in.
            RuleFor(x => x.Remarks).Must((vm, p) => (p ?? "").Length <= RemarksMaxLength).WithMessage("{0}", vm => string.Format(vm.Translations["RemarksValidation"], RemarksMaxLength));
            // CalibrationDate is a non-nullable DateTime, so NotEmpty is the check that rejects
            // the default value. Today passes, but any later day fails.
            RuleFor(x => x.CalibrationDate).NotNull().WithMessage("TestDateEmptyValidation").NotEmpty().WithMessage("TestDateEmptyValidation").Must((vm, p) => p.Date <= DateTime.Now.Date).WithMessage("TestDateRangeValidation");
            // These checks run even when SetNextCalibrationDate is false, because
            // InitializeViewModel fills in a non-null date. The last check compares against
            // DateTime.Now, including the time of day.
            RuleFor(x => x.NextCalibrationDate).Must((vm, p) => !vm.SetNextCalibrationDate || p != null).WithMessage("NextTestDateEmptyValidation").Must((vm, p) => p == null || p >= vm.CalibrationDate.Date).WithMessage("NextTestDateCannotBePriorTestDate").Must((vm, p) => p == null || p.Value >= DateTime.Now).WithMessage("NextTestDateCannotBeFromThePast");
            // A blank email skips the format check but still counts against the length cap.
            RuleFor(x => x.CustomerEmail).EmailAddress().When(x => !string.IsNullOrWhiteSpace(x.CustomerEmail)).WithMessage("CustomerEmailValidation")
                .Must((vm, p) => (p ?? "").Length <= CustomerEmailMaxLength).WithMessage("{0}", vm => string.Format(vm.Translations["CustomerEmailLengthValidation"], CustomerEmailMaxLength));
            RuleFor(x => x.CustomerPhone).Must((vm, p) => (p ?? "").Length <= CustomerPhoneMaxLength).WithMessage("{0}", vm => string.Format(vm.Translations["CustomerPhoneLengthValidation"], CustomerPhoneMaxLength));
            RuleFor(x => x.CustomerName).Must((vm, p) => (p ?? "").Length <= CustomerContactNameMaxLength).WithMessage("{0}", vm => string.Format(vm.Translations["CustomerPhoneContactLengthValidation"], CustomerContactNameMaxLength));
        }
    }
}
