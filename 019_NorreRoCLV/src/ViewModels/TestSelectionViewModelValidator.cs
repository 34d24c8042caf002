/*
 * Validates a test-selection view model with FluentValidation. It requires at least one of
 * sections, midspans or individual load cells to be enabled. It also keeps each enabled test's
 * point count within inclusive bounds read from the view model's current certificate at validation
 * time.
 */
namespace NorreRo.CLV.ViewModels
{
    using FluentValidation;
    using NorreRo.Core.Common;

    public class TestSelectionViewModelValidator : MiraCalBaseValidator<TestSelectionViewModel>
    {
        public TestSelectionViewModelValidator()
        {
            // Each of the three flag rules runs only when the other two flags are false. If all
            // three are false, all three rules fail, so the same message is reported three times,
            // once per property.
            RuleFor(x => x.UseSections)
                .Must(x => x == true)
                .When(vm => vm.UseMidSpans == false && vm.UseIndividualLoadCells == false)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");

            RuleFor(x => x.UseMidSpans)
                .Must(x => x == true)
                .When(vm => vm.UseSections == false && vm.UseIndividualLoadCells == false)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");

            RuleFor(x => x.UseIndividualLoadCells)
                .Must(x => x == true)
                .When(vm => vm.UseMidSpans == false && vm.UseSections == false)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");

            // For example, with certificate bounds 1 and 20, a count of 0 or 21 fails and 1 or 20
            // passes; when the test is switched off, the count is not checked.
            RuleFor(x => x.NumberOfErrorOfIndicationTestPoints)
                .Must((vm, value) => value >= vm.CurrentCertificate.MinErrorOfIndicationTestPoints && value <= vm.CurrentCertificate.MaxErrorOfIndicationTestPoints)
                .When(x => x.PerformErrorOfIndication)
                .WithMessage("IncreasingTestPointsBetween1And20");

            // Checked only when both error-of-indication flags are set, and uses the same bounds
            // as the increasing count.
            RuleFor(x => x.NumberOfDecreasingErrorOfIndicationTestPoints)
                .Must((vm, value) => value >= vm.CurrentCertificate.MinErrorOfIndicationTestPoints && value <= vm.CurrentCertificate.MaxErrorOfIndicationTestPoints)
                .When(x => x.PerformErrorOfIndication && x.PerformDecreasingErrorOfIndicationTest)
                .WithMessage("DecreasingTestPointsBetween1And20");

            // The strain-load and repeatability counts follow the same pattern, each with its own
            // certificate bounds.
            RuleFor(x => x.NumberOfStrainLoadTestPoints)
                .Must((vm, value) => value >= vm.CurrentCertificate.MinStrainLoadTestPoints && value <= vm.CurrentCertificate.MaxStrainLoadTestPoints)
                .When(x => x.PerformStrainLoad)
                .WithMessage("StrainLoadTestPointsBetween3And10");

            RuleFor(x => x.NumberOfRepeatabilityTestPoints)
                .Must((vm, value) => value >= vm.CurrentCertificate.MinRepeatabilityTestPoints && value <= vm.CurrentCertificate.MaxRepeatabilityTestPoints)
                .When(x => x.PerformRepeatability)
                .WithMessage("RepeatabilityTestPointsBetween3And10");
        }
    }
}
