/*
 * Declares FluentValidation rules for FinalViewModel's calibration dates, sealed-on-departure
 * choice and customer contact fields, each failure giving a short message string.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.ALROLIA.Models;
using System;

namespace NorreRo.AlroLia.ViewModels
{
  /// <summary>
  /// FinalViewModelValidator is responsible for all validation inside FinalViewModel
  /// </summary>
  public class FinalViewModelValidator : MiraCalBaseValidator<FinalViewModel>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public FinalViewModelValidator()
    {
      // Lower bound is midnight ten days back and upper bound is the current moment, so on the
      // 15th anything from the 5th at 00:00 up to now passes.
      RuleFor(x => x.CalibrationDate)
        .InclusiveBetween(DateTime.Now.Date.AddDays(-10), DateTime.Now)
        .WithMessage("CalibrationDateRange");

      // Null fails, as does any date not strictly later than now.
      RuleFor(x => x.NextCalibrationDate)
        .Must(x => x.HasValue && x.Value > DateTime.Now)
        .WithMessage("NextCalibrationDateRange");

      // Skipped for Mexican certificates.
      RuleFor(x => x.Sealed)
        .NotNull()
        .When(vm => !vm.IsMexicoCertificate)
        .WithMessage("SealedOnDepartureRequired");

      // An empty string passes; only null is rejected.
      RuleFor(x => x.CustomerContact)
        .NotNull().WithMessage("CustomerContactReq")
        .Length(0, 30).WithMessage("CustomerContactLength");

      RuleFor(x => x.ContactPhone)
        .Length(0, 50).WithMessage("ContactPhoneLength");

      RuleFor(x => x.ContactEmail)
        .Length(0, 50).WithMessage("ContactEmailLength");
    }
  }
}
