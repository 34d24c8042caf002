/*
 * Validation rules for the eccentricity test view model. The test must be focus-verified, its load
 * must lie between zero and the model's MaxCapacity, and at least one of sections, mid-spans or
 * load cells must be enabled.
 */
using FluentValidation;
using NorreRo.CLV.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.ViewModels.Tests
{
    public class EccentricityTestViewModelValidator : CLVTestValidator<EccentricityTestViewModel>
    {
        public EccentricityTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
            // The upper bound is read from the same view model instance through the (vm, load)
            // overload.
            RuleFor(x => x.TestLoad).Must((vm, load) =>
                load.GreaterThanOrAlmostEqual(0) &&
                load.LessThanOrAlmostEqual(vm.MaxCapacity)).WithMessage("TestLoadOutsideRange");
            // Each of these three rules applies only when the other two flags are false. With all
            // three off, the same message is reported three times; with any one on, none fire.
            RuleFor(x => x.UseSections).Must(x => x)
                .When(vm => !vm.UseMidSpans && !vm.UseIndividualLoadCells)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");
            RuleFor(x => x.UseMidSpans).Must(x => x)
                .When(vm => !vm.UseSections && !vm.UseIndividualLoadCells)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");
            RuleFor(x => x.UseIndividualLoadCells).Must(x => x)
                .When(vm => !vm.UseMidSpans && !vm.UseSections)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");
        }
    }

    public class EccentricityTestViewModelReadingItemValidator : CLVReadingValidator<EccentricityTestViewModel.ReadingItem, EccentricityTestViewModel>
    {
        /// <summary>
        /// Adds no rules beyond whatever the base validator defines.
        /// </summary>
        public EccentricityTestViewModelReadingItemValidator()
        {
        }
    }
}
