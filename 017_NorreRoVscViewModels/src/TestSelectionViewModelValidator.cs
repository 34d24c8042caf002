namespace NorreRo.Vsc.ViewModels
{
    using FluentValidation;
    using NorreRo.Core.Common;

    /// <summary>
    /// Defines the properties that are required to be valid for the specified view model.
    /// </summary>
    public class TestSelectionViewModelValidator : MiraCalBaseValidator<TestSelectionViewModel>
    {
        public TestSelectionViewModelValidator()
        {
            // The three rules share one message and, while eccentricity is performed, each fires
            // only when the other two flags are off, so with nothing selected all three report it
            // and at least one option must stay enabled.
            RuleFor(x => x.UseSections)
                .Must(x => x)
                .When(vm => vm.PerformEccentricity && !vm.UseMidSpans && !vm.UseIndividualLoadCells)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");

            RuleFor(x => x.UseMidSpans)
                .Must(x => x)
                .When(vm => vm.PerformEccentricity && !vm.UseSections && !vm.UseIndividualLoadCells)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");

            RuleFor(x => x.UseIndividualLoadCells)
                .Must(x => x)
                .When(vm => vm.PerformEccentricity && !vm.UseMidSpans && !vm.UseSections)
                .WithMessage("NoOptionsEnabledForSectionsMidspansAndLoadCells");

            // Bounds come from the certificate, not from the message key, so the range in the key
            // text may differ from what is enforced; the check is inclusive at both ends.
            RuleFor(x => x.NumberOfErrorOfIndicationTestPoints)
                .Must((vm, value) => value >= vm.CurrentCertificate.MinErrorOfIndicationTestPoints && value <= vm.CurrentCertificate.MaxErrorOfIndicationTestPoints)
                .WithMessage("IncreasingTestPointsBetween1And20")
                .When(x => x.PerformErrorOfIndication);

            // Only checked when decreasing points are in use, which itself requires the increasing
            // test to be on.
            RuleFor(x => x.NumberOfDecreasingErrorOfIndicationTestPoints)
                .Must((vm, value) => value >= vm.CurrentCertificate.MinErrorOfIndicationTestPoints && value <= vm.CurrentCertificate.MaxErrorOfIndicationTestPoints)
                .WithMessage("DecreasingTestPointsBetween1And20")
                .When(x => x.PerformErrorOfIndication && x.PerformDecreasingErrorOfIndicationTest);

            // Inclusive range taken from the certificate's strain load limits; skipped entirely
            // when strain load is not performed.
            RuleFor(x => x.NumberOfStrainLoadTestPoints)
                .Must((vm, value) => value >= vm.CurrentCertificate.MinStrainLoadTestPoints && value <= vm.CurrentCertificate.MaxStrainLoadTestPoints)
                .WithMessage("StrainLoadTestPointsBetween3And10")
                .When(x => x.PerformStrainLoad);

            RuleFor(x => x.NumberOfRepeatabilityTestPoints)
                .Must((vm, value) => value >= vm.CurrentCertificate.MinRepeatabilityTestPoints && value <= vm.CurrentCertificate.MaxRepeatabilityTestPoints)
                .WithMessage("RepeatabilityTestPointsBetween3And10")
                .When(x => x.PerformRepeatability);
        }
    }
}
