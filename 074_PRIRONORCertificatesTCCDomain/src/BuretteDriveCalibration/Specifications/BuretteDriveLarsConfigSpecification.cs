/*
 * Validates a burette drive configuration candidate. The test name and serial number must be
 * non-empty, the run option must be one of the two stroke lengths, and a micrometer must be set.
 * Each check's errors are appended to one validation state, so every failing check is reported
 * together rather than only the first.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

using System;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Specifications
{
	public class BuretteDriveLarsConfigSpecification : ISpecification<BuretteDriveLarsConfigCandidate>
	{
		public Result<Unit, IValidationState> IsSatisfiedBy(BuretteDriveLarsConfigCandidate candidate)
		{
			// A null candidate throws instead of producing a validation error, because none of its
			// fields could be checked.
			if (candidate == null)
			{
				throw new ArgumentNullException(nameof(candidate));
			}

			// Only the two stroke lengths are accepted; any other run option is
			// reported under the "StrokeLengthNotSpecified" key.
			return ValidationStateBuilder.Pure()
				.AppendErrors(candidate.TestName.AutoRequireArgument().NotNullOrEmpty().Errors)
				.AppendErrors(candidate.SerialNumber.AutoRequireArgument().NotNullOrEmpty().Errors)
				.AppendErrors(candidate.RunOptions.AutoRequireArgument().Must(runOptions => runOptions == TestRunOptions.StrokeLength40 || runOptions == TestRunOptions.StrokeLength65, null, "StrokeLengthNotSpecified").Errors)
				.AppendErrors(candidate.Micrometer.AutoRequireArgument().NotNull("MicrometerNotSetInEquipment").Errors);
		}
	}
}
