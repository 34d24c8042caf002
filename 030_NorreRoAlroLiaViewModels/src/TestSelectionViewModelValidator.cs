/*
 * Declares FluentValidation rules for the test selection screen: the eccentricity options, the
 * repeatability and weighing performance point counts, and the two substitution method choices.
 * Each rule is gated by a When condition, so a check runs only while its test is enabled. The
 * count limits come from the current certificate rather than from fixed numbers.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
    public class TestSelectionViewModelValidator : MiraCalBaseValidator<TestSelectionViewModel>
	{
		public TestSelectionViewModelValidator()
		{
            #region Validations

            // The three option rules share one message and, while eccentricity is performed, each
            // fires only when the other two options are off, so with none chosen all three
            // properties report the same error; choosing any one option clears them all.
            RuleFor(x => x.UseSections).Must(x => x)
                .When(vm => vm.PerformEccentricity && !vm.UseMidSpans && !vm.UseIndividualLoadCells)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");

            RuleFor(x => x.UseMidSpans).Must(x => x)
                .When(vm => vm.PerformEccentricity && !vm.UseSections && !vm.UseIndividualLoadCells)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");

            RuleFor(x => x.UseIndividualLoadCells).Must(x => x)
                .When(vm => vm.PerformEccentricity && !vm.UseMidSpans && !vm.UseSections)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");

            // Both bounds are inclusive and read from the certificate; with a minimum of 3 and a
            // maximum of 10, a value of 3 passes and 11 fails. The null check in When keeps Must
            // from reading a missing certificate, so without a certificate no count error is
            // reported.
            RuleFor(x => x.NumberOfRepeatabilityTestPoints).Must((vm, value) => value >= vm.CurrentCertificate.MinRepeatabilityTestPoints && value <= vm.CurrentCertificate.MaxRepeatabilityTestPoints)
                .When(x => x.PerformRepeatability && x.CurrentCertificate != null)
                .WithMessage("RepeatabilityTestPointsBetween3And10");

            // Must ignores its lambda argument and rereads the property. It fails only when
            // substitution is switched on for eccentricity and no method has been picked; the
            // weighing performance rule below has the same shape.
            RuleFor(x => x.SubstitutionMethodEccentricity).Must((vm, m) => vm.SubstitutionMethodEccentricity != null)
                .When(vm => vm.UseSubstitutionMethodEccentricity)
                .WithMessage("SubstitutionRequiredEccentricity");

            RuleFor(x => x.SubstitutionMethodWeighingPerformance).Must((vm, m) => vm.SubstitutionMethodWeighingPerformance != null)
                .When(vm => vm.UseSubstitutionMethodWeighingPerformance)
                .WithMessage("SubstitutionRequiredWeighingPerformance");

            RuleFor(x => x.NumberOfWeighingPerformanceTestPoints).Must((vm, value) =>
                    value >= vm.CurrentCertificate.MinWeighingPerformanceIncreasingTestPoints && value <= vm.CurrentCertificate.MaxWeighingPerformanceIncreasingTestPoints)
                .When(x => x.PerformWeighingPerformanceTest && x.CurrentCertificate != null)
                .WithMessage("IncreasingTestPointsBetween1And20WeighingPerformance");

            // Decreasing points are checked only when both the weighing performance test and its
            // decreasing part are enabled. They are compared against the certificate's separate
            // decreasing limits, not the increasing ones.
            RuleFor(x => x.NumberOfDecreasingWeighingPerformanceTestPoints).Must((vm, value) =>
                    value >= vm.CurrentCertificate.MinWeighingPerformanceDecreasingTestPoints && value <= vm.CurrentCertificate.MaxWeighingPerformanceDecreasingTestPoints)
                .When(x => x.PerformWeighingPerformanceTest && x.PerformDecreasingWeighingPerformanceTest && x.CurrentCertificate != null)
                .WithMessage("DecreasingTestPointsBetween1And20WeighingPerformance");

            #endregion
        }
	}
}
