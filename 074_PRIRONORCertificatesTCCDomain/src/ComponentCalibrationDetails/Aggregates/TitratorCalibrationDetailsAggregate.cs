/*
 * Builds calibration details for a titrator component. Create validates the candidate, which
 * requires a non-empty SoftwareVersion, then builds a ComponentId from the candidate. Only when
 * both succeed does it return an aggregate holding that ID and software version.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates
{
    public sealed class TitratorCalibrationDetailsAggregate : ComponentCalibrationDetailsAggregate
    {
        #region Factory

        /// <summary>
        /// Factory method
        /// </summary>
        public static Result<TitratorCalibrationDetailsAggregate, IValidationState> Create(
            TitratorCalibrationDetailsCandidate candidate)
        {
            // Bind skips ComponentId creation when validation failed, so ID errors appear only for
            // an otherwise valid candidate.
            return Validate(candidate)
                .Bind(_ => ComponentId.Create(candidate.ComponentId))
                .Map(id => new TitratorCalibrationDetailsAggregate
                {
                    Id = id,
                    SoftwareVersion = candidate.SoftwareVersion,
                });
        }

        #endregion

        #region Service methods

        /// <summary>
        /// Validates candidate and verifies rules
        /// </summary>
        public static Result<Unit, IValidationState> Validate(TitratorCalibrationDetailsCandidate candidate)
        {
            // Validate is public, so callers can check a candidate without creating an aggregate.
            // A null candidate throws instead of returning a failure.
            candidate.ThrowIfNull(nameof(candidate));

            var state = ValidationStateBuilder.Pure()
                .AppendErrors(candidate.SoftwareVersion.AutoRequireArgument("candidate.SoftwareVersion").NotNullOrEmpty().Errors)
                ;

            return state;
        }

        #endregion
    }
}
