using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.EP.Domain.WeighingDeviceData.Specification
{
	/// <summary>
	/// Checks the device screen's display mode and test conditions by the rules setting them applies: a high resolution
	/// display mode needs its value (the display mode model's rule), and an adjustment prior to as found needs an
	/// adjustment weight type and a note of at most 30 characters (the sensitivity adjustment model's rule).
	/// </summary>
	public class DeviceTestSettingsSpecification : ISpecification<WeighingDeviceDisplayModeCandidate>, ISpecification<WeighingDeviceTestConditionsCandidate>
	{
		public Result<Unit, IValidationState> IsSatisfiedBy(WeighingDeviceDisplayModeCandidate candidate)
		{
			if (candidate == null)
			{
				throw new ArgumentNullException(nameof(candidate));
			}

			return Pure().AppendErrors(candidate.HighResolutionValue.AutoRequireArgument()
				.Must(_ => candidate.DisplayType != DeviceDisplayMode.HighResolution || _.HasValue,
					"High resolution value cannot be null when display mode is high resolution").Errors);
		}

		public Result<Unit, IValidationState> IsSatisfiedBy(WeighingDeviceTestConditionsCandidate candidate)
		{
			if (candidate == null)
			{
				throw new ArgumentNullException(nameof(candidate));
			}

			return !candidate.ASensAdjPrioToAsFound
				? Pure()
				: Pure()
					.AppendErrors(candidate.WeightType.AutoRequireArgument().NotIn(AdjustmentWeightType.NoAdjustment).Errors)
					.AppendErrors(candidate.Note.AutoRequireArgument().NotLongerThan(30).Errors);
		}
	}
}
