/*
 * Defines FluentValidation rules for FinalViewModel. They cover a calibration date within the last
 * ten days, a next calibration date in the future, a sealing choice except on Mexico certificates,
 * a required customer contact, and length limits on contact fields; each failure carries a message
 * key.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using System;

namespace NorreRo.Vsc.ViewModels
{
    public class FinalViewModelValidator : MiraCalBaseValidator<FinalViewModel>
    {
        public FinalViewModelValidator()
        {
            // Both bounds are evaluated when the constructor runs, so the window runs from
            // midnight ten days earlier up to the moment the validator was built.
            RuleFor(x => x.CalibrationDate)
                  .InclusiveBetween(DateTime.Now.Date.AddDays(-10), DateTime.Now)
                  .WithMessage("CalibrationDateRange");

            // A null date also fails, because Must sees HasValue as false.
            RuleFor(x => x.NextCalibrationDate)
                   .Must(x => x.HasValue && x.Value > DateTime.Now)
                   .WithMessage("NextCalibrationDateRange");

            RuleFor(x => x.Sealed)
                           .NotNull()
                           .When(vm => !vm.IsMexicoCertificate)
                           .WithMessage("SealedOnDepartureRequired");

            RuleFor(x => x.CustomerContact)
                .NotNull()
                .WithMessage("CustomerContactReq");

            // The Length rule lets null pass, so the NotNull rule above carries the requirement; a
            // value over 30 characters fails.
            RuleFor(x => x.CustomerContact)
                    .Length(0, 30)
                    .WithMessage("CustomerContactLength");

            RuleFor(x => x.ContactPhone)
                .Length(0, 50)
                .WithMessage("ContactPhoneLength");

            RuleFor(x => x.ContactEmail)
                .Length(0, 50)
                .WithMessage("ContactEmailLength");
        }
    }
}
