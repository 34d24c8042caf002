/*
 * Declares FluentValidation rules for FinalViewModel's dates and customer fields. The as-found
 * date may not lie after today, the as-left date is compared with the as-found date and the
 * current time, and the next date is checked against the flag that requests it, the last
 * calibration date and the current time. Customer email is checked for format only when it is not
 * blank, and email, phone and name are each limited to 30 characters. Most messages are
 * translation keys; the length messages are formatted from vm.Translations with the limit
 * inserted.
 */
using FluentValidation;
using NorreRo.Core.Common;
using System;

namespace NorreRo.Dimensioning.ViewModel.Final
{
   public class FinalViewModelValidation : BaseValidator<FinalViewModel>
   {
      /// <summary>
      /// Each limit is used both in its rule and as the number in that rule's message, so the
      /// message always shows the limit actually applied.
      /// </summary>
      const int CustomerEmailMaxLength = 30;
      const int CustomerPhoneMaxLength = 30;
      const int CustomerContactNameMaxLength = 30;

      public FinalViewModelValidation()
      {
         // NotEmpty on a non-nullable DateTime rejects the default value; the range check compares
         // dates only, so any time of day today passes.
         RuleFor(x => x.AsFoundCalibrationDate)
             .NotNull().WithMessage("AsFoundTestDateEmptyValidation")
             .NotEmpty().WithMessage("AsFoundTestDateEmptyValidation")
            .Must((vm, p) => p.Date <= DateTime.Now.Date).WithMessage("AsFoundTestDateRangeValidation");

         // Unlike the as-found rule, these checks compare full date-time values, so time of day
         // matters for both the prior-date check and the not-after-now check.
         RuleFor(x => x.AsLeftCalibrationDate)
             .Must((vm, p) => (p != null || vm.CurrentCertificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsFound)).WithMessage("AsLeftTestDateEmptyValidation")
             .Must((vm, p) => p != null && p >= vm.AsFoundCalibrationDate).WithMessage("AsLeftTestDatePriorAsFoundValidation")
             .Must((vm, p) => p != null && p <= DateTime.Now)
             .WithMessage("AsLeftTestDateRangeValidation");

         // A null date passes the last two checks; the prior-date check uses only the date part of
         // the as-left date, or the as-found date when that is null, while the final check
         // includes the current time, so a next date of midnight today fails later that day.
         RuleFor(x => x.NextCalibrationDate)
   .Must((vm, p) => (!vm.SetNextCalibrationDate || p != null))
   .WithMessage("NextTestDateEmptyValidation")
   .Must((vm, p) => p == null || p >= (vm.AsLeftCalibrationDate ?? vm.AsFoundCalibrationDate).Date)
   .WithMessage("NextTestDateCannotBePriorTestDate")
   .Must((vm, p) => p == null || p >= DateTime.Now)
   .WithMessage("NextTestDateCannotBeFromThePast");

         //Rules for Customer contact name and email address 
         RuleFor(x => x.CustomerEmail)
             .EmailAddress().When(x => !string.IsNullOrWhiteSpace(x.CustomerEmail),
             ApplyConditionTo.AllValidators).WithMessage("CustomerEmailValidation");
         // Null counts as length 0; for example, a 31-character email fails and the message shows
         // 30.
         RuleFor(x => x.CustomerEmail).Must((vm, p) => (p ?? "").Length <= CustomerEmailMaxLength).WithMessage("{0}", vm =>
            string.Format(vm.Translations["CustomerEmailLengthValidation"], CustomerEmailMaxLength));

         // Same length check as email, with its own translation key and limit.
         RuleFor(x => x.CustomerPhone)
            .Must((vm, p) => (p ?? "").Length <= CustomerPhoneMaxLength).WithMessage("{0}", vm =>
            string.Format(vm.Translations["CustomerPhoneLengthValidation"], CustomerPhoneMaxLength));

         // Same length check for the contact name, using the translation key as it stands.
         RuleFor(x => x.CustomerName)
            .Must((vm, p) => (p ?? "").Length <= CustomerContactNameMaxLength).WithMessage("{0}", vm =>
            string.Format(vm.Translations["CustomerPhoneContactLengthValidation"], CustomerContactNameMaxLength));
      }
   }
}
