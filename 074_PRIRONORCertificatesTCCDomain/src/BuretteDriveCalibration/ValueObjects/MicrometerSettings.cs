/*
 * Holds the micrometer's span of error, repeatability and resolution, from which the uncertainty
 * calculation builds its micrometer term. Create copies the candidate's three values without
 * further checks and always yields success. All three values take part in equality.
 */
using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects
{
	using static NorreRo.Common.Domain.Titrators.Extensions.ThrowExtensions;

	public sealed class MicrometerSettings : ValueObject
	{
		/// <summary>
		/// The maxError argument is stored as SpanOfError.
		/// </summary>
		private MicrometerSettings(decimal maxError, decimal repeatability, decimal resolution)
		{
			this.SpanOfError = maxError;
			this.Repeatability = repeatability;
			this.Resolution = resolution;
		}

		public decimal SpanOfError { get; }
		public decimal Repeatability { get; }
		public decimal Resolution { get; }

		internal static Result<MicrometerSettings, IValidationState> Create(MicrometerSettingsCandidate candidate)
		{
			candidate.ThrowIfNull(nameof(candidate));
			return new MicrometerSettings(maxError: candidate.SpanOfError, repeatability: candidate.Repeatability, resolution: candidate.Resolution);
		}

		protected override IEnumerable<object> GetEqualityComponents()
		{
			yield return SpanOfError;
			yield return Repeatability;
			yield return Resolution;
		}
	}
}
