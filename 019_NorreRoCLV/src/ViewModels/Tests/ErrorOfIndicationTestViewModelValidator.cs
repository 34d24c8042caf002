using FluentValidation;
// ReSharper disable CheckNamespace

namespace NorreRo.CLV.ViewModels.Tests
{
    /// <summary>
    /// Sensitivity at zero is required only while editing is enabled.
    /// </summary>
    public class ErrorOfIndicationTestViewModelValidator :
        CLVTestValidator<ErrorOfIndicationTestViewModel>
    {
        /// <summary>
        /// Each rule is checked on its own; a failed indication-error test skips the verification
        /// and sensitivity rules, but both test point ranges still apply. Bounds are inclusive and
        /// read from the view model per call, so the messages' 1 and 20 hold only if MinTestPoints
        /// and MaxTestPoints equal them.
        /// </summary>
        public ErrorOfIndicationTestViewModelValidator()
        {
            // all fields required to be valid w/accompanying error message
            RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .When(x => !x.EoiFailed)
                .WithMessage("AllFieldsRequireVerification");

            // Increasing test points within the allowed range w/accompanying error message
            RuleFor(x => x.IncreasingTestPoints)
                .Must((vm, value) => value >= vm.MinTestPoints && value <= vm.MaxTestPoints)
                .WithMessage("IncreasingTestPointsBetween1And20");

            // Decreasing test points within the allowed range w/accompanying error message
            RuleFor(x => x.DecreasingTestPoints)
                .Must((vm, value) => value >= vm.MinTestPoints && value <= vm.MaxTestPoints)
                .WithMessage("DecreasingTestPointsBetween1And20")
                .When(x => x.PerformDecreasingTest);

            // Pass/Fail requires a selection w/accompanying error message
            RuleFor(x => x.SensivityAtZero)
                .NotEmpty()
                .When(x => x.IsEditingEnabled && !x.EoiFailed)
                .WithMessage("SensivityAtZeroRequired");
        }
    }
}
