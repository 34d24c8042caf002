/*
 * FluentValidation rules for a weight set. Certificate number, issue date and due date are
 * required only for sets that are not custom. Most messages are plain keys. The two length
 * messages are instead formatted from the parent's Translations, with the min and max constants
 * filled in. Uniqueness and basket rules read the parent's Weights and the set's Details.
 */
using System;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    public class WeightSetViewModelValidator : MiraCalBaseEquipmentValidator<WeightSetViewModel>
    {
        public WeightSetViewModelValidator()
        {
            RuleFor(x => x.Class).NotNull()
                                 .WithMessage("WeightSetClassRequired")
                                 .NotEmpty()
                                 .WithMessage("WeightSetClassRequired");

            // In FluentValidation, each When covers the validators before it in the chain. Length
            // comes after the last When, so it applies to custom sets too, although a null value
            // passes Length.
            RuleFor(x => x.CertificateNumber).NotNull()
                                             .When(vm => !vm.IsCustom)
                                             .WithMessage("WeightSetCertificateNumberRequired")
                                             .NotEmpty()
                                             .When(vm => !vm.IsCustom)
                                             .WithMessage("WeightSetCertificateNumberRequired")
                                             .Length(WeightSetViewModel.MinCertNumberLength, WeightSetViewModel.MaxCertNumberLength)
                                             .WithMessage("{0}", x => string.Format(x.ParentViewModel.Translations["WeightSetCertificateNumberLength"], WeightSetViewModel.MinCertNumberLength, WeightSetViewModel.MaxCertNumberLength));

            // Unlike the certificate number, the equipment number is required for custom sets as
            // well.
            RuleFor(x => x.EquipmentNumber).NotNull()
                                           .WithMessage("WeightSetEquipmentNumberRequired")
                                           .NotEmpty()
                                           .WithMessage("WeightSetEquipmentNumberRequired")
                                           .Length(WeightSetViewModel.MinEqNumberLength, WeightSetViewModel.MaxEqNumberLength)
                                           .WithMessage("{0}", x => string.Format(x.ParentViewModel.Translations["WeightSetEquipmentNumberLength"], WeightSetViewModel.MinEqNumberLength, WeightSetViewModel.MaxEqNumberLength));

            // These three text fields are optional and limited to 25 characters; null passes.
            RuleFor(x => x.CalibrationLab).Length(0, 25)
                                          .WithMessage("WeightSetCalibrationLabLength");

            RuleFor(x => x.Description1).Length(0, 25)
                                        .WithMessage("WeightSetDescription1Length");

            RuleFor(x => x.Description2).Length(0, 25)
                                        .WithMessage("WeightSetDescription2Length");

            // The earliest-date check applies to custom sets too, and a null date passes it.
            RuleFor(x => x.DateOfIssue).NotNull()
                                       .When(vm => !vm.IsCustom)
                                       .WithMessage("WeightSetDateOfIssueRequired")
                                       .NotEmpty()
                                       .When(vm => !vm.IsCustom)
                                       .WithMessage("WeightSetDateOfIssueRequired")
                                       .Must(x => !x.HasValue || x.Value >= new DateTime(2000, 1, 1))
                                       .WithMessage("DateOfIssueOutOfRange");

            // The due date has no range check here; it is only required for sets that are not
            // custom.
            RuleFor(x => x.CalibrationDue).NotNull()
                                          .When(vm => !vm.IsCustom)
                                          .WithMessage("WeightSetCalibrationDueRequired")
                                          .NotEmpty()
                                          .When(vm => !vm.IsCustom)
                                          .WithMessage("WeightSetCalibrationDueRequired");

            // The count includes this set and skips weights without a number. Matching is an
            // exact, case-sensitive string comparison, so two sets sharing a number both fail.
            RuleFor(x => x.EquipmentNumber).Must((vm, x) => vm.ParentViewModel
                                                              .Weights
                                                              .Count(w => w.EquipmentNumber != null && w.EquipmentNumber.Equals(x)) <= 1)
                                           .WithMessage("EquipmentNumberUnique");

            // Applies only when the type equals WeightBasket's string value; at least one detail
            // must then be flagged IsWeightBasket.
            RuleFor(x => x.WeightSetType).Must((vm, p) => vm.Details.Any(d => d.IsWeightBasket))
                                         .When(vm => vm.WeightSetType == WeightSetType.WeightBasket.GetStringValue())
                                         .WithMessage("WeightBasketWeightNeeded");

        }
    }
}
