/*
 * Validates a repeatability test view model with FluentValidation, adding focus, test point and
 * test load rules to those of the shared test validator.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.ViewModels.Tests
{
  /// <summary>
  /// RepeatabilityTestViewModel validator.
  /// </summary>
  public class RepeatabilityTestViewModelValidator : CLVTestValidator<RepeatabilityTestViewModel>
  {
    /// <summary>
    /// Creates a new instance of the 
    /// <see cref="RepeatabilityTestViewModelValidator"/> class.
    /// </summary>
    public RepeatabilityTestViewModelValidator()
    {
      // Enforced only while editing and before repeatability fails.
      RuleFor(x => x.IsFocusValid)
        .Equal(true)
        .When(y => y.IsEditingEnabled && !y.RepeatabilityFailed)
        .WithMessage("AllFieldsRequireVerification");

      // Both bounds are inclusive and taken from the model.
      RuleFor(x => x.TestPoints)
        .Must((vm, value) => value >= vm.MinTestPoints && value <= vm.MaxTestPoints)
        .WithMessage("TestPointsBetween3And10");

      // Almost-equal comparisons tolerate tiny rounding past zero or capacity.
      RuleFor(x => x.TestLoad)
        .Must((vm,x) => x.GreaterThanOrAlmostEqual(0)
                     && x.LessThanOrAlmostEqual(vm.MaxCapacity))
        .WithMessage("TestLoadBetweenZeroAndCapacity")
        .When(y => y.IsEditingEnabled);
      // Unlike the range check, this runs even when editing is off.
      RuleFor(x => x.TestLoad)
        .NotNull()
        .WithMessage("TestLoadOutsideRange");

    }
  }
}
