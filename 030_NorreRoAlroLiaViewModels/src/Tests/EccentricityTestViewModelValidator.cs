/*
 * Builds FluentValidation rules for an eccentricity test view model, attaching a message key to
 * each rule through DefaultValidatorOptions.WithMessage. The rules require the focus flag to be
 * true and the test load to lie between zero and capacity. At least one of the three measurement
 * options must be enabled. When the substitution method is on, a method and an in-range
 * substitution-load count are also required.
 */
using FluentValidation;
using NorreRo.AlroLia.Common;
using FluentValidation.Results;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels.Tests
{
    public class EccentricityTestViewModelValidator : AlroLiaTestValidator<EccentricityTestViewModel>
    {
        public EccentricityTestViewModelValidator()
        {
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.IsFocusValid).Equal(true), "AllFieldsRequireVerification");

            // Both bounds are inclusive and use near-equal comparisons, so with a capacity of 500
            // a load of exactly 500 passes.
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.TestLoad).Must((vm, load) => load.GreaterThanOrAlmostEqual(0d) && load.LessThanOrAlmostEqual(vm.MaxCapacity)), "TestLoadBetweenZeroAndCapacity");

            // The three option rules mirror each other, and each runs only when the other two
            // flags are off. With all three off, every rule fails with the same key; turning on
            // any one flag silences all three.
            DefaultValidatorOptions.WithMessage(RuleFor(x => x.UseSections).Must(x => x).When(vm => !vm.UseMidSpans && !vm.UseIndividualLoadCells),
              "NoOptionsEnabledForSectionsMidspansAndLoadCells");

            DefaultValidatorOptions.WithMessage(RuleFor(x => x.UseMidSpans).Must(x => x).When(vm => !vm.UseSections && !vm.UseIndividualLoadCells),
              "NoOptionsEnabledForSectionsMidspansAndLoadCells");

            DefaultValidatorOptions.WithMessage(RuleFor(x => x.UseIndividualLoadCells).Must(x => x).When(vm => !vm.UseMidSpans && !vm.UseSections),
              "NoOptionsEnabledForSectionsMidspansAndLoadCells");

            DefaultValidatorOptions.WithMessage(RuleFor(x => x.SubstitutionMethod).Must((vm, m) => vm.SubstitutionMethod != null)
                .When(vm => vm.UseSubstitutionMethod), "SubstitutionRequiredEccentricity");

            DefaultValidatorOptions.WithMessage(
                RuleFor(x => x.SUBLoadsValue)
                .Must((vm, value) => value >= vm.MinimumSUBLoads && value <= vm.MaximumSUBLoads)
                .When(y => y.UseSubstitutionMethod), "NumSubLoads");

            // This is a separate rule from the range check above, so an empty count can report
            // both keys.
            DefaultValidatorOptions.WithMessage(
                RuleFor(x => x.SUBLoadsValue).NotEmpty().When(y => y.UseSubstitutionMethod), "NumSubLoadsNotNull");

        }
    }
}
