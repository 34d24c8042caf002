/*
 * Adds eccentricity-test rules to the shared test validator: every field must be verified, the
 * test load must be within range, and at least one of three options must be enabled. The load must
 * lie between zero and the view model's MaxCapacity, with both bounds checked using almost-equal
 * comparisons so values that differ only by rounding still pass. The three option rules share one
 * message, and each rule runs only when the other two options are off.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using ISFS.WPF.Core.DataModels;

namespace NorreRo.Vsc.ViewModels.Tests
{
    public class EccentricityTestViewModelValidator : VscTestValidator<EccentricityTestViewModel>
    {
        public EccentricityTestViewModelValidator()
        {
            DefaultValidatorOptions.WithMessage<EccentricityTestViewModel, bool>(this.RuleFor(x => x.IsFocusValid).Equal(true), "AllFieldsRequireVerification");
            DefaultValidatorOptions.WithMessage<EccentricityTestViewModel, double>(this.RuleFor(x => x.TestLoad).Must((vm, load) => load.GreaterThanOrAlmostEqual(0.0) && load.LessThanOrAlmostEqual(vm.MaxCapacity)), "TestLoadBetweenZeroAndCapacity");
            // If all three options are off, all three rules fail and the message shows three
            // times. If, say, only UseMidSpans is on, the UseMidSpans rule runs and passes, and
            // the other two rules are skipped by their When conditions.
            DefaultValidatorOptions.WithMessage<EccentricityTestViewModel, bool>(this.RuleFor(x => x.UseSections).Must(x => x).When(vm => !vm.UseMidSpans && !vm.UseIndividualLoadCells), "NoOptionsEnabledForSectionsMidspansAndLoadCells");
            DefaultValidatorOptions.WithMessage<EccentricityTestViewModel, bool>(this.RuleFor(x => x.UseMidSpans).Must(x => x).When(vm => !vm.UseSections && !vm.UseIndividualLoadCells), "NoOptionsEnabledForSectionsMidspansAndLoadCells");
            DefaultValidatorOptions.WithMessage<EccentricityTestViewModel, bool>(this.RuleFor(x => x.UseIndividualLoadCells).Must(x => x).When(vm => !vm.UseMidSpans && !vm.UseSections), "NoOptionsEnabledForSectionsMidspansAndLoadCells");
        }
    }
}
