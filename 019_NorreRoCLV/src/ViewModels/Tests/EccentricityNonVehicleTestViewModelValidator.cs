/*
 * Validates an eccentricity non-vehicle test view model with FluentValidation rules for focus,
 * load range and load presence, built on CLVTestValidator.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.ViewModels.Tests
{
	public class EccentricityNonVehicleTestViewModelValidator : CLVTestValidator<EccentricityNonVehicleViewModel>
	{
		public EccentricityNonVehicleTestViewModelValidator()
		{
			// Focus must be verified only while the eccentricity test has not failed.
			RuleFor(x => x.IsFocusValid).Equal(true)
				.When(x => !x.EccentricityFailed)
				.WithMessage("AllFieldsRequireVerification");

			// A missing Minimum or Maximum bound is skipped, so with only Minimum set any load at
			// or above it passes; checked only while editing is enabled.
			RuleFor(x => x.TestLoad)
				.Must((x, l) => (!x.Minimum.HasValue || l.GreaterThanOrAlmostEqual(x.Minimum.Value)) && (!x.Maximum.HasValue || l.LessThanOrAlmostEqual(x.Maximum.Value)))
				.When(x => x.IsEditingEnabled)
				.WithMessage("TestLoadOutsideRange");

			// Applies whether or not editing is enabled, reusing the range message.
			RuleFor(x => x.TestLoad).NotNull()
				.WithMessage("TestLoadOutsideRange");
		}
	}
}
